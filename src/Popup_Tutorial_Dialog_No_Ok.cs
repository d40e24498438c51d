/// <summary>
/// A tutorial dialog without a button: the dialog text alone, closed by the tutorial.
/// </summary>
public class Popup_Tutorial_Dialog_No_Ok : Popup_OK_Dialog
{
}
