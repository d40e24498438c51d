using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The quest log: a row for each of the player's quests that is not a sub-goal of another.
/// </summary>
public class Popup_Quest_Items : Popup
{
	public Rubberband_Scroller scroller;
	public Button_QuestItem rowTemplate;
	// After the tutorial, the arrow at the quest log button, hidden once the log is opened.
	public TutorialArrow arrow;

	private List<Button_QuestItem> _rows = new List<Button_QuestItem>();

	public override void Show()
	{
		base.Show();
		if (arrow != null)
			arrow.gameObject.SetActive(false);
		RefreshQuestButtons();
	}

	public void RefreshQuestButtons()
	{
		RebuildRows(_rows, rowTemplate, scroller, MonoSingleton<QuestData>.instance.playerQuestDefs.FindAll(q => q.isSubQuest == "-1"), (row, quest) => row.questDef = quest);
		UpdateUI();
	}

	public override void UpdateUI()
	{
		foreach (Button_QuestItem row in _rows)
		{
			row.UpdateUI();
		}
	}
}
