/// <summary>
/// Four directions for a zone tile, with Up as the default value.
/// </summary>
public enum ZoneTileDirection
{
	Up,
	Down,
	Left,
	Right
}
