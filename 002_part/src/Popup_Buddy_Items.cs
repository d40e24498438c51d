/// <summary>
/// The gifts and visits a buddy's row offers.
/// </summary>
public class Popup_Buddy_Items : Popup
{
}
