/// <summary>
/// Item type written by name into inventory log entries.
/// </summary>
public enum LogInvItemType
{
	Furniture
}
