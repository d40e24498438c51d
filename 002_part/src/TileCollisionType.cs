public enum TileCollisionType
{
	Tunnel
}
