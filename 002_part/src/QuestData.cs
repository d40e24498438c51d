using System.Collections.Generic;

/// <summary>
/// The quests and gifts, read from their charts, and the player's quest progress.
/// </summary>
public class QuestData : MonoSingleton<QuestData>
{
	public List<QuestDef> playerQuestDefs = new List<QuestDef>();
	public List<GiftDef> giftDefs = new List<GiftDef>();

	public void LoadCharts(string inQuestChartText, string inGiftChartText)
	{
		playerQuestDefs = CSVReaderItemBase.ReadChart<QuestDef>(inQuestChartText);
		giftDefs = CSVReaderItemBase.ReadChart<GiftDef>(inGiftChartText);
	}

	public void IncrementQuestWithID(string inDefID, int inAmount = 1, int inGuid = -1)
	{
		foreach (QuestDef quest in playerQuestDefs)
		{
			if (quest.defID != inDefID || quest.isCompleted)
				continue;

			quest.progress += inAmount;
			if (quest.progress >= quest.requiredQuantity)
				quest.CompleteQuest();
		}
	}

	public void CompleteFacebookLinkQuest()
	{
		foreach (QuestDef quest in playerQuestDefs)
		{
			if (quest.isFacebookLink)
				quest.CompleteQuest();
		}
	}

	public GiftDef GetGiftDefWithID(string inDefID)
	{
		return giftDefs.Find(g => g.defID == inDefID);
	}
}
