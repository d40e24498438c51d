using BVModels;

/// <summary>
/// A player's save as kept on this device.
/// </summary>
public class GlobalStateSaveData
{
	public GlobalState globalState;

	public GlobalStateSaveData(GlobalState inGlobalState)
	{
		globalState = inGlobalState;
	}
}
