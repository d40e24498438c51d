public enum TileRoomType
{
	HasFloor
}
