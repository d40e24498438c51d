/*
 * Shows and hides a splash sprite, optionally with a loading background, text and progress bar.
 * Showing it switches the HUD camera to splash layer mode and activates the "SplashScreen" touch
 * layer set.
 */
using UnityEngine;

public class SplashScreen : MonoSingletonNoCreate<SplashScreen>
{
	public GameObject loadingBG;

	public GameObject spriteSplash;

	public TextMesh labelText;

	public ProgressBar progressBar;

	public bool IsShown()
	{
		return spriteSplash.activeInHierarchy;
	}

	public bool IsProgressAndTextShown()
	{
		return loadingBG.activeInHierarchy;
	}

	public void Show(bool inShowProgressAndText)
	{
		// Children are bound to the HUD camera before the splash is activated.
		transform.SetAllChildEX2DCameras(MonoSingletonNoCreate<HUDCamera>.instance.myCam);
		spriteSplash.SetActive(true);
		MonoSingletonNoCreate<HUDCamera>.instance.SetLayerMode(HUDCameraLayerMode.Splash);
		MonoSingletonNoCreate<InputManager>.instance.SetActiveTouchLayerSetWithName("SplashScreen");
		if (inShowProgressAndText)
		{
			loadingBG.SetActive(true);
			SetText(LocalizationData.GetString("4300"));
			SetProgressBar(0f);
		}
		else
		{
			loadingBG.SetActive(false);
		}
	}

	/// <summary>
	/// Passing false leaves the HUD camera in splash layer mode.
	/// </summary>
	public void Hide(bool inSetLayer = true)
	{
		spriteSplash.SetActive(false);
		loadingBG.SetActive(false);
		if (inSetLayer)
		{
			MonoSingletonNoCreate<HUDCamera>.instance.SetLayerMode(HUDCameraLayerMode.Normal);
		}
	}

	public void SetText(string inText)
	{
		if (labelText != null)
		{
			labelText.text = inText;
		}
	}

	public void SetProgressBar(float inProgressPercent)
	{
		// The value is clamped to at least 0.1, so a request of 0 shows the bar 10 percent full.
		progressBar.percentage = Mathf.Clamp(inProgressPercent, 0.1f, 1f);
		progressBar.InitProgressBarOnSelect();
	}
}
