using BVModels;

/// <summary>
/// The saved state of the eggs laid on the dance floors: an entry for each egg until it hatches,
/// and the eggs put back on their floors when the den loads.
/// </summary>
public class EggDataManager : BaseDataManager<EggStateList>
{
	public EggDataManager() : base(null)
	{
	}

	public override void setData(object data)
	{
		voItems = (EggStateList)data ?? new EggStateList();
	}

	public override void addChild(object child)
	{
		Egg egg = child as Egg;
		if (egg != null)
			voItems.serializableItems[egg.guid] = new EggState { guid = egg.guid, danceFloorGuid = egg.danceFloorGuid };
	}

	public override void removeChild(object child)
	{
		Egg egg = child as Egg;
		if (egg != null)
			voItems.serializableItems.Remove(egg.guid);
	}

	public void applyEggs()
	{
		foreach (EggState state in voItems.serializableItems.Values)
		{
			Furniture floor;
			if (FurnitureDataControl.furnitureLookUpCache.TryGetValue(state.danceFloorGuid, out floor) && floor is DanceFloor)
				((DanceFloor)floor).PlaceEgg(state.guid);
		}
	}
}
