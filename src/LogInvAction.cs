/// <summary>
/// Inventory action written by name into INV log entries.
/// </summary>
public enum LogInvAction
{
	PlaceInWorldOrFeed,
	PlaceInInventoryOrHarvestOrRemove,
	Sell
}
