/// <summary>
/// An item the player can own, from the items chart.
/// </summary>
public class InventoryItemDef : CSVReaderItemBase
{
	public string defID;
	public int bunnyColorID;

	public override void LoadEntry()
	{
		defID = LoadString("DefID");
		bunnyColorID = LoadInt("BunnyColorID");
	}
}
