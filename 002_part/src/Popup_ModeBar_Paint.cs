/// <summary>
/// The decorating mode bar; its furniture button opens the furniture mode bar.
/// </summary>
public class Popup_ModeBar_Paint : Popup
{
	public Button furnitureButton;
}
