/// <summary>
/// Calendar state of a daily bonus day; Tomorrow also shows the not-today background.
/// </summary>
public enum Popup_Daily_Bonus_Reward_Item_State
{
	Today,
	Tomorrow,
	Complete,
	NotToday
}
