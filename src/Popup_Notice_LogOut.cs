using UnityEngine;

/// <summary>
/// Tells the player they were logged out of a social account.
/// </summary>
public class Popup_Notice_LogOut : Popup
{
	public string socialAccountType;
	public TextMesh labelDialogText;

	public override void Show()
	{
		base.Show();
		UpdateUI();
	}

	public override void UpdateUI()
	{
		if (labelDialogText != null)
			labelDialogText.text = LocalizationData.Format("4445", socialAccountType == "fb" ? "Facebook" : "Game Center");
	}
}
