using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's bug collection, a row for each pattern.
/// </summary>
public class Popup_Bugs : Popup
{
	public static Popup_Bugs instance { get; private set; }

	public Rubberband_Scroller scroller;
	public Button_BugItem rowTemplate;

	private List<Button_BugItem> _rows = new List<Button_BugItem>();

	private void Awake()
	{
		instance = this;
	}

	public override void Show()
	{
		base.Show();
		foreach (Button_BugItem row in _rows)
		{
			row.transform.parent = null;
			Destroy(row.gameObject);
		}
		_rows.Clear();

		foreach (BugPatternDef pattern in BugData.instance.patternDefs)
		{
			GameObject rowObject = (GameObject)Instantiate(rowTemplate.gameObject);
			rowObject.name = "Row" + _rows.Count.ToString("00");
			rowObject.transform.parent = scroller.buttonsGroup;
			Button_BugItem row = rowObject.GetComponent<Button_BugItem>();
			row.patternID = pattern.patternID;
			row.scroller = scroller;
			rowObject.SetActive(true);
			_rows.Add(row);
		}
		scroller.RearrangeButtons();
		UpdateUI();
	}

	public override void UpdateUI()
	{
		foreach (Button_BugItem row in _rows)
		{
			row.UpdateUI();
		}
	}
}
