using System.Collections.Generic;

/// <summary>
/// The friend list ("Buddy_List"): a row for each of the player's friends, to give a gift to or to
/// visit.
/// </summary>
public class Popup_Buddy_Items : Popup
{
	public Rubberband_Scroller scroller;
	public Button_BuddyItem rowTemplate;

	private List<Button_BuddyItem> _rows = new List<Button_BuddyItem>();

	public override void Show()
	{
		base.Show();
		RebuildRows(_rows, rowTemplate, scroller, MonoSingleton<BuddyControl>.instance.buddyList, (row, buddy) =>
		{
			row.userDef = buddy;
			row.popupBuddyItems = this;
		});
		UpdateUI();
	}

	public override void UpdateUI()
	{
		foreach (Button_BuddyItem row in _rows)
		{
			row.UpdateUI();
		}
	}
}
