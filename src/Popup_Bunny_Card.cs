/// <summary>
/// The card of the selected bunny; its name button opens the naming popup.
/// </summary>
public class Popup_Bunny_Card : Popup
{
	public Button buttonNameEdit;

	public override void ButtonRelease(string inAction)
	{
		if (inAction == "NameEdit")
			HUDManager.instance.ShowPopup("Bunny_Name", false, true);
		base.ButtonRelease(inAction);
	}
}
