/// <summary>
/// Collision kinds for a tile; None is the default value.
/// </summary>
public enum TileCollisionType
{
	None,
	Tunnel
}
