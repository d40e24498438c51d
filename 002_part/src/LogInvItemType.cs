public enum LogInvItemType
{
	Furniture
}
