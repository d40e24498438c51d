using UnityEngine;

/// <summary>
/// What the game knows of the device: its quality level and screen, and the mapping from the world
/// to the HUD.
/// </summary>
public class PlatformManager : MonoSingletonNoCreate<PlatformManager>
{
	public enum PlatformQualityLevel
	{
		ultraLow,
		low
	}

	public QualityLevel qualityLevel = QualityLevel.High;
	public int minimumMemoryMB = 512;

	/// <summary>
	/// Devices with less memory than the minimum spec do not run the game.
	/// </summary>
	public static bool isBelowMinSpec
	{
		get { return instance != null && SystemInfo.systemMemorySize < instance.minimumMemoryMB; }
	}

	public string deviceModel
	{
		get { return SystemInfo.deviceModel; }
	}

	public Vector2 resolution
	{
		get { return new Vector2(Screen.width, Screen.height); }
	}

	/// <summary>
	/// The HUD point over a world position, as the world camera shows it, moved by the offset.
	/// </summary>
	public Vector3 WorldToHUDPoint(Vector3 inWorldPos, Vector3 inOffset)
	{
		Vector3 screenPos = MonoSingletonNoCreate<Camera_Underground>.instance.cam.WorldToScreenPoint(inWorldPos);
		Vector3 hudPos = MonoSingletonNoCreate<HUDCamera>.instance.camera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0f));
		return new Vector3(hudPos.x + inOffset.x, hudPos.y + inOffset.y, inOffset.z);
	}
}
