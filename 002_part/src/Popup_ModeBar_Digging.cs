/// <summary>
/// The digging mode bar: tiles tapped in the den are marked for digging; Go has the bunnies dig
/// them, Cancel clears the marks.
/// </summary>
public class Popup_ModeBar_Digging : Popup
{
	public Button buttonGo;
	public Button buttonCancel;

	public void ShowInTutorial()
	{
	}
}
