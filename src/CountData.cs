/*
 * Tallies counts per def ID and CountType in one CountStateList, held by a shared instance created
 * on first access.
 */
using BVModels;

/// <summary>
/// The player's tallies (bunnies owned of each species, …), kept in the saved game state.
/// </summary>
public class CountData
{
	private static CountData _instance;

	private CountStateList _counts = new CountStateList();

	public static CountData instance
	{
		get
		{
			if (_instance == null)
				_instance = new CountData();
			return _instance;
		}
	}

	public void setData(CountStateList inCounts)
	{
		// A null list becomes an empty one, so later increments and lookups never meet null.
		_counts = inCounts ?? new CountStateList();
	}

	public CountStateList getData()
	{
		return _counts;
	}

	public void IncrementCount(string inDefID, CountType inType)
	{
		foreach (CountState count in _counts.serializableItems.Values)
		{
			if (count.defID == inDefID && count.typeID == (int)inType)
			{
				count.count++;
				return;
			}
		}
		// New pairs get keys 1, 2, 3 in turn: with two entries already stored, the next gets guid
		// 3 and a count of 1.
		int guid = _counts.serializableItems.Count + 1;
		_counts.serializableItems[guid] = new CountState { guid = guid, defID = inDefID, typeID = (int)inType, count = 1 };
	}

	public float GetCount(string inDefID, CountType inType)
	{
		foreach (CountState count in _counts.serializableItems.Values)
		{
			if (count.defID == inDefID && count.typeID == (int)inType)
				return count.count;
		}
		return 0;
	}
}
