/*
 * Builds splash, camera and level-up objects by hand in a scene Host runs, then checks their
 * behaviour. The tests cover which splash prefab the load control makes and what showing and
 * hiding do to the HUD camera's culling mask and the touch layer. They also cover how the progress
 * bar fills while a scene loads, how the splash camera is sized, and how the level-up label
 * follows its target. Each test starts from GameSetup.Reset.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SplashTests
{
	public SplashTests()
	{
		GameSetup.Reset();
	}

	/// <summary>
	/// The splash as its prefab holds it: the picture and, under the loading background, the text and the bar.
	/// </summary>
	private static SplashScreen CreateSplash()
	{
		var splash = new GameObject("SplashScreen").AddComponent<SplashScreen>();
		splash.spriteSplash = GameSetup.AddChild<exSprite>(splash, "spriteSplash").gameObject;
		splash.loadingBG = GameSetup.AddChild<exSprite>(splash, "loadingBG").gameObject;
		splash.labelText = GameSetup.AddChild<TextMesh>(splash.loadingBG.transform, "labelText");
		splash.progressBar = GameSetup.AddChild<ProgressBar>(splash.loadingBG.transform, "progressBar");
		splash.progressBar.fillBar = GameSetup.AddChild<exSprite>(splash.progressBar, "fill").transform;
		// Both parts start inactive, so only Show can turn them on.
		splash.spriteSplash.SetActive(false);
		splash.loadingBG.SetActive(false);
		return splash;
	}

	private static void AssertNear(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", got " + actual);
	}

	[Fact]
	public void LoadControlMakesTheLowQualitySplashOnlyOnce()
	{
		Host.RegisterPrefab("SplashScreen", () => new GameObject("SplashScreen").AddComponent<SplashScreen>().gameObject);
		Host.RegisterPrefab("SplashScreen_LQ", () => new GameObject("SplashScreen_LQ").AddComponent<SplashScreen>().gameObject);
		// With quality set to Low, the load control instantiates the SplashScreen_LQ prefab rather
		// than SplashScreen.
		new GameObject("PlatformManager").AddComponent<PlatformManager>().qualityLevel = QualityLevel.Low;

		new GameObject("SplashScreenLoadControl").AddComponent<SplashScreenLoadControl>();
		SplashScreen splash = SplashScreen.instance;
		Assert.Equal("SplashScreen_LQ(Clone)", splash.name);
		AssertNear(new Vector3(768f, 243f, 80f), splash.transform.position);

		// A second load control leaves the existing instance in place.
		new GameObject("SplashScreenLoadControl").AddComponent<SplashScreenLoadControl>();
		Assert.Same(splash, SplashScreen.instance);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SplashWithProgressShowsLocalisedTextOverTheHudUntilHidden()
	{
		HUDCamera hud = GameSetup.CreateHud();
		SplashScreen splash = CreateSplash();
		LocalizationData.instance.LoadChart("ID,en,fr\n4300,Loading...,Chargement...\n");
		// The French column is chosen by the system language.
		Host.systemLanguage = SystemLanguage.French;

		splash.Show(true);

		Assert.True(splash.IsShown());
		Assert.True(splash.IsProgressAndTextShown());
		Assert.Equal("Chargement...", splash.labelText.text);
		// Showing with progress starts the bar at 0.1.
		Assert.Equal(0.1f, splash.progressBar.fillBar.localScale.x, 4);
		Assert.All(splash.GetComponentsInChildren<exPlane>(), plane => Assert.Same(hud.myCam, plane.renderCamera));
		// While shown, the HUD camera uses the splash culling mask and touches go to the
		// SplashScreen layer; Hide restores both.
		Assert.Equal(hud.splashCullingMask, hud.myCam.cullingMask);
		Assert.Equal("SplashScreen", InputManager.instance.activeTouchLayerSetName);

		splash.Hide();

		Assert.False(splash.IsShown());
		Assert.False(splash.IsProgressAndTextShown());
		Assert.Equal(hud.normalCullingMask, hud.myCam.cullingMask);
		Assert.Equal("Normal", InputManager.instance.activeTouchLayerSetName);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SplashWithoutProgressBarCapsAtFullAndHidesWithoutLeavingSplashMode()
	{
		HUDCamera hud = GameSetup.CreateHud();
		SplashScreen splash = CreateSplash();
		splash.Show(true);

		// Values above 1 are capped at full.
		splash.SetProgressBar(1.5f);
		Assert.Equal(1f, splash.progressBar.percentage);
		splash.Show(false);
		Assert.True(splash.IsShown());
		Assert.False(splash.IsProgressAndTextShown());

		// Hiding with false leaves the culling mask and touch layer in splash mode.
		splash.Hide(false);
		Assert.False(splash.IsShown());
		Assert.Equal(hud.splashCullingMask, hud.myCam.cullingMask);
		Assert.Equal("SplashScreen", InputManager.instance.activeTouchLayerSetName);
	}

	[Fact]
	public void SplashCameraIsSizedToHalfTheScreenHeight()
	{
		Host.screenHeight = 640;
		new GameObject("PlatformManager").AddComponent<PlatformManager>();
		var control = new GameObject("SplashCameraControl").AddComponent<SplashCameraControl>();
		control.splashCamera = new GameObject("SplashCamera");
		Camera camera = control.splashCamera.AddComponent<Camera>();

		Host.RunFrame();

		// Half of the 640-pixel screen height gives 320.
		Assert.Equal(320f, camera.orthographicSize);
		Assert.Empty(Host.exceptions);
	}

	private static SplashScreen ShowSplashAndRegisterMain(out SceneLoadingControl loader)
	{
		GameSetup.CreateHud();
		SplashScreen splash = CreateSplash();
		loader = new GameObject("SceneLoadingControl").AddComponent<SceneLoadingControl>();
		// Both must survive the Main scene load.
		Object.DontDestroyOnLoad(splash);
		Object.DontDestroyOnLoad(loader);
		Host.RegisterScene("Main", () => new GameObject("MainSceneControl"));
		splash.Show(true);
		return splash;
	}

	[Fact]
	public void SceneLoadsInTheBackgroundWhileTheSplashBarFillsUp()
	{
		SplashScreen splash = ShowSplashAndRegisterMain(out SceneLoadingControl loader);
		var seen = new List<float>();

		loader.LoadSceneAsync("Main");
		Assert.True(Host.RunUntil(() =>
		{
			seen.Add(splash.progressBar.percentage);
			return seen[seen.Count - 1] == 1f;
		}, 5f));

		// At least one value between 0.1 and 1 and a never-falling sequence show the bar filled as
		// loading went on, not in one jump.
		Assert.Contains(seen, p => p > 0.1f && p < 1f);
		Assert.Equal(seen.OrderBy(p => p), seen);
		Assert.NotNull(GameObject.Find("MainSceneControl"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SceneLoadWithoutBarUpdatesOnlyFillsTheBarOnceLoaded()
	{
		SplashScreen splash = ShowSplashAndRegisterMain(out SceneLoadingControl loader);

		// With bar updates off, the bar stays at 0.1 while loading and fills on the frame after
		// the scene appears.
		loader.LoadSceneAsync("Main", false);
		Assert.True(Host.RunUntil(() => GameObject.Find("MainSceneControl") != null, 5f));
		Assert.Equal(0.1f, splash.progressBar.percentage);
		Host.RunFrame();

		Assert.Equal(1f, splash.progressBar.percentage);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void LevelUpLabelFollowsItsTargetUntilItsTimeRunsOut()
	{
		GameSetup.CreateHud();
		new GameObject("PlatformManager").AddComponent<PlatformManager>();
		var underground = new GameObject("Camera_Underground");
		underground.transform.position = new Vector3(5f, 0f, -10f);
		Camera worldCamera = underground.AddComponent<Camera>();
		worldCamera.orthographicSize = 3.84f;
		underground.AddComponent<Camera_Underground>().cam = worldCamera;
		Transform target = new GameObject("Bunny").transform;
		target.position = new Vector3(6f, 2f, 0f);
		var label = new GameObject("LevelUpFollow");
		label.SetActive(false);
		Animation animation = label.AddComponent<Animation>();
		animation.AddClip(new AnimationClip(), "LevelUp");
		var follow = label.AddComponent<LevelUpFollow>();
		follow.followTransform = target;
		follow.offset = new Vector3(0f, 30f, -1f);
		follow.hideTime = 1f;

		follow.Show();
		Host.RunFrame();
		Assert.True(animation.IsPlaying("LevelUp"));
		// Each world unit off the camera's centre moves the label 100 units here. The target sits
		// 1 right and 2 up of the camera, giving (100, 200), plus the offset (0, 30, -1). At (7,
		// 1) it becomes (200, 130).
		AssertNear(new Vector3(100f, 230f, -1f), label.transform.position);
		target.position = new Vector3(7f, 1f, 0f);
		Host.RunFrame();
		AssertNear(new Vector3(200f, 130f, -1f), label.transform.position);

		Host.RunSeconds(0.5f);
		follow.Show();
		// Showing again restarts the animation from time 0.
		Assert.Equal(0f, animation["LevelUp"].time);
		Assert.True(animation.IsPlaying("LevelUp"));
		// The hide time counts from the latest Show: still active at 0.9 seconds, inactive at 1.1.
		Host.RunSeconds(0.9f);
		Assert.True(label.activeSelf);
		Host.RunSeconds(0.2f);
		Assert.False(label.activeSelf);
		Assert.Empty(Host.exceptions);
	}
}
