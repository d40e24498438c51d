/*
 * Drives the game's boot path through the scene loader and checks which scenes are reached, with
 * frames run by Host and taps sent by GameStart. Every test starts from a fresh
 * GameStart.Restart(). Tests that need a second run pass the persistent data path to Restart, so
 * the saved preferences, save and cached charts carry over to the second boot.
 */
using System.IO;
using BVModels;
using UnityEngine;
using Xunit;

public class BootTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test begins from a restarted game.
	/// </summary>
	public BootTests()
	{
		GameStart.Restart();
	}

	[Fact]
	public void FirstRunPlaysTheIntroThenReachesMainAndALaterRunSkipsIt()
	{
		// The path is read before anything else so that the restart below can boot on the same
		// stored data.
		string data = Host.persistentDataPath;
		UnityEngine.SceneManagement.SceneManager.LoadScene("0_InitIntro");
		Assert.True(Host.RunUntil(() => Host.activeSceneName == "1_Intro", 10f));
		USSequencer intro = GameObject.Find("Intro/IntroSequence").GetComponent<USSequencer>();
		Assert.True(Host.RunUntil(() => intro.IsPlaying, 10f));
		// The wait lasts the sequence's duration plus 0.2 s, so the intro is over before the wait
		// for the main menu starts.
		Host.RunSeconds(intro.duration + 0.2f);

		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.MainMenu), 30f));
		// The intro sets this preference once it has played. The second run below checks it to
		// skip the intro.
		Assert.Equal(1, PlayerPrefs.GetInt("HasSeenIntro"));
		Assert.True(SceneControl.HasSceneInitFinished(TTScene.Core));
		Assert.True(Host.RunUntil(() => GameStart.Server.Commands.Contains("ap"), 5f));
		Assert.False(SplashScreen.instance.IsShown());

		GameStart.Tap(GameObject.Find("MainMenu/MainMenuButtons/Play").transform);
		// Tapping Play shows the splash at once. It stays up until Main has finished its init,
		// which the next assertions check.
		Assert.True(SplashScreen.instance.IsShown());
		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.Main), 30f));
		Assert.Equal("5_Main", Host.activeSceneName);
		Assert.False(SplashScreen.instance.IsShown());
		Assert.Empty(Host.exceptions);

		// Restarting with the same data path keeps HasSeenIntro, so this boot goes straight to the
		// main menu and never loads the Intro scene.
		GameStart.Restart(data);
		UnityEngine.SceneManagement.SceneManager.LoadScene("0_InitIntro");
		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.MainMenu), 30f));
		Assert.False(SceneControl.HasSceneLoaded(TTScene.Intro));
	}

	[Fact]
	public void WithTheServerNotAnsweringALaterRunShowsTheCachedTextsAndBootsFromTheCachedCharts()
	{
		string data = Host.persistentDataPath;
		Assert.True(GameStart.BootToMainMenu());
		GameStart.Tap(GameObject.Find("MainMenu/MainMenuButtons/Play").transform);
		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.Main), 30f));

		GameStart.Restart(data);
		Assert.True(GameStart.BootToMainMenu());
		// A free port has nothing listening, so the gateway never answers. The loading text and
		// the item name below must then come from what the first run cached.
		MonoSingletonNoCreate<NetworkControl>.instance.gatewayURL = "http://127.0.0.1:" + SocialPlayer.FreePort() + "/gateway";
		GameStart.Tap(GameObject.Find("MainMenu/MainMenuButtons/Play").transform);

		Assert.Equal("Loading...", SplashScreen.instance.labelText.text);
		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.Main), 30f));
		Assert.Equal("Armchair", MonoSingleton<ItemData>.instance.GetItemDefWithDefID("2001").inGameName);
		Assert.False(SplashScreen.instance.IsShown());
	}

	[Fact]
	public void IntroSkipsOnATap()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("1_Intro");
		Host.RunSeconds(1.5f);
		// The press comes 1.5 s into the intro, while it is still playing. One frame later it
		// should skip to 2_Control.
		Host.Press(new Vector3(10f, 10f, 0f));
		Host.RunFrame();

		Assert.True(Host.RunUntil(() => Host.activeSceneName == "2_Control", 5f));
		Assert.Equal(1, PlayerPrefs.GetInt("HasSeenIntro"));
	}

	[Theory]
	[InlineData(SystemLanguage.French, "Chargement...")]
	[InlineData(SystemLanguage.Japanese, "Loading...")]
	public void LoadingTextFollowsTheDeviceLanguage(SystemLanguage language, string text)
	{
		Host.systemLanguage = language;
		UnityEngine.SceneManagement.SceneManager.LoadScene("0_InitIntro");
		Host.RunFrames(2);

		Assert.Equal(text, GameObject.Find("InitIntro/Loading").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void BelowMinimumSpecTheGameStaysOnTheFirstScene()
	{
		// With 256 of system memory the device is below the minimum spec.
		Host.systemMemorySize = 256;
		UnityEngine.SceneManagement.SceneManager.LoadScene("0_InitIntro");
		Host.RunSeconds(3f);

		Assert.Equal("0_InitIntro", Host.activeSceneName);
		Assert.False(SceneControl.HasSceneLoaded(TTScene.Intro) || SceneControl.HasSceneLoaded(TTScene.Control));
	}

	[Fact]
	public void MainEntryCountsAClockSetBackAndTellsThePlayer()
	{
		// The saved system time is an hour in the future, so the clock now reads as set back by
		// about 3600 s. That is why the amount is checked between 3500 and 3700.
		GlobalState state = new GlobalState { bvId = "ann", saveAlias = "Ann", lastSystemTime = EpochUtils.getNowUTCSeconds() + 3600 };
		new GameObject("Save").AddComponent<SaveLoadManager>().SaveGlobalState(state);
		Assert.True(GameStart.BootToMainMenu());

		GameStart.Tap(GameObject.Find("MainMenu/MainMenuButtons/Play").transform);

		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.Main), 30f));
		GlobalState loaded = (GlobalState)GlobalDataControl.instance.dataManager.voItems;
		Assert.Equal(1, loaded.timeInfractionCount);
		Assert.InRange(loaded.timeInfractionAmount, 3500, 3700);
		Assert.True(HUDManager.instance.GetPopupPrefabWithName("Warning").shown);
	}
}
