namespace skCollisionDetectors
{
	public class LocalState
	{
	}
}
