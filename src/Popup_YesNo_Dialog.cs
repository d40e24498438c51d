using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A question with Yes and No. The answer goes to the responder as "Yes" or "No" followed by the
/// option (e.g. "YesDeleteAccount"), and to the callbacks subscribed to that button.
/// </summary>
public class Popup_YesNo_Dialog : Popup
{
	public string dialogText = string.Empty;
	public string yesNoOption = string.Empty;
	public TextMesh labelDialogText;
	public ButtonResponder yesNoResponder;
	public bool isSequential;

	private Dictionary<string, Action> _buttonCallBacks = new Dictionary<string, Action>();

	public override void Show()
	{
		base.Show();
		UpdateUI();
	}

	public override void UpdateUI()
	{
		if (labelDialogText != null)
			labelDialogText.text = dialogText;
	}

	public void subscribeToButtonRelease(FacebookControl inOwner, string inAction, Action inCallBack)
	{
		_buttonCallBacks[inAction] = inCallBack;
	}

	public override void ButtonRelease(string inAction)
	{
		if (inAction == "Yes" || inAction == "No")
		{
			ButtonResponder responder = yesNoResponder;
			Action callBack;
			_buttonCallBacks.TryGetValue(inAction, out callBack);
			InstantHide();
			if (responder != null)
				responder.ButtonRelease(inAction + yesNoOption);
			if (callBack != null)
				callBack();
		}
		base.ButtonRelease(inAction);
	}

	public override void Exit_Popup()
	{
		yesNoResponder = null;
		isSequential = false;
		_buttonCallBacks.Clear();
		base.Exit_Popup();
	}
}
