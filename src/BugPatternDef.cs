/// <summary>
/// A bug pattern the player can collect, from the bugs chart, with how many the player owns.
/// </summary>
public class BugPatternDef : CSVReaderItemBase
{
	public int patternID;
	public string patternName;
	public bool isRare;
	public string iconName;

	public int ownedNumber
	{
		get { return PlayerData.instance.GetOwnedBugCount(patternID); }
	}

	public override void LoadEntry()
	{
		patternID = LoadInt("PatternID");
		patternName = LoadString("PatternName");
		isRare = LoadBool("IsRare");
		iconName = LoadString("IconName");
	}
}
