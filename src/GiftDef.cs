/// <summary>
/// A gift the player can receive, from the gifts chart: stars, gems or an item.
/// </summary>
public class GiftDef : CSVReaderItemBase
{
	public string defID;
	public string description;
	public int giveStars;
	public int giveGems;
	private string _itemID;

	public override void LoadEntry()
	{
		defID = LoadString("DefID");
		description = LoadString("Description");
		giveStars = LoadInt("GiveStars");
		giveGems = LoadInt("GiveGems");
		_itemID = LoadString("ItemID");
	}

	/// <summary>
	/// The item given, or "-1" when the gift carries none.
	/// </summary>
	public string GetGiftID()
	{
		return string.IsNullOrEmpty(_itemID) ? "-1" : _itemID;
	}
}
