/*
 * Reads quest and gift definitions from chart text and keeps each quest's progress, completion and
 * collection on its QuestDef. playerQuestDefs holds the quests not yet collected. setData loads
 * saved progress onto the definitions and getData writes it back, so the charts must be loaded
 * before setData. Progress counts either amounts or distinct object guids.
 */
using System.Collections.Generic;
using BVModels;
using UnityEngine;

/// <summary>
/// The quests and gifts, read from their charts, and the player's quest progress (kept in the saved
/// game state). The player's quests are the ones not collected yet.
/// </summary>
public class QuestData : MonoSingleton<QuestData>
{
	public List<QuestDef> questDefs = new List<QuestDef>();
	public List<QuestDef> playerQuestDefs = new List<QuestDef>();
	public List<GiftDef> giftDefs = new List<GiftDef>();

	public void LoadCharts(string inQuestChartText, string inGiftChartText)
	{
		questDefs = CSVReaderItemBase.ReadChart<QuestDef>(inQuestChartText);
		giftDefs = CSVReaderItemBase.ReadChart<GiftDef>(inGiftChartText);
		RefreshActiveQuests();
	}

	public void RefreshActiveQuests()
	{
		// A new list is built on each call, so changes to isCollected appear here only after a
		// refresh; IncrementQuestWithID does not call this.
		playerQuestDefs = questDefs.FindAll(q => !q.isCollected);
	}

	public QuestDef GetQuestDefWithDefID(string inDefID)
	{
		// Returns the first quest with that defID, or null.
		return questDefs.Find(q => q.defID == inDefID);
	}

	public void IncrementQuestWithID(string inDefID, int inAmount = 1, int inGuid = -1)
	{
		QuestDef quest = GetQuestDefWithDefID(inDefID);
		if (quest == null || quest.isCompleted)
			return;

		// A guid of -1 means no object. The quest completes when either the amount or the count of
		// distinct guids reaches requiredQuantity. With requiredQuantity 3, adding guid 5 twice
		// gives progress 2 but only one guid; a third add with guid 6 brings progress to 3 and
		// completes the quest.
		if (inGuid != -1 && !quest.progressByGUID.Contains(inGuid))
			quest.progressByGUID.Add(inGuid);
		quest.progress += inAmount;
		if (quest.progress >= quest.requiredQuantity || quest.progressByGUID.Count >= quest.requiredQuantity)
			quest.CompleteQuest();
	}

	/// <summary>
	/// Counts towards the quest inDefID alone, as the tutorial's steps do.
	/// </summary>
	public void IncrementSingleQuestWithID(string inDefID, int inAmount, int inGuid)
	{
		IncrementQuestWithID(inDefID, inAmount, inGuid);
	}

	/// <summary>
	/// Takes back what the object inGuid counted towards the quest, unless it is completed.
	/// </summary>
	public void DecrementQuestWithID(string inDefID, int inGuid)
	{
		QuestDef quest = GetQuestDefWithDefID(inDefID);
		if (quest == null || quest.isCompleted)
			return;
		quest.progressByGUID.Remove(inGuid);
		// One object takes back one unit here, whatever amount it added, and progress never drops
		// below 0.
		quest.progress = Mathf.Max(0, quest.progress - 1);
	}

	public bool IsQuestComplete(string inDefID)
	{
		QuestDef quest = GetQuestDefWithDefID(inDefID);
		return quest != null && quest.isCompleted;
	}

	public void CompleteFacebookLinkQuest()
	{
		foreach (QuestDef quest in questDefs)
		{
			if (quest.isFacebookLink)
				quest.CompleteQuest();
		}
	}

	public GiftDef GetGiftDefWithID(string inDefID)
	{
		return giftDefs.Find(g => g.defID == inDefID);
	}

	public void setData(QuestStateList inStates)
	{
		foreach (QuestDef quest in questDefs)
		{
			quest.progress = 0;
			// Every quest is reset first, so quests missing from the saved states start fresh.
			quest.isCompleted = quest.isCollected = false;
		}
		if (inStates != null)
		{
			foreach (QuestState state in inStates.serializableItems.Values)
			{
				QuestDef quest = GetQuestDefWithDefID(state.defID);
				// Saved states whose defID is no longer in the chart are skipped.
				if (quest == null)
					continue;
				quest.progress = state.progress;
				quest.isCompleted = state.isCompleted;
				quest.isCollected = state.isCollected;
			}
		}
		RefreshActiveQuests();
	}

	public QuestStateList getData()
	{
		QuestStateList states = new QuestStateList();
		for (int i = 0; i < questDefs.Count; i++)
		{
			QuestDef quest = questDefs[i];
			// Only quests with progress or completion are saved, keyed by their chart position
			// plus one. If the chart order changes the keys shift, but setData matches quests by
			// defID.
			if (quest.progress > 0 || quest.isCompleted)
				states.serializableItems[i + 1] = new QuestState { guid = i + 1, defID = quest.defID, progress = quest.progress, isCompleted = quest.isCompleted, isCollected = quest.isCollected };
		}
		return states;
	}
}
