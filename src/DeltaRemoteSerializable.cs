/// <summary>
/// Links a game object to its entry in the saved state.
/// </summary>
public abstract class DeltaRemoteSerializable
{
	public abstract object getTarget();

	public abstract void serialize();

	public abstract void detach();
}
