/// <summary>
/// Whether a tile has a floor; NoFloor is the default value.
/// </summary>
public enum TileRoomType
{
	NoFloor,
	HasFloor
}
