using BVModels;

/// <summary>
/// The saved state of the bunnies seated on furniture.
/// </summary>
public class BunnyInteractingDataManager : BunnyListDataManager<BunnyInteractingList>
{
	public BunnyInteractingDataManager() : base(list => list.serializableItems)
	{
	}
}
