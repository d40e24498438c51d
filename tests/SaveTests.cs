/*
 * Checks how the game saves and sends its data. flushLatestSaveStates writes a batch file under
 * the player's folder, and that file is sent to the server as an "sd" request on the batch
 * interval. After a restart it loads back through "ld". Queued popups survive a restart, and a
 * metrics batch stays on disk until a reply succeeds. The helpers build batch file paths, decode a
 * sent save and filter the server's recorded requests by command.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using BVModels;
using StandIn;
using UnityEngine;
using Xunit;

public class SaveTests
{
	private readonly string data;

	public SaveTests()
	{
		GameStart.Restart();
		// Kept so that Restart(data) can start again on the same files.
		data = Host.persistentDataPath;
	}


	private string Batch(string inFile)
	{
		return Path.Combine(data, "ann", inFile);
	}

	private static GlobalState Sent(GatewayRequest inSd)
	{
		// The "sd" body is URL-escaped. It is unescaped, passed through DeProcess with "Ann", then
		// read back as a GlobalState.
		return SerializerUtil.deserializeGlobalState(skCollisionDetectors.LocalState.DeProcess(WWW.UnEscapeURL(inSd.Body), "Ann"));
	}

	private static GatewayRequest[] Requests(string inCommand)
	{
		return GameStart.Server.Requests.Where(r => r.Command == inCommand).ToArray();
	}

	private static void PlayToMain()
	{
		Assert.True(GameStart.BootToMainMenu());
		GameStart.Tap(GameObject.Find("MainMenu/MainMenuButtons/Play").transform);
		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.Main), 30f));
		Host.RunFrame();
	}

	[Fact]
	public void QueuedPopupsWaitAgainAfterARestartAndNewOnesAreNumberedAfterThem()
	{
		PlayToMain();
		foreach (string giftID in new[] { "723", "722" })
			MonoSingleton<SequentialPopupManager>.instance.QueuePopupItem(new SequentialPopupItem { seqType = SequentialPopupType.Gift, giftDef = MonoSingleton<QuestData>.instance.GetGiftDefWithID(giftID) });
		Host.RunFrame();
		// Flushing puts the popup queue on disk before the restart reads it back.
		MonoSingleton<DataStateControl>.instance.flushLatestSaveStates();

		GameStart.Restart(data);
		PlayToMain();

		Popup_Gift gift = (Popup_Gift)HUDManager.instance.GetPopupPrefabWithName("Gift");
		// The popup on screen stays first in the queue until it is dismissed.
		SequentialPopupItem[] queued = MonoSingleton<SequentialPopupManager>.instance.itemQueue.ToArray();
		Assert.Equal(new[] { "723", "722" }, queued.Select(item => item.giftDef.defID));
		Assert.True(gift.shown);
		Assert.Equal("723", gift.giftDef.defID);
		// A new item's guid must be above every restored one, so new popups never reuse a saved
		// guid.
		Assert.True(new SequentialPopupItem().guid > queued.Max(item => item.guid));

		GameStart.Tap(gift.transform.Find("OK"));
		Host.RunFrame();
		Assert.Equal("722", gift.giftDef.defID);
		// Dismissing 723 removes its saved entry, leaving only 722's guid.
		Assert.Equal(new[] { queued[1].guid }, GlobalDataControl.instance.dataManager.seqPopUpDataManager.voItems.serializableItems.Keys);
	}

	[Fact]
	public void PlayedStateIsSentOnTheBatchIntervalAndLoadsBackOnANewDevice()
	{
		SocialPlayer.PlayAsAnn(5);
		PlayerData.instance.AddStars(7);
		PlayerData.instance.AddGems(3);
		PlayerData.instance.AddExperience(20, false);

		MonoSingleton<DataStateControl>.instance.flushLatestSaveStates();
		// The flush writes globalStateA.txt at once, but nothing is sent until the 5 seconds have
		// run.
		Assert.True(File.Exists(Batch("globalStateA.txt")));
		Assert.Empty(Requests("sd"));
		Host.RunSeconds(5f);
		Assert.True(Host.RunUntil(() => Requests("sd").Length > 0, 10f));
		GatewayRequest sd = Requests("sd")[0];

		// Restart empties the server stand-in: the save it was sent is posted to it again.
		GameStart.Restart();
		// Posting the recorded form and files again puts the save back on the emptied server, so
		// the load below finds it.
		GameStart.Server.Gateway.Handle(sd.Form, sd.Files);
		Assert.True(GameStart.BootToMainMenu());
		UserControl.SetCurrentUserDataFromSaveFile(SocialPlayer.Save());
		((MainMenuSceneControl)SceneControl.GetSceneControl(TTScene.MainMenu)).LoadMainSceneFromAlreadyExistingAccount();
		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.Main), 30f));

		Assert.Contains("ld", GameStart.Server.Commands);
		// The 7 stars, 3 gems and 20 experience come back from the loaded save, after an "ld"
		// request.
		Assert.Equal(new[] { 7, 3, 20 }, new[] { PlayerData.instance.stars, PlayerData.instance.gems, PlayerData.instance.experience });
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ASaveWrittenWhileTheFileIsSentGoesToTheOtherFileAndASentFileIsNotSentAgain()
	{
		SocialPlayer.PlayAsAnn(10);
		DataStateControl state = MonoSingleton<DataStateControl>.instance;
		state.toggleDiskIntervalRate(600);
		PlayerData.instance.stars = 1;
		state.flushLatestSaveStates();
		// Each "sd" counts itself in consecOnlineSaves as it goes out, before its reply is in.
		Assert.True(Host.RunUntil(() => state.consecOnlineSaves == 1, 10f));
		PlayerData.instance.stars = 2;
		// This flush comes while the first "sd" is still under way, so it writes globalStateB.txt
		// instead of A.
		state.flushLatestSaveStates();

		Assert.True(File.Exists(Batch("globalStateB.txt")));
		Assert.True(Host.RunUntil(() => Requests("sd").Length > 1, 10f));
		// The two are under way at once, so they may come in either order.
		Assert.Equal(new[] { 1, 2 }, Requests("sd").Select(r => Sent(r).playerData.stars).OrderBy(s => s));
		// No third request comes within a second, so neither file is sent twice.
		Assert.False(Host.RunUntil(() => Requests("sd").Length > 2, 1f));
		Assert.True(File.Exists(Batch("globalStateA.txt")));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AFailedReplyLeavesTheBatchToBeSentAgainAndASuccessDeletesIt()
	{
		SocialPlayer.PlayAsAnn(5);
		NetworkControl net = MonoSingletonNoCreate<NetworkControl>.instance;
		string gateway = net.gatewayURL;
		int failures = 0;
		HttpListener failing = new HttpListener();
		net.gatewayURL = "http://127.0.0.1:" + SocialPlayer.FreePort() + "/";
		failing.Prefixes.Add(net.gatewayURL);
		failing.Start();
		Task.Run(async () =>
		{
			while (failing.IsListening)
			{
				HttpListenerContext context = await failing.GetContextAsync();
				string form = new StreamReader(context.Request.InputStream).ReadToEnd();
				// Echoes the qId taken from the posted form and answers every request with s
				// false.
				byte[] reply = Encoding.UTF8.GetBytes("qId=" + Regex.Match(form, "qId=(\\d+)").Groups[1].Value + "&j={\"s\":false}");
				context.Response.OutputStream.Write(reply, 0, reply.Length);
				context.Response.Close();
				failures++;
			}
		});

		net.addActionLog("tapped");
		// Two failed replies mean the batch was sent again after the first failure.
		Assert.True(Host.RunUntil(() => failures >= 2, 10f));
		// The failed replies come in, then one frame reads them.
		Thread.Sleep(300);
		Host.RunFrame();
		Assert.True(File.Exists(Batch("metricsA.txt")));

		net.gatewayURL = gateway;
		// With the recorded gateway back, a successful reply deletes metricsA.txt.
		Assert.True(Host.RunUntil(() => !File.Exists(Batch("metricsA.txt")), 10f));
		failing.Stop();
		// The failed sends went to the listener, not the server, so the server's first "sMet"
		// holds the batch with the one logged action.
		Assert.Equal("[\"tapped\"]", Requests("sMet")[0].Json["m"].ToJsonString());
		Assert.Empty(Host.exceptions);
	}
}
