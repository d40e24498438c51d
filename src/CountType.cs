/// <summary>
/// Kinds of count that can be tracked: bunnies owned and furniture sold.
/// </summary>
public enum CountType
{
	BunnyOwned,
	FurnitureSold
}
