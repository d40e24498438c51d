using BVModels;

/// <summary>
/// The saved state of the bunnies wandering the den.
/// </summary>
public class BunnyStateDataManager : BunnyListDataManager<BunnyStateList>
{
	public BunnyStateDataManager() : base(list => list.serializableItems)
	{
	}
}
