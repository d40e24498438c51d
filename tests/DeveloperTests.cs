/*
 * Tests for the developer panel and for error handling, driven through the test host's taps and
 * frames. Each test starts with PlayIn, which restarts the game, registers the scenes against the
 * test server under an environment name, and plays into the Main scene, so the panel, the HUD and
 * the singletons exist before any tap. Metrics reads the lines waiting in the metrics batch. The
 * error tests count those lines before calling Fail, so that Skip(logged) sees only the lines the
 * failures added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The developer panel and the error handling, in a developer's build and in production.
/// </summary>
public class DeveloperTests
{
	/// <summary>
	/// The environment name picks the error path under test: with "prod" the debug object is
	/// inactive and errors show the sorry popup, while with "dev" errors show the stack dialog.
	/// </summary>
	private static void PlayIn(string inEnvironment)
	{
		GameStart.Restart();
		GameScenes.Register(GameStart.Server.GatewayUrl, GameStart.Server.AssetUrl, inEnvironment);
		SocialPlayer.PlayAsAnn();
	}

	/// <summary>
	/// The cast assumes the metrics batch's data object holds a list of strings under the key "m".
	/// </summary>
	private static List<string> Metrics()
	{
		return (List<string>)MonoSingletonNoCreate<BatchManagerControl>.instance.metricsBatchControl.getDataObject()["m"];
	}

	// An error inside the game's own code: a save sent without its data.
	private static void Fail()
	{
		MonoSingletonNoCreate<NetworkControl>.instance.sendData("sd", new Hashtable());
		// One frame is run so the error raised by the send is handled, and its popup and metric
		// line are in place before the caller asserts.
		Host.RunFrame();
	}

	[Fact]
	public void TheDebugButtonOpensThePanelAndEachOfItsButtonsDoesWhatItsLabelSays()
	{
		PlayIn("dev");
		GameObject debugButton = GameObject.Find("Core/DebugManager/DebugButton");
		Popup_Debug panel = (Popup_Debug)HUDManager.instance.GetPopupPrefabWithName("Debug");
		GameStart.Tap(debugButton.transform);
		GameStart.Tap(debugButton.transform);
		Assert.True(panel.shown);
		PlayerData player = PlayerData.instance;
		// Baselines are read before any press so that each check is relative. For example, from
		// level L, two Level:Plus presses and one Level:Minus press must leave L + 1.
		int level = player.level, gems = player.gems, stars = player.stars, month = MonthlyChartCycleModel.GetMonthIndex(MonthlyChartCycleModel.GetCurrMonth());
		// The button is found by its child name under the panel, so each name passed here must
		// match a child transform exactly, or Find returns null.
		Action<string> press = inAction => GameStart.Tap(panel.transform.Find(inAction));

		press("Time:50X");
		Assert.Equal(50f, MonoSingleton<DayCycleManager>.instance.timeMultiplier);
		press("Tutorial:Skip");
		Assert.True(MonoSingleton<TutorialManager>.instance.tutorialCompleted);
		press("Level:Plus");
		press("Level:Plus");
		press("Level:Minus");
		Assert.Equal(level + 1, player.level);
		press("Month:Plus");
		press("Month:Plus");
		// From month index m, two Month:Plus presses must make the label show month m + 2 and the
		// plus button name the month after, m + 3. The single Month:Minus that follows must set
		// the monthly version to m + 1.
		Assert.Equal("Curr Month: " + MonthlyChartCycleModel.GetMonth(month + 2), panel.currDateLabel.text);
		Assert.Equal(MonthlyChartCycleModel.GetMonth(month + 3), panel.buttonCurrMonthPlus.GetComponentInChildren<TextMesh>().text);
		press("Month:Minus");
		Assert.Equal(MonthlyChartCycleModel.GetMonth(month + 1), MonoSingletonNoCreate<ConfControl>.instance.GetMonthlyVersion());
		press("Debug:On");
		Assert.True(MonoSingletonNoCreate<DebugManager>.instance.debugHelper.showFps);
		press("Give:Gems");
		press("Give:Stars");
		// One press each must add exactly 1000 gems and 100 stars, checked together as a pair.
		Assert.Equal(new[] { gems + 1000, stars + 100 }, new[] { player.gems, player.stars });
		press("Cheat:FreeEnergy");
		Assert.True(MonoSingletonNoCreate<DebugManager>.instance.freeEnergy);
		press("Give:Inventory");
		// Give:Inventory is checked only through the first item def, which must then be owned
		// exactly once.
		Assert.Equal(1, player.GetInventoryItem(MonoSingleton<ItemData>.instance.itemDefs[0].defID).ownedNumber);
		press("OnlyRareBreeding");
		// One OnlyRareBreeding press must leave the three silhouette labels reading On, On and
		// Off.
		Assert.Equal(new[] { "On", "On", "Off" }, new[] { panel.allBreedingSilText.text, panel.rareBreedingSilText.text, panel.lastNormRareSilText.text });
		press("NewSaleSil");
		Assert.True(HUDManager.instance.showNewSaleSilhouette);
		// Level+ goes up to the cap, level 40, and no further.
		for (int i = player.level; i <= 40; i++)
			press("Level:Plus");
		// Starting from level L, the loop makes 41 − L presses, one more than reaching 40 needs,
		// so the last press tests the cap.
		Assert.Equal(40, player.level);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void InProductionAnErrorShowsOneSorryPopupWhoseOkReloadsTheMainMenu()
	{
		PlayIn("prod");
		Assert.False(MonoSingletonNoCreate<DebugManager>.instance.objectDebug.activeSelf);
		Popup_OK_Dialog ok = (Popup_OK_Dialog)HUDManager.instance.GetPopupPrefabWithName("OK_Dialog");
		// The count is taken before the two failures so that only their metric lines are counted
		// below.
		int logged = Metrics().Count;

		Fail();
		// The text is read between the two failures. Comparing it after the second failure shows
		// that the second error neither replaced the message nor opened the error dialog.
		string shown = ok.labelDialogText.text;
		Fail();

		Assert.True(ok.shown);
		Assert.Contains("sorry", shown);
		Assert.Equal(shown, ok.labelDialogText.text);
		Assert.False(HUDManager.instance.GetPopupPrefabWithName("Error_Dialog").shown);
		// Each failure still logs its own client error line naming NetworkControl, so two failures
		// must give exactly two lines.
		Assert.Equal(2, Metrics().Skip(logged).Count(l => l.StartsWith("ERR|ClientError|NetworkControl|")));
		GameStart.Tap(ok.transform.Find("OK"));
		// OK starts a reload of the main menu, which is awaited for up to 30 seconds of host time.
		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.MainMenu), 30f));
	}

	[Fact]
	public void OutsideProductionAnErrorShowsItsStackWhichThePlayerCanClose()
	{
		PlayIn("dev");
		Popup_Error_Dialog error = (Popup_Error_Dialog)HUDManager.instance.GetPopupPrefabWithName("Error_Dialog");
		int logged = Metrics().Count;

		Fail();

		Assert.True(error.shown);
		// Outside production the dialog text carries the stack, so the failing method's name
		// appears in it.
		Assert.Contains("NetworkControl.sendData", error.labelDialogText.text);
		GameStart.Tap(error.transform.Find("OK"));
		Assert.False(error.shown);
		// Exactly one new client error line must have been logged for the single failure.
		Assert.Single(Metrics().Skip(logged), l => l.StartsWith("ERR|ClientError|"));

		// The game's log lines go to the developers, each list in its own request, the second with the stacks.
		MonoSingletonNoCreate<NetworkControl>.instance.sendDebugLogToDevs();
		// Both requests are awaited before their contents are read.
		Assert.True(Host.RunUntil(() => GameStart.Server.Gateway.DebugLogs.Count == 2, 10f));
		// The logs are URL-unescaped and then sorted by length, so the longer one, which carries
		// the stacks, ends up at index 1.
		List<string> sent = GameStart.Server.Gateway.DebugLogs.Select(WWW.UnEscapeURL).OrderBy(l => l.Length).ToList();
		// Both lists carry the handleException header line.
		Assert.All(sent, l => Assert.Contains("*** handleException\n", l));
		Assert.Contains("at DebugManager.handleClientException", sent[1]);
	}
}
