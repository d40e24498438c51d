/// <summary>
/// The decorating mode bar; its furniture button opens the furniture mode bar.
/// </summary>
public class Popup_ModeBar_Paint : Popup
{
	public Button furnitureButton;

	public override void ButtonRelease(string inAction)
	{
		if (inAction == "Furniture")
			HUDManager.instance.ShowPopup("ModeBar_Furniture");
		base.ButtonRelease(inAction);
	}
}
