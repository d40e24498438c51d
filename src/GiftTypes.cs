/// <summary>
/// Gift kinds; GiftingControl.sendGift sends Star as the int 0.
/// </summary>
public enum GiftTypes
{
	Star
}
