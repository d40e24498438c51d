using System;
using System.IO;
using UnityEngine;
using Xunit;

public class AssetVersionTests
{
	/// <summary>
	/// Every test begins from a fresh game through GameStart.Restart, before any of its own steps.
	/// </summary>
	public AssetVersionTests()
	{
		GameStart.Restart();
	}

	/// <summary>
	/// Boots to the main menu and taps Play. It then steps the host until the Main scene reports
	/// that its init has finished, within the limit of 30 passed to Host.RunUntil. False means Main
	/// never finished within that limit.
	/// </summary>
	private static bool PlayToMain()
	{
		GameStart.BootToMainMenu();
		GameStart.Tap(GameObject.Find("MainMenu/MainMenuButtons/Play").transform);
		return Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.Main), 30f);
	}

	[Fact]
	public void OnlineStartCachesChartsAndBundlesALaterStartReadsTheCacheAndANewVersionDownloadsAgain()
	{
		string data = Host.persistentDataPath;
		string chart = Path.Combine(data, "Charts", "LocalizationChart.txt");
		string bundle = Path.Combine(data, "Bundles", "Audio.unity3d");
		Assert.True(PlayToMain());
		Assert.Contains("reAs", GameStart.Server.Commands);
		Assert.Equal(new[] { "CSVCharts=CSVCharts1", "MonthlyChartVersion=" + MonthlyChartCycleModel.GetCurrMonth() }, File.ReadAllLines(Path.Combine(data, "versions.txt")));
		Assert.Equal(10, Directory.GetFiles(Path.Combine(data, "Charts")).Length);
		Assert.Contains("Get Connected", File.ReadAllText(Path.Combine(data, "Charts", "QuestsChart.txt")));
		Assert.True(File.Exists(Path.Combine(data, "Bundles", "CSVCharts1.unity3d")));
		Assert.Equal("Unpacking...", LocalizationData.GetString("4419"));
		Assert.Equal(new[] { 22, 34, 4, 41 }, new[] { MonoSingleton<ItemData>.instance.itemDefs.Count, MonoSingleton<QuestData>.instance.playerQuestDefs.Count, MonoSingleton<QuestData>.instance.giftDefs.Count, PlayerData.instance.levelDefs.Count });
		Assert.Empty(Host.exceptions);

		// Overwrites the cached localization chart and audio bundle with marker content. The next
		// start on the same folder, with an unchanged version, must read the marker back, which
		// shows that neither file was downloaded again.
		File.WriteAllText(chart, "ID,en\n4419,Cached\n");
		File.WriteAllText(bundle, "cached");
		GameStart.Restart(data);
		Assert.True(PlayToMain());
		Assert.Equal("Cached", LocalizationData.GetString("4419"));
		Assert.Equal("cached", File.ReadAllText(bundle));

		// Serving chart version 2 must trigger a new download. The marker string is replaced by
		// the served "Unpacking..." again, and the first line of versions.txt becomes CSVCharts2.
		GameStart.Restart(data);
		GameStart.Server.Gateway.ChartVersion = "2";
		Assert.True(PlayToMain());
		Assert.Equal("Unpacking...", LocalizationData.GetString("4419"));
		Assert.Equal("CSVCharts=CSVCharts2", File.ReadAllLines(Path.Combine(data, "versions.txt"))[0]);

		// A new version whose items chart does not come in: the one cached on the device is read and kept.
		GameStart.Restart(data);
		GameStart.Server.Gateway.ChartVersion = "3";
		GameStart.BootToMainMenu();
		// Answering null for the items chart URL makes only that download fail. Main must still
		// load all 22 item definitions, and the copy on disk must keep its earlier content.
		Host.urlAnswers[ConfControl.AssetURL + "/" + ConfControl.VersionFolder + "/charts/ItemsChart.txt"] = url => null;
		GameStart.Tap(GameObject.Find("MainMenu/MainMenuButtons/Play").transform);
		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.Main), 30f));
		Assert.Equal(22, MonoSingleton<ItemData>.instance.itemDefs.Count);
		Assert.Contains("Armchair", File.ReadAllText(Path.Combine(data, "Charts", "ItemsChart.txt")));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void OfflineStartReadsTheCachedChartsAndWithoutThemStaysOnTheSplash()
	{
		string data = Host.persistentDataPath;
		// The first online run fills the cache. The second run has reachability switched off, so
		// it must reach Main without sending reAs while still reading the cached strings and the
		// 22 items.
		Assert.True(PlayToMain());
		GameStart.Restart(data);
		Host.internetReachability = NetworkReachability.NotReachable;
		Assert.True(PlayToMain());
		Assert.DoesNotContain("reAs", GameStart.Server.Commands);
		Assert.Equal("Unpacking...", LocalizationData.GetString("4419"));
		Assert.Equal(22, MonoSingleton<ItemData>.instance.itemDefs.Count);

		// The bare Restart, with no data path, is expected here to leave no cached charts. An
		// offline Play then stays on the splash after 3 seconds and shows a message that contains
		// "internet".
		GameStart.Restart();
		Host.internetReachability = NetworkReachability.NotReachable;
		GameStart.BootToMainMenu();
		GameStart.Tap(GameObject.Find("MainMenu/MainMenuButtons/Play").transform);
		Host.RunSeconds(3f);
		Assert.False(SceneControl.HasSceneInitFinished(TTScene.Main));
		Assert.True(SplashScreen.instance.IsShown());
		Assert.Contains("internet", SplashScreen.instance.labelText.text);
		Assert.Empty(Host.exceptions);
	}
}
