using System.Collections.Generic;

/// <summary>
/// The den's score: what the pieces of furniture placed in it are worth in the store.
/// </summary>
public static class DenScoreData
{
	private static Dictionary<int, int> _furnitureValues = new Dictionary<int, int>();

	public static int score
	{
		get
		{
			int total = 0;
			foreach (int value in _furnitureValues.Values)
				total += value;
			return total;
		}
	}

	public static void AddFurniture(Furniture inFurniture)
	{
		_furnitureValues[inFurniture.guid] = inFurniture.itemDef.storeCost;
	}
}
