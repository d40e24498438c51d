using System.Collections.Generic;
using UnityEngine;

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
		foreach (Button_BuddyItem row in _rows)
		{
			row.transform.parent = null;
			Destroy(row.gameObject);
		}
		_rows.Clear();

		foreach (BVBuddy buddy in MonoSingleton<BuddyControl>.instance.buddyList)
		{
			GameObject rowObject = (GameObject)Instantiate(rowTemplate.gameObject);
			rowObject.name = "Row" + _rows.Count.ToString("00");
			rowObject.transform.parent = scroller.buttonsGroup;
			Button_BuddyItem row = rowObject.GetComponent<Button_BuddyItem>();
			row.userDef = buddy;
			row.popupBuddyItems = this;
			row.scroller = scroller;
			rowObject.SetActive(true);
			_rows.Add(row);
		}
		scroller.RearrangeButtons();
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
