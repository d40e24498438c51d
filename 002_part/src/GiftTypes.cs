public enum GiftTypes
{
	Star
}
