/*
 * Tests that start each case in Main with a device save whose player has a social account with id
 * "1001" and 5 stars. They check what leaving Main saves and resets, how a save held only on the
 * server is loaded, and how client messages from the server surface as popups. Messages are fed in
 * through queueClientMessages followed by RequestParseMessages, and one frame is run so the popup
 * can show.
 */
using System.Collections.Generic;
using BVModels;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class MainSceneTests
{
	public MainSceneTests()
	{
		GameStart.Restart();
		GlobalState state = new GlobalState { bvId = "ann", saveAlias = "Ann", socialId = "1001", playerData = new PlayerDataObj { stars = 5 } };
		state.socialAccounts = new Dictionary<string, SocialAccount> { { "fb", new SocialAccount("fb", "1001", "Ann") } };
		new GameObject("Save").AddComponent<SaveLoadManager>().SaveGlobalState(state);
		Assert.True(GameStart.BootToMainMenu());
		PlayToMain(GameObject.Find("MainMenu/MainMenuButtons/Play").transform);
	}

	private static void PlayToMain(Component inPlay)
	{
		GameStart.Tap(inPlay);
		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.Main), 30f));
	}

	/// <summary>
	/// A normal leave saves the 8 stars set below. A leave while visiting or while reloading leaves
	/// the saved value at 5.
	/// </summary>
	[Theory]
	[InlineData(false, false, 8)]
	[InlineData(true, false, 5)]
	[InlineData(false, true, 5)]
	public void MainLoadsTheDeviceSaveAndLeavingSavesItUnlessVisitingOrReloadingThenResets(bool visiting, bool reloading, int savedStars)
	{
		Assert.Equal(5, PlayerData.instance.stars);
		Assert.True(SceneControl.gameFullyLoaded);
		PlayerData.instance.stars = 8;
		// Two queued items bring up the OK dialog. Leaving must empty the queue and hide the
		// dialog.
		MonoSingleton<SequentialPopupManager>.instance.QueuePopupItem(new SequentialPopupItem());
		MonoSingleton<SequentialPopupManager>.instance.QueuePopupItem(new SequentialPopupItem());
		Host.RunFrame();
		Popup ok = HUDManager.instance.GetPopupPrefabWithName("OK_Dialog");
		Assert.True(ok.shown);
		SceneControl.isVisitingBuddy = visiting;
		SceneControl.reloadingToLoadStateFromServer = reloading;

		SceneControl.LoadScene(TTScene.MainMenu);

		// The stars are read back from the device save, not from PlayerData.
		Assert.Equal(savedStars, MonoSingletonNoCreate<SaveLoadManager>.instance.LoadGlobalState("ann").globalState.playerData.stars);
		Assert.Equal(string.Empty, UserControl.bvIdOfCurrentPlayer);
		Assert.False(SceneControl.gameFullyLoaded);
		Assert.Empty(MonoSingleton<SequentialPopupManager>.instance.itemQueue);
		Assert.False(ok.shown);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void APlayerWhoseSaveIsOnlyOnTheServerGetsItFromThere()
	{
		// The test waits for "sd" so the save exists on the server before the device files are
		// deleted.
		Assert.True(Host.RunUntil(() => GameStart.Server.Commands.Contains("sd"), 60f));
		SceneControl.LoadScene(TTScene.MainMenu);
		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.MainMenu), 30f));
		MonoSingletonNoCreate<SaveLoadManager>.instance.DeleteUserFiles("ann");

		// The test SDK user shares the save's social id, so loading the account must lead to the
		// confirm popup. Yes then loads the save with "ld", restoring 5 stars.
		FacebookHost.SetUser("1001", "Ann", "Smith");
		SocialControl.LoadAlreadyExisting("fb", null, null);
		Popup confirm = HUDManager.instance.GetPopupPrefabWithName("MM_Confirm_Account");
		Assert.True(Host.RunUntil(() => confirm.shown, 10f));
		PlayToMain(confirm.transform.Find("Yes"));

		Assert.Contains("ld", GameStart.Server.Commands);
		Assert.Equal("ann", UserControl.bvIdOfCurrentPlayer);
		Assert.Equal(5, PlayerData.instance.stars);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TheScreenshotShareBonusGivesItsStarsWhenItsDialogCloses()
	{
		Dictionary<string, object> bonus = new Dictionary<string, object> { { "cMBl", "1" } };
		// The message type goes in as an int under "cMt", with its payload under "cMm".
		MonoSingletonNoCreate<ServerMessagesControl>.instance.queueClientMessages(new List<object> { new Dictionary<string, object> { { "cMt", (int)ClientMessageTypeEnum.MESSAGE_TYPE_SHARE_SCREEN_SHOT_BONUS }, { "cMm", bonus } } });
		MonoSingletonNoCreate<ServerMessagesControl>.instance.RequestParseMessages(null, false);
		Host.RunFrame();

		Popup ok = HUDManager.instance.GetPopupPrefabWithName("OK_Dialog");
		Assert.True(ok.shown);
		// The stars stay at 5 while the dialog is open. Closing it adds the giveStars of gift def
		// "721".
		Assert.Equal(5, PlayerData.instance.stars);
		GameStart.Tap(ok.transform.Find("OK"));
		Host.RunFrame();
		Assert.Equal(5 + MonoSingleton<QuestData>.instance.GetGiftDefWithID("721").giveStars, PlayerData.instance.stars);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ANewClientVersionShowsTheSplashWithAnUpdateButtonThatOpensTheStoreAndStays()
	{
		Dictionary<string, object> update = new Dictionary<string, object> { { "fR", "ncA" }, { "aU", "https://store.example/app" } };
		MonoSingletonNoCreate<ServerMessagesControl>.instance.queueClientMessages(new List<object> { new Dictionary<string, object> { { "cMt", (int)ClientMessageTypeEnum.MESSAGE_TYPE_NEW_CLIENT }, { "cMm", update } } });
		MonoSingletonNoCreate<ServerMessagesControl>.instance.RequestParseMessages(null, false);
		Host.RunFrame();

		Popup_OK_Dialog popup = (Popup_OK_Dialog)HUDManager.instance.GetPopupPrefabWithName("Splash_Dialog");
		Assert.True(SplashScreen.instance.IsShown());
		Assert.True(popup.shown);
		Assert.Equal("OK", popup.labelButton.text);
		GameStart.Tap(popup.transform.Find("OK"));
		// Only the URL from the payload may be opened.
		Assert.Equal(new[] { "https://store.example/app" }, Host.openedUrls);
		// The popup must still be shown after OK, because the update dialog stays up.
		Assert.True(popup.shown);
		Assert.Empty(Host.exceptions);
	}
}
