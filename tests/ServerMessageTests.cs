/*
 * Queues messages on the server for the ann account with Gateway.Push, each with a message type
 * number and a payload. A login then brings them back in its reply, and the tests run time forward
 * so delayed messages take effect. Login waits for the reply callback and then runs extra seconds,
 * which sets each check before or after a message's delay.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Messages the server pushes with its replies ("cM"), each applied by ServerMessagesControl after
/// its delay, with Ann playing in the Main scene.
/// </summary>
public class ServerMessageTests
{
	/// <summary>
	/// The key Push files messages under: social ID fb-ann on network fb.
	/// </summary>
	private static readonly string Ann = Gateway.SocialKey("fb", "fb-ann");
	private readonly NetworkControl _net;

	public ServerMessageTests()
	{
		GameStart.Restart();
		SocialPlayer.PlayAsAnn();
		_net = MonoSingletonNoCreate<NetworkControl>.instance;
	}

	// Logs in and runs frames until the reply is in, then for inSeconds more.
	private void Login(float inSeconds)
	{
		bool answered = false;
		// RunUntil fails the test if the reply callback has not run within 10 seconds.
		_net.login((d, b) => answered = true);
		Assert.True(Host.RunUntil(() => answered, 10f));
		Host.RunSeconds(inSeconds);
	}

	private static T Popup<T>(string inName) where T : Popup
	{
		return (T)HUDManager.instance.GetPopupPrefabWithName(inName);
	}

	[Fact]
	public void TheFirstLoginOfADayOpensThatDaysBonusAndCollectGivesItsReward()
	{
		Popup_Daily_Bonus popup = Popup<Popup_Daily_Bonus>("Daily_Bonus");
		int stars = PlayerData.instance.stars, gems = PlayerData.instance.gems;

		// The start's login was the day's first.
		Assert.True(GameStart.CollectDailyBonus());
		Host.RunFrames(3);
		Login(3f);
		// A second login on the same day does not reopen the popup, and stars stay 5 above the
		// start from the first collect.
		Assert.False(popup.shown);
		Assert.Equal(stars + 5, PlayerData.instance.stars);

		// Setting the server clock a day ahead makes the next login the first of a new day.
		// tomorrow is read once, so the clock stands still after that.
		DateTime tomorrow = DateTime.UtcNow.AddDays(1);
		GameStart.Server.Gateway.Clock = () => tomorrow;
		Login(3f);
		Assert.True(GameStart.CollectDailyBonus());
		Host.RunFrames(3);
		// The second day pays 2 gems and no further stars.
		Assert.Equal(new[] { stars + 5, gems + 2 }, new[] { PlayerData.instance.stars, PlayerData.instance.gems });
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void GemBonusStarsBlackListAndAddressesTakeEffectAfterTheDelay()
	{
		Gateway server = GameStart.Server.Gateway;
		int starGifts = PlayerData.instance.starGifts;
		server.Push(Ann, 1, new JsonObject());
		// Type 2 with cMnS 3 adds 3 star gifts. Type 7 lists fb-bob, so gifting to that player is
		// refused while fb-cy stays allowed.
		server.Push(Ann, 2, new JsonObject { ["cMnS"] = 3 });
		server.Push(Ann, 7, new JsonArray(new JsonObject { ["dSiNet"] = "fb", ["dSiD"] = "fb-bob" }));
		// Types 10 and 12 set the feedback and support addresses. Type 11 carries URL-escaped HTML
		// that ends up unescaped in the share webview file.
		server.Push(Ann, 10, "http://127.0.0.1/feedback");
		server.Push(Ann, 12, "http://127.0.0.1/support");
		server.Push(Ann, 11, new JsonObject { ["cMFSiHtml"] = WWW.EscapeURL("<html>share</html>") });
		// An empty address changes nothing.
		server.Push(Ann, 12, "");

		Login(1f);
		// One second after the reply nothing has taken effect yet; two seconds later everything
		// has.
		Assert.False(MonoSingleton<GemSpawner>.instance.gemSpawnBonus);
		Host.RunSeconds(2f);

		Assert.True(MonoSingleton<GemSpawner>.instance.gemSpawnBonus);
		Assert.Equal(starGifts + 3, PlayerData.instance.starGifts);
		Assert.False(MonoSingletonNoCreate<GiftingControl>.instance.canGiftToPlayer("fb", "fb-bob"));
		Assert.True(MonoSingletonNoCreate<GiftingControl>.instance.canGiftToPlayer("fb", "fb-cy"));
		// The support address is the first type-12 push, since the later empty one left it
		// unchanged.
		Assert.Equal(new[] { "http://127.0.0.1/feedback", "http://127.0.0.1/support" }, new[] { ConfControl.FeedbackURL, ConfControl.SupportURL });
		Assert.Equal("<html>share</html>", File.ReadAllText(ScreenshotManager.GetFBShareScreenshotWebviewPath()));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SystemPropertiesSetTheSwitchesIntervalsAndBuddyExpiries()
	{
		// One type-6 payload turns off the debug popups, analytics and metrics, sets a 45 s disk
		// interval and sets the buddy values 600, 7200 and 1.
		GameStart.Server.Gateway.Push(Ann, 6, new JsonObject { ["sePA"] = false, ["cePA"] = false, ["chPA"] = false, ["afA"] = false, ["mfA"] = false, ["svToDsk"] = 45, ["svToNet"] = 90, ["svToStat"] = 300, ["biRt"] = 600, ["blRt"] = 7200, ["disPImg"] = 1 });

		Login(3f);

		DebugManager debug = MonoSingletonNoCreate<DebugManager>.instance;
		Assert.False(debug.showServerErrorPopups || debug.showClientErrorPopups || debug.showCheaterPopups);
		Assert.False(AnalyticsControl.recordAnalytics || LoggingControl.recordMetrics);
		Assert.Equal(45, MonoSingleton<DataStateControl>.instance.diskIntervalSec);
		Assert.Equal(new[] { 600, 7200, 1 }, new[] { BuddyControl.BI_EXPIRE_TIME, BuddyControl.FULL_LIST_EXPIRE_TIME, BuddyControl.SOCIAL_PROFILE_IMAGES_DISABLED });
		// With metrics off an error is no longer recorded in the metrics batch.
		string batch = Path.Combine(MonoSingletonNoCreate<SaveLoadManager>.instance.GetUserPath("ann"), "metricsA.txt");
		File.Delete(batch);
		debug.handleClientSilentlyException(new InvalidOperationException("lost"), this);
		AnalyticsControl.trackEvent("/buddyList/gift");
		Assert.False(File.Exists(batch));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AnAssetVersionMismatchWarnsAndOkReloadsTheMainMenu()
	{
		Popup_OK_Dialog warning = Popup<Popup_OK_Dialog>("Warning");
		// An abCC of "1" raises no warning, while "2" does.
		GameStart.Server.Gateway.Push(Ann, 8, new JsonObject { ["abCC"] = "1" });
		Login(3f);
		Assert.False(warning.shown);

		GameStart.Server.Gateway.Push(Ann, 8, new JsonObject { ["abCC"] = "2" });
		Login(3f);
		Assert.True(warning.shown);
		GameStart.Tap(warning.transform.Find("OK"));

		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.MainMenu), 30f));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TheNewspaperOpensOnceAMonth()
	{
		Popup_HTML html = Popup<Popup_HTML>("HTML");
		GameStart.Server.Gateway.Push(Ann, 9, new JsonObject());
		Login(3f);
		Assert.True(html.shown);
		Assert.Contains("/news/", UnityEngine.Object.FindObjectOfType<WebViewObject>().url);
		// Hidden at once, so the second check shows whether the popup opens again.
		html.InstantHide();

		GameStart.Server.Gateway.Push(Ann, 9, new JsonObject());
		Login(3f);
		// A second type-9 message in the same month opens nothing.
		Assert.False(html.shown);
		Assert.Empty(Host.exceptions);
	}
}
