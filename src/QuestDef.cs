using System.Collections.Generic;

/// <summary>
/// A quest, from the quests chart, with the player's progress on it: its sub-goals (other quests),
/// its reward, and the icon that shows it.
/// </summary>
public class QuestDef : CSVReaderItemBase
{
	public string defID;
	public string questName;
	public string questDescription;
	public string isSubQuest;
	public string[] requiredSubQuests;
	public int requiredQuantity;
	public int giveExp;
	public int giveStars;
	public int giveGems;
	public string iconName;
	public string iconFurnitureColorID;
	public int iconScale;
	public bool useFanfare;
	public int isFriends;
	public bool isFacebookLink;

	public int progress;
	public List<int> progressByGUID = new List<int>();
	public bool isCompleted;
	public bool isCollected;

	public string questID
	{
		get { return defID; }
	}

	public override void LoadEntry()
	{
		defID = LoadString("DefID");
		questName = LoadString("QuestName");
		questDescription = LoadString("QuestDescription");
		isSubQuest = LoadString("IsSubQuest");
		requiredSubQuests = LoadStringArray("RequiredSubQuests");
		requiredQuantity = LoadInt("RequiredQuantity");
		giveExp = LoadInt("GiveExp");
		giveStars = LoadInt("GiveStars");
		giveGems = LoadInt("GiveGems");
		iconName = LoadString("IconName");
		iconFurnitureColorID = LoadString("IconFurnitureColorID");
		iconScale = LoadInt("IconScale");
		useFanfare = LoadBool("UseFanfare");
		isFriends = LoadInt("IsFriends");
		isFacebookLink = LoadBool("IsFacebookLink");
	}

	public void CompleteQuest()
	{
		progress = requiredQuantity;
		isCompleted = true;
	}

	/// <summary>
	/// Gives the reward of a completed quest, once.
	/// </summary>
	public void CollectReward()
	{
		if (!isCompleted || isCollected)
			return;

		isCollected = true;
		PlayerData.instance.AddExperience(giveExp, true);
		PlayerData.instance.AddStars(giveStars);
		PlayerData.instance.AddGems(giveGems);
	}
}
