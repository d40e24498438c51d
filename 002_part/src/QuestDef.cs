/// <summary>
/// A quest, from the quests chart, with the player's progress on it.
/// </summary>
public class QuestDef : CSVReaderItemBase
{
	public string defID;
	public int isFriends;
	public bool isFacebookLink;
	public int requiredQuantity;
	public int progress;
	public bool isCompleted;

	public string questID
	{
		get { return defID; }
	}

	public override void LoadEntry()
	{
		defID = LoadString("DefID");
		isFriends = LoadInt("IsFriends");
		isFacebookLink = LoadBool("IsFacebookLink");
		requiredQuantity = LoadInt("RequiredQuantity");
	}

	public void CompleteQuest()
	{
		progress = requiredQuantity;
		isCompleted = true;
	}
}
