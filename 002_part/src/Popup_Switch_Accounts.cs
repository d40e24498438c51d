using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The saves on this device, a row each in a rubber-band list: play one, or in edit mode delete one.
/// </summary>
public class Popup_Switch_Accounts : Popup
{
	public Rubberband_Scroller scroller;
	public Button_SwitchUserItem rowTemplate;
	public GameObject mainMenuButtons;
	public bool editMode;

	private List<Button_SwitchUserItem> _rows = new List<Button_SwitchUserItem>();

	public override void Show()
	{
		base.Show();
		ClearButtons();
		RefreshAccountButtons();
		UpdateUI();
	}

	public void ClearButtons()
	{
		foreach (Button_SwitchUserItem row in _rows)
		{
			if (row == null)
				continue;
			row.transform.parent = null;
			Destroy(row.gameObject);
		}
		_rows.Clear();
	}

	public void RefreshAccountButtons()
	{
		foreach (GlobalStateSaveData save in MonoSingletonNoCreate<SaveLoadManager>.instance.LoadAllGlobalStates())
		{
			GameObject rowObject = (GameObject)Instantiate(rowTemplate.gameObject);
			rowObject.name = "Row" + _rows.Count.ToString("00");
			rowObject.transform.parent = scroller.buttonsGroup;
			Button_SwitchUserItem row = rowObject.GetComponent<Button_SwitchUserItem>();
			row.saveData = save;
			row.parentPopupSwitchAccounts = this;
			row.scroller = scroller;
			rowObject.SetActive(true);
			_rows.Add(row);
		}
		scroller.RearrangeButtons();
	}

	public int GetAccountCount()
	{
		return _rows.Count;
	}

	public override void UpdateUI()
	{
		foreach (Button_SwitchUserItem row in _rows)
		{
			row.UpdateUI();
		}
	}

	public override void ButtonRelease(string inAction)
	{
		if (inAction == "Edit")
		{
			editMode = !editMode;
			UpdateUI();
		}
		base.ButtonRelease(inAction);
	}

	public override void Exit_Popup()
	{
		editMode = false;
		if (mainMenuButtons != null)
			mainMenuButtons.SetActive(true);
		base.Exit_Popup();
	}
}
