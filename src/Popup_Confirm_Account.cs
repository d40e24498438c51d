/*
 * Records the account type, social id and popup kind given to SetupPopup, shows the alias, and
 * shows a localized message chosen by the kind. It also maps button action names to callbacks.
 * Releasing a button that has a subscribed callback hides the popup at once and then runs the
 * callback. Exit_Popup drops all subscriptions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asks the player to confirm linking, unlinking or loading a social account; Yes and No run the
/// callbacks subscribed to them.
/// </summary>
public class Popup_Confirm_Account : Popup
{
	public TextMesh labelUserName;
	public TextMesh labelDialogText;
	public string socialAccountType;
	public string socialAccountId;
	public ConfirmAccountPopupType popupType;

	private Dictionary<string, Action> _buttonCallBacks = new Dictionary<string, Action>();

	public void SetupPopup(string inAccountType, string inAlias, string inSocialId, object inProfileImage, ConfirmAccountPopupType inType)
	{
		socialAccountType = inAccountType;
		socialAccountId = inSocialId;
		popupType = inType;
		if (labelUserName != null)
			labelUserName.text = inAlias;
	}

	public void subscribeToButtonRelease(FacebookControl inOwner, string inAction, Action inCallBack)
	{
		// A later subscription for the same action replaces the earlier one.
		_buttonCallBacks[inAction] = inCallBack;
	}

	public override void Show()
	{
		base.Show();
		UpdateUI();
	}

	public override void UpdateUI()
	{
		if (labelDialogText == null)
			return;

		// A kind without a case leaves the text as it was.
		switch (popupType)
		{
			case ConfirmAccountPopupType.LinkAccount:
				labelDialogText.text = LocalizationData.GetString("4441");
				break;
			case ConfirmAccountPopupType.UnLinkAccount:
				labelDialogText.text = LocalizationData.GetString("4442");
				break;
			case ConfirmAccountPopupType.LoadExisting:
				labelDialogText.text = LocalizationData.GetString("4171");
				break;
		}
	}

	public override void ButtonRelease(string inAction)
	{
		Action callBack;
		if (_buttonCallBacks.TryGetValue(inAction, out callBack))
		{
			// The popup is hidden before the callback runs, and base.ButtonRelease still receives
			// every action, whether subscribed or not.
			InstantHide();
			callBack();
		}
		base.ButtonRelease(inAction);
	}

	public override void Exit_Popup()
	{
		// Clearing here keeps callbacks subscribed for one showing from firing on the next.
		_buttonCallBacks.Clear();
		base.Exit_Popup();
	}
}
