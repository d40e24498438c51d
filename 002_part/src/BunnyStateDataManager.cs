using System.Collections.Generic;
using BVModels;

/// <summary>
/// The saved state of the bunnies wandering the den: each one's entry is written from the bunny when the state is read.
/// </summary>
public class BunnyStateDataManager : BaseDataManager<BunnyStateList>
{
	private Dictionary<int, FSMBunny> _bunnies = new Dictionary<int, FSMBunny>();

	public BunnyStateDataManager() : base(null)
	{
	}

	public override void parseChildren()
	{
		foreach (FSMBunny bunny in _bunnies.Values)
		{
			voItems.serializableItems[bunny.guid] = bunny.getState();
		}
	}

	public override void addChild(object child)
	{
		FSMBunny bunny = child as FSMBunny;
		if (bunny != null)
			_bunnies[bunny.guid] = bunny;
	}

	public override void removeChild(object child)
	{
		FSMBunny bunny = child as FSMBunny;
		if (bunny != null)
		{
			_bunnies.Remove(bunny.guid);
			voItems.serializableItems.Remove(bunny.guid);
		}
	}
}
