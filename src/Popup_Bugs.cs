/*
 * Each time the popup is shown, it builds one row per pattern definition from rowTemplate into the
 * scroller through RebuildRows, gives each row its patternID, and then refreshes every row.
 * instance points to the popup that woke last.
 */
using System.Collections.Generic;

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
		RebuildRows(_rows, rowTemplate, scroller, BugData.instance.patternDefs, (row, pattern) => row.patternID = pattern.patternID);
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
