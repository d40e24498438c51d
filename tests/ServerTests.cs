/*
 * Calls NetworkControl's requests one at a time against the server GameStart runs. Each test
 * checks the replies, the recorded commands and the fields of the requests. Reply sends through a
 * given call and runs frames until its callback has data, so a reply is read as a dictionary of
 * the server's fields such as "bvId", "s", "a" and "ts". Tests boot as a new anonymous player or
 * as ann. Some swap the current user or point gatewayURL at a local socket to see what is sent and
 * when callbacks run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BVModels;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// The public network calls, each answered by the server stand-in from the accounts it holds.
/// </summary>
public class ServerTests
{
	public ServerTests()
	{
		GameStart.Restart();
	}

	// Sends through inSend and runs frames until its callback has the reply.
	public static Dictionary<string, object> Reply(Action<delegateNetworkData> inSend)
	{
		Dictionary<string, object> reply = null;
		// Only the first callback argument is kept, cast to a dictionary. A call that never
		// answers fails the test after 10 seconds of run time.
		inSend((d, b) => reply = (Dictionary<string, object>)d);
		Assert.True(Host.RunUntil(() => reply != null, 10f));
		return reply;
	}

	[Fact]
	public void ANewAnonymousPlayerGetsAnAccountOfItsOwnThatItsLaterCallsReach()
	{
		Assert.True(GameStart.BootToMainMenu());
		GameStart.Tap(GameObject.Find("MainMenu/MainMenuButtons/Play").transform);
		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.Main), 30f));
		NetworkControl net = MonoSingletonNoCreate<NetworkControl>.instance;
		string mine = UserControl.bvIdOfCurrentPlayer;

		// anonymousLogin, createAccount and anonymousPing all answer the same bvId, so the account
		// belongs to this player.
		Assert.Equal(mine, Reply(cb => net.anonymousLogin(cb))["bvId"]);
		Assert.Equal(mine, Reply(cb => net.createAccount(cb))["bvId"]);
		Assert.Equal(mine, Reply(cb => net.anonymousPing(cb))["bvId"]);
		// A local-only player's login is never sent.
		net.login((d, b) => Assert.Fail("answered"), (d, b) => Assert.Fail("failed"));
		// Switching to "other", with an empty alias, makes the next anonymousLogin answer for that
		// player.
		UserControl.SetCurrentUserDataFromSaveFile(new GlobalStateSaveData(new GlobalState { bvId = "other", saveAlias = string.Empty }));
		Assert.Equal("other", Reply(cb => net.anonymousLogin(cb))["bvId"]);

		Assert.DoesNotContain("li", GameStart.Server.Commands);
		GatewayRequest ali = GameStart.Server.Requests.First(r => r.Command == "ali");
		// The first "ali" request sends these seven fields, with pN, sNet and sId empty for a
		// player without a social account. The server files it under this player's key.
		Assert.Equal(new[] { "1.0", "stg", "googleplay", "", "", "", "true" }, new[] { "appV", "dst", "idDidFA", "pN", "sNet", "sId", "iLp" }.Select(k => ali.Json[k].ToString()));
		Assert.Equal(Gateway.PlayerKey(mine), ali.AccountKey);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ALoginKeepsTheSocialAliasItSentAndAVisitGetsTheBuddysSave()
	{
		NetworkControl net = SocialPlayer.BootAsAnn();
		// A fixed clock makes both logins answer the same ts.
		GameStart.Server.Gateway.Clock = () => new DateTime(2024, 5, 1, 12, 0, 0);

		Dictionary<string, object> login = Reply(cb => net.login(cb));
		Reply(cb => net.login(cb));
		Reply(cb => net.sendData("sd", new Hashtable { ["d"] = "ann's garden", ["k"] = "ann" }, cb));
		Assert.Equal("ann", login["bvId"]);
		Assert.Equal("Ann", UserControl.GetSocialAccountAliasByType("fb"));

		UserControl.SetCurrentUserDataFromSaveFile(new GlobalStateSaveData(new GlobalState { bvId = "bob", saveAlias = "Bob", socialId = "fb-bob", socialAccounts = { ["fb"] = new SocialAccount("fb", "fb-bob", "Bob") } }));
		UserControl.socialAccountOfPlayerBeingVisited = new SocialAccount("fb", "fb-ann", "Ann");
		string save = null;
		// The second callback argument of a login made while visiting carries the visited player's
		// save.
		Dictionary<string, object> visit = Reply(cb => net.login((d, b) => { save = b; cb(d, b); }));

		Assert.Equal("ann", visit["bvId"]);
		// Both answer the time of the server's clock.
		Assert.Equal(new[] { 1714564800L, 1714564800L }, new[] { (long)login["ts"], (long)visit["ts"] });
		// The save comes back URL-escaped, as the "d" sent with "sd".
		Assert.Equal(WWW.EscapeURL("ann's garden"), save);
		// A login made while visiting another player sends "vb" instead of "li".
		Assert.Equal(new[] { "li", "li", "sd", "vb" }, GameStart.Server.Commands.SkipWhile(c => c != "li"));
		Assert.Equal("Ann", GameStart.Server.Requests.Last().Json["pN"].ToString());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void APingCallsBackOnTheAnswerOrAfterItsWaitWhicheverComesFirst()
	{
		NetworkControl net = SocialPlayer.BootAsAnn();
		int calls = 0;
		float start = Time.time;
		net.pingCheck(() => calls++);
		Assert.True(Host.RunUntil(() => calls == 1, 10f));
		Assert.True(Time.time - start < 2f);
		// Three more seconds with no second call: a ping calls back once, not again when its wait
		// ends.
		Host.RunSeconds(3f);
		Assert.Equal(1, calls);

		// A server that takes the request and never answers.
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		silent.BeginAcceptTcpClient(r => { }, null);
		net.gatewayURL = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/gateway";
		net.pingCheck(() => calls++);
		// No call at 1.5 seconds but one by 2.5, so the ping's wait ends between the two.
		Host.RunSeconds(1.5f);
		Assert.Equal(1, calls);
		Host.RunSeconds(1f);
		Assert.Equal(2, calls);
		silent.Stop();
		// Only the first ping reached the server.
		Assert.Single(GameStart.Server.Commands, c => c == "pi");
	}

	[Fact]
	public void ResetDataLeavesNothingOnTheServerToLoad()
	{
		NetworkControl net = SocialPlayer.BootAsAnn();
		Reply(cb => net.sendData("sd", new Hashtable { ["d"] = "ann's garden", ["k"] = "ann" }, cb));
		Assert.True((bool)Reply(cb => net.sendData("ld", new Hashtable(), cb))["s"]);

		Reply(cb => net.resetData(cb));
		// A second reset, with nothing left on the server, still gets an answer.
		Reply(cb => net.resetData(cb));

		Assert.False((bool)Reply(cb => net.sendData("ld", new Hashtable(), cb))["s"]);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TheScreenshotAwardIsClaimedOnceAndItsStarsComeWithTheNextLogin()
	{
		SocialPlayer.PlayAsAnn();
		Assert.True(GameStart.CollectDailyBonus());
		NetworkControl net = MonoSingletonNoCreate<NetworkControl>.instance;

		// Status true, claim true, a second claim false, then status false: the award can be
		// claimed once.
		Assert.True((bool)Reply(cb => net.getScreenshotAwardStatus(cb))["a"]);
		Assert.True((bool)Reply(cb => net.getScreenshotAward(cb))["a"]);
		Assert.False((bool)Reply(cb => net.getScreenshotAward(cb))["a"]);
		Assert.False((bool)Reply(cb => net.getScreenshotAwardStatus(cb))["a"]);
		int stars = PlayerData.instance.stars;

		// Back home, the login brings the award, given when its dialog closes.
		SceneControl.GoHome();
		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.MainMenu), 30f));
		GameStart.Tap(GameObject.Find("MainMenu/MainMenuButtons/Play").transform);
		Popup_OK_Dialog ok = (Popup_OK_Dialog)HUDManager.instance.GetPopupPrefabWithName("OK_Dialog");
		Assert.True(Host.RunUntil(() => ok.shown, 30f));
		Assert.Equal("Thanks for sharing!", ok.titleLabel.text);
		GameStart.Tap(ok.transform.Find("OK"));
		Host.RunFrame();
		// The 5 stars are given only after OK is tapped.
		Assert.Equal(stars + 5, PlayerData.instance.stars);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ACommandTheServerDoesNotKnowIsAnsweredAsAFailure()
	{
		NetworkControl net = SocialPlayer.BootAsAnn();

		// The unknown "zz" is answered with s false, and the next call still succeeds.
		Assert.False((bool)Reply(cb => net.sendData("zz", new Hashtable(), cb))["s"]);
		Assert.True((bool)Reply(cb => net.sendData("pi", new Hashtable(), cb))["s"]);
	}

	[Fact]
	public void EachScreenVisitIsRecordedWithItsDurationWhenLeft()
	{
		SocialPlayer.PlayAsAnn();
		LinesBatchControl metrics = MonoSingletonNoCreate<BatchManagerControl>.instance.metricsBatchControl;
		int before = ((List<string>)metrics.getDataObject()["m"]).Count;

		AnalyticsControl.trackModal("/store", false);
		Host.RunSeconds(1f);
		AnalyticsControl.pushModal();
		AnalyticsControl.trackModal("/furniture#sellYesNo", false);
		Host.RunSeconds(2.5f);
		AnalyticsControl.trackEvent("/furniture#sellYes");
		AnalyticsControl.popModal();
		Host.RunSeconds(0.5f);
		AnalyticsControl.flushModal();
		AnalyticsControl.flushModal();

		// Each metrics line is split on '|' and its first three fields dropped. What remains is
		// the duration, the path, the part after '#' and a last field, which is 1 for the two
		// visits and 0 for the event.
		string[] visits = ((List<string>)metrics.getDataObject()["m"]).Skip(before).Select(l => string.Join("|", l.Split('|').Skip(3))).ToArray();
		// Durations are in tenths of a second, so sellYesNo, open 2.5 s, gives 25. The store stays
		// open through the pushed modal, 1 + 2.5 + 0.5 = 4.0 s, so it gives 40. Lines come in the
		// order the visits end, and the second flush adds none.
		Assert.Equal(new[] { "0|/furniture|sellYes|0", "25|/furniture|sellYesNo|1", "40|/store||1" }, visits);
	}
}
