/*
 * When shown, displays dialogText, and buttonText if it is set. On OK, it runs okReleasedCallBack
 * once, hiding the dialog first unless closeOnOkReleased is false. SequentialPopupManager fills
 * these fields before it shows the dialog.
 */
using System;
using UnityEngine;

/// <summary>
/// A message with one button; the button runs the given callback and closes the dialog.
/// </summary>
public class Popup_OK_Dialog : Popup
{
	public string dialogText = string.Empty;
	public string buttonText = string.Empty;
	public TextMesh labelDialogText;
	public TextMesh labelButton;
	public Action okReleasedCallBack;
	public bool closeOnOkReleased = true;
	public bool isSequential;

	public override void Show()
	{
		base.Show();
		UpdateUI();
	}

	public void UpdateTitle(string inTitle)
	{
		if (titleLabel != null)
			titleLabel.text = inTitle;
	}

	public override void UpdateUI()
	{
		if (labelDialogText != null)
			labelDialogText.text = dialogText;
		// An empty buttonText keeps whatever text the button label already has.
		if (labelButton != null && !string.IsNullOrEmpty(buttonText))
			labelButton.text = buttonText;
	}

	public override void ButtonRelease(string inAction)
	{
		if (inAction == "OK")
		{
			Action callBack = okReleasedCallBack;
			// The callback is cleared before it is called, so a second OK, or a callback that
			// releases OK again, cannot run it twice.
			okReleasedCallBack = null;
			if (closeOnOkReleased)
				InstantHide();
			if (callBack != null)
				callBack();
		}
		base.ButtonRelease(inAction);
	}

	public override void Exit_Popup()
	{
		isSequential = false;
		// Closing restores the defaults, so one queued item's settings don't carry into the
		// dialog's next use.
		closeOnOkReleased = true;
		base.Exit_Popup();
	}
}
