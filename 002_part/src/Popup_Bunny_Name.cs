/// <summary>
/// Names the selected bunny.
/// </summary>
public class Popup_Bunny_Name : Popup
{
}
