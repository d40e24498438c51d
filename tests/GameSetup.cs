using System.IO;
using UnityEngine;

/// <summary>
/// Builds what the Core scene holds for touch and popups: the HUD camera (one world unit a pixel,
/// the origin at the centre of the screen), touch input with its layers, and the HUD manager; and
/// marks the Core scene initialised, as its control would.
/// </summary>
public static class GameSetup
{
	public static void Reset()
	{
		GameStart.RestoreStatics();
		Host.Reset();
		Host.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
	}

	public static HUDCamera CreateHud()
	{
		var cameraObject = new GameObject("HUDCamera");
		cameraObject.transform.position = new Vector3(0f, 0f, -100f);
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.orthographicSize = Host.screenHeight / 2f;
		HUDCamera hudCamera = cameraObject.AddComponent<HUDCamera>();
		hudCamera.myCam = camera;
		hudCamera.InitSingleton();

		var input = new GameObject("InputManager").AddComponent<InputManager>();
		input.touchLayers = new[]
		{
			new InputManager.TouchLayer { name = "HUD", camera = camera },
			new InputManager.TouchLayer { name = "WorldUI", camera = camera },
			new InputManager.TouchLayer { name = "SplashScreen", camera = camera }
		};
		input.touchLayerSets = new[]
		{
			new InputManager.TouchLayerSet { name = "Normal", layerNames = new[] { "HUD", "WorldUI" } },
			new InputManager.TouchLayerSet { name = "SplashScreen", layerNames = new[] { "SplashScreen" } }
		};
		input.InitSingleton();
		SceneControl.SetSceneState(TTScene.Core, TTSceneState.InitFinished);

		new GameObject("HUD").AddComponent<HUDManager>();
		return hudCamera;
	}

	/// <summary>
	/// A child of the HUD: inactive until shown, as the popups under the HUD are.
	/// </summary>
	public static T AddPopup<T>(string name) where T : Popup
	{
		var popupObject = new GameObject(name);
		popupObject.SetActive(false);
		popupObject.transform.parent = HUDManager.instance.transform;
		return popupObject.AddComponent<T>();
	}

	public static T AddChild<T>(Component parent, string name) where T : Component
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child.AddComponent<T>();
	}

	/// <summary>
	/// Taps the HUD point (x, y): press, one frame, release, one frame.
	/// </summary>
	public static void Tap(float x, float y)
	{
		Host.Press(ToScreen(x, y));
		Host.RunFrame();
		Host.Release();
		Host.RunFrame();
	}

	public static Vector3 ToScreen(float x, float y)
	{
		return new Vector3(x + Host.screenWidth / 2f, y + Host.screenHeight / 2f, 0f);
	}
}
