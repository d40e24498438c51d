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
		ClearRows(_rows);
	}

	public void RefreshAccountButtons()
	{
		RebuildRows(_rows, rowTemplate, scroller, MonoSingletonNoCreate<SaveLoadManager>.instance.LoadAllGlobalStates(), (row, save) =>
		{
			row.saveData = save;
			row.parentPopupSwitchAccounts = this;
		});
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
		// A game kept on the server is restored with Facebook or Game Center from the existing-user popup.
		if (inAction == "ExistingUser")
			HUDManager.instance.ShowPopup("MM_Existing_User", false, true);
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
