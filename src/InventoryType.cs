/// <summary>
/// Item kinds, read from the ItemType column; ItemData groups definitions by them.
/// </summary>
public enum InventoryType
{
	Bunny,
	Furniture,
	Plant,
	SeedPacket,
	Decoration,
	StarStore
}
