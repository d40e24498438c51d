/// <summary>
/// A gift the player can receive, from the gifts chart.
/// </summary>
public class GiftDef : CSVReaderItemBase
{
	public string defID;
	public int giveStars;

	public override void LoadEntry()
	{
		defID = LoadString("DefID");
		giveStars = LoadInt("GiveStars");
	}
}
