/// <summary>
/// Unity's part: the scene's wiring of a button that opens the HUD popup its action names.
/// </summary>
public class PopupOpener : ButtonResponder
{
	public override void ButtonRelease(string inAction)
	{
		HUDManager.instance.ShowPopup(inAction);
	}
}
