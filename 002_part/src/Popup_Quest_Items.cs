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
		foreach (Button_QuestItem row in _rows)
		{
			if (row == null)
				continue;
			row.transform.parent = null;
			Destroy(row.gameObject);
		}
		_rows.Clear();

		foreach (QuestDef quest in MonoSingleton<QuestData>.instance.playerQuestDefs)
		{
			if (quest.isSubQuest != "-1")
				continue;

			GameObject rowObject = (GameObject)Instantiate(rowTemplate.gameObject);
			rowObject.name = "Row" + _rows.Count.ToString("00");
			rowObject.transform.parent = scroller.buttonsGroup;
			Button_QuestItem row = rowObject.GetComponent<Button_QuestItem>();
			row.questDef = quest;
			row.scroller = scroller;
			rowObject.SetActive(true);
			_rows.Add(row);
		}
		scroller.RearrangeButtons();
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
