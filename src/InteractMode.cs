/// <summary>
/// Interaction modes; Normal is the default value zero.
/// </summary>
public enum InteractMode
{
	Normal,
	Dig,
	Fill,
	Wallpaper,
	Floor
}
