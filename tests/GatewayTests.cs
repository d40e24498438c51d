/*
 * Tests for NetworkControl's gateway traffic, checked against the in-process test server.
 * SocialPlayer supplies a player with a linked social account and two ways in. BootAsAnn stops at
 * the main menu once the server has seen "ap", then sets that player as the current user.
 * PlayAsAnn writes the save to the device, sets the batch intervals and plays into Main. Each test
 * restarts the game in its constructor and then reads GameStart.Server's Requests and Commands to
 * see what was posted, using Host.RunUntil to wait for callbacks in simulated time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using BVModels;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Ann, a player with a Facebook account, so the save and login commands are not blocked.
/// </summary>
public static class SocialPlayer
{
	public static GlobalStateSaveData Save()
	{
		// The social id is set both on the state and in the "fb" account entry. The gift request
		// check below reads pN, sNet and sId back from these values.
		return new GlobalStateSaveData(new GlobalState { bvId = "ann", saveAlias = "Ann", socialId = "fb-ann", socialAccounts = { ["fb"] = new SocialAccount("fb", "fb-ann", "Ann") } });
	}

	public static NetworkControl BootAsAnn()
	{
		Assert.True(GameStart.BootToMainMenu());
		// The boot's "ap" request must have reached the server before the current user is
		// replaced.
		Assert.True(Host.RunUntil(() => GameStart.Server.Commands.Contains("ap"), 5f));
		UserControl.SetCurrentUserDataFromSaveFile(Save());
		return MonoSingletonNoCreate<NetworkControl>.instance;
	}

	/// <summary>
	/// Ann's save on the device, the batches on inIntervalSec, and Play into the Main scene.
	/// </summary>
	public static void PlayAsAnn(int inIntervalSec = 60)
	{
		// The save is written before the boot so that Play finds it on the device.
		new GameObject("Save").AddComponent<SaveLoadManager>().SaveGlobalState(Save().globalState);
		Assert.True(GameStart.BootToMainMenu());
		BatchManagerControl batches = MonoSingletonNoCreate<BatchManagerControl>.instance;
		// The chained assignment gives all three batch intervals the same value, 60 seconds by
		// default.
		batches.globalStateIntervalSec = batches.settingsIntervalSec = batches.metricsIntervalSec = inIntervalSec;
		GameStart.Tap(GameObject.Find("MainMenu/MainMenuButtons/Play").transform);
		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.Main), 30f));
	}

	// A port nobody listens on.
	public static int FreePort()
	{
		// Binding to port 0 lets the system choose an unused loopback port. Stopping the listener
		// then leaves nothing listening on that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}
}

public class GatewayTests
{
	public GatewayTests()
	{
		GameStart.Restart();
	}

	[Fact]
	public void SendDataPostsTheCommandAndEachReplyReachesItsOwnCallBack()
	{
		NetworkControl net = SocialPlayer.BootAsAnn();
		Dictionary<string, object> gift = null, assets = null, save = null;
		// Three requests are outstanding at once, and each callback writes only its own variable,
		// so a reply delivered to the wrong callback would leave one variable null.
		net.sendGift("fb", "fb-bob", 1, 5, (d, b) => gift = (Dictionary<string, object>)d);
		net.reloadAssetBundles((d, b) => assets = (Dictionary<string, object>)d);
		net.sendData("sd", new Hashtable { ["d"] = "state=1&x" }, (d, b) => save = (Dictionary<string, object>)d);

		Assert.True(Host.RunUntil(() => gift != null && assets != null && save != null, 10f));
		Assert.True(gift.ContainsKey("gId"));
		Assert.Equal("1", ((Dictionary<string, object>)assets["aV"])["abCC"]);
		// The save reply must carry the single key "s".
		Assert.Equal(new[] { "s" }, save.Keys);
		GatewayRequest sg = GameStart.Server.Requests.Single(r => r.Command == "sg");
		// The gift request's JSON fields pN, sNet, sId, appV and gToSid must hold the alias, the
		// network, the player's social id, "1.0" and the recipient's id, in that order.
		Assert.Equal(new[] { "Ann", "fb", "fb-ann", "1.0", "fb-bob" }, new[] { "pN", "sNet", "sId", "appV", "gToSid" }.Select(k => sg.Json[k].ToString()));
		GatewayRequest sd = GameStart.Server.Requests.Single(r => r.Command == "sd");
		// The data goes URL-escaped in the request body, while the JSON "d" field is left empty.
		Assert.Equal(WWW.EscapeURL("state=1&x"), sd.Body);
		Assert.Equal("", sd.Json["d"].ToString());
		Assert.Empty(Host.exceptions);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void WithNoServerCallPossibleTheFailCallBackGetsNullAtOnceAndNothingIsPosted(bool forcedOffline)
	{
		NetworkControl net = SocialPlayer.BootAsAnn();
		if (forcedOffline)
			InternetConnectionControl.forceOfflineMode();
		else
			Host.internetReachability = NetworkReachability.NotReachable;
		int posted = GameStart.Server.Requests.Count;
		// The reply starts as a non-null sentinel, so Assert.Null proves the fail callback ran
		// with null before any frame was run.
		object reply = "none";
		bool answered = false;

		net.sendData("ap", new Hashtable(), (d, b) => answered = true, (d, b) => reply = d);

		Assert.Null(reply);
		// A false result after one second means neither the success callback ran nor any request
		// was posted.
		Assert.False(Host.RunUntil(() => answered || GameStart.Server.Requests.Count > posted, 1f));
	}

	[Fact]
	public void ALocalOnlyPlayerSendsNoSaveLoadOrLoginCommandsButSendsOthers()
	{
		NetworkControl net = SocialPlayer.BootAsAnn();
		// This state has no social id and no accounts.
		UserControl.SetCurrentUserDataFromSaveFile(new GlobalStateSaveData(new GlobalState { bvId = "lo", saveAlias = "Lo" }));
		int posted = GameStart.Server.Requests.Count, called = 0;

		foreach (string command in new[] { "ld", "sd", "bi", "id", "li", "reAs" })
			net.sendData(command, new Hashtable(), (d, b) => called++, (d, b) => called++);

		// Of the six commands only "reAs" is posted. The other five are dropped without calling
		// either callback, so the count stops at 1 and the requests grow by exactly one.
		Assert.True(Host.RunUntil(() => called == 1, 10f));
		Assert.False(Host.RunUntil(() => called > 1 || GameStart.Server.Requests.Count > posted + 1, 1f));
		Assert.Equal("reAs", GameStart.Server.Commands.Last());
		// The posted "reAs" request must carry iLp as true for this player.
		Assert.True(GameStart.Server.Requests.Last().Json["iLp"].GetValue<bool>());
	}

	[Fact]
	public void ATransportFailureForcesOfflineAndCallsTheFailCallBack()
	{
		NetworkControl net = SocialPlayer.BootAsAnn();
		// Pointing the gateway at a port with no listener makes the post fail at the transport
		// level.
		net.gatewayURL = "http://127.0.0.1:" + SocialPlayer.FreePort() + "/gateway";
		object reply = "none";

		net.sendData("reAs", new Hashtable(), null, (d, b) => reply = d);

		// The fail callback must receive null, and afterwards no further server call may be
		// attempted.
		Assert.True(Host.RunUntil(() => reply == null, 10f));
		Assert.False(InternetConnectionControl.canAttemptServerCall());
	}

	[Fact]
	public void TheStartLogsInSoTheDaysBonusAndAFriendsGiftOnceVerifiedShow()
	{
		string gift = "{\"sNet\":\"fb\",\"sId\":\"fb-bob\",\"gToNet\":\"fb\",\"gToSid\":\"fb-ann\",\"gT\":0,\"gV\":5}";
		// The gift is handed straight to the server's handler before the game starts, so it is
		// waiting when the player logs in.
		GameStart.Server.Gateway.Handle(new Dictionary<string, string> { ["c"] = "sg", ["j"] = gift }, new Dictionary<string, byte[]>());
		SocialPlayer.PlayAsAnn();
		int stars = PlayerData.instance.stars;

		// The day's first login brought the daily bonus, shown first.
		Assert.True(GameStart.CollectDailyBonus());
		Popup_Gift_From_Friend popup = (Popup_Gift_From_Friend)HUDManager.instance.GetPopupPrefabWithName("Gift_From_Friend");
		Assert.True(Host.RunUntil(() => popup.shown, 5f));
		Assert.Equal(new object[] { "A friend sent you 5 stars!", true, false }, new object[] { popup.labelDialogText.text, popup.iconStar.activeSelf, popup.iconGem.activeSelf });
		Assert.Equal(stars + 10, PlayerData.instance.stars);
		// Both "li" and "vg" must be sent exactly once, with "li" first.
		Assert.Equal(new[] { "li", "vg" }, GameStart.Server.Commands.Where(c => c == "li" || c == "vg"));
		// The login request must have isSl set to true.
		Assert.True(GameStart.Server.Requests.Single(r => r.Command == "li").Json["isSl"].GetValue<bool>());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void StarGiftsAwardedAtTheStartShowTheirPopupWhoseButtonOpensTheFriendList()
	{
		// The pushed message is keyed to the player's social account, and its cMnS of 3 matches
		// the rise of 3 in starGifts checked below.
		GameStart.Server.Gateway.Push(Gateway.SocialKey("fb", "fb-ann"), 2, new JsonObject { ["cMnS"] = 3 });
		SocialPlayer.PlayAsAnn();
		int starGifts = PlayerData.instance.starGifts;

		Popup toShare = HUDManager.instance.GetPopupPrefabWithName("Star_Gift_To_Share");
		Assert.True(Host.RunUntil(() => toShare.shown, 5f));
		Assert.Equal(starGifts + 3, PlayerData.instance.starGifts);
		// The popup's FriendList button must open the buddy list.
		GameStart.Tap(toShare.transform.Find("FriendList"));
		Assert.True(HUDManager.instance.GetPopupPrefabWithName("Buddy_List").shown);
		Assert.Empty(Host.exceptions);
	}
}
