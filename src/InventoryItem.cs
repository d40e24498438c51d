using BVModels;

/// <summary>
/// What the player owns of one item (for a bunny, the bunny's name and experience).
/// </summary>
public class InventoryItem
{
	private InventoryItemObj _item;

	public InventoryItem(InventoryItemObj inItem)
	{
		_item = inItem;
	}

	public string bunnyName
	{
		get { return _item.bunnyName ?? string.Empty; }
	}

	public int bunnyExperience
	{
		get { return _item.bunnyExperience; }
	}

	public int ownedNumber
	{
		get { return _item.ownedNumber; }
	}
}
