/// <summary>
/// HUD camera layer modes; Normal is the default value zero.
/// </summary>
public enum HUDCameraLayerMode
{
	Normal,
	Splash
}
