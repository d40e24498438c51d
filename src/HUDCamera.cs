using UnityEngine;

/// <summary>
/// The camera of the HUD. Its layer mode picks what it draws: everything, or the splash screen only.
/// </summary>
public class HUDCamera : MonoSingletonNoCreate<HUDCamera>
{
	public Camera myCam;
	public int normalCullingMask = -1;
	public int splashCullingMask = 0;

	public Camera camera
	{
		get { return myCam; }
	}

	/// <summary>
	/// Back in Normal mode, touches go to the normal touch layers again.
	/// </summary>
	public void SetLayerMode(HUDCameraLayerMode inMode)
	{
		if (inMode == HUDCameraLayerMode.Splash)
		{
			myCam.cullingMask = splashCullingMask;
		}
		else
		{
			myCam.cullingMask = normalCullingMask;

			if (MonoSingletonNoCreate<InputManager>.instance != null)
				MonoSingletonNoCreate<InputManager>.instance.SetActiveTouchLayerSetWithName("Normal");
		}
	}
}
