using System;
using System.Collections.Generic;
using BVModels;

/// <summary>
/// The saved state of a group of bunnies: each one's entry is written from the bunny when the state is read.
/// </summary>
public class BunnyListDataManager<T> : BaseDataManager<T> where T : class, new()
{
	private Dictionary<int, FSMBunny> _bunnies = new Dictionary<int, FSMBunny>();
	private Func<T, Dictionary<int, BunnyState>> _entries;

	public BunnyListDataManager(Func<T, Dictionary<int, BunnyState>> inEntries) : base(null)
	{
		_entries = inEntries;
	}

	public override void parseChildren()
	{
		foreach (FSMBunny bunny in _bunnies.Values)
		{
			_entries(voItems)[bunny.guid] = bunny.getState();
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
			_entries(voItems).Remove(bunny.guid);
		}
	}
}
