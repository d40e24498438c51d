/*
 * Drives the game's social features end to end through their popups against one test server:
 * linking and unlinking Facebook, restoring a game through Facebook or Game Center, the cached
 * friend list and pictures, invites, shares, star gifts and visits to a friend's den. Each test
 * boots to the main menu and taps buttons by their transform path, waiting on game time with
 * Host.RunUntil. Relaunch keeps GameStart.Server, so accounts, saves and pushed messages made
 * earlier in a test outlive the restarted process. FriendWithGame plants a friend's save on that
 * server directly, and every test ends by checking that no exception was logged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using BVModels;
using Facebook.Unity;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Facebook, Game Center and friends, each job from its start in FacebookControl or SceneControl, and
/// the player's taps on the popups.
/// </summary>
public class SocialTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so each one starts from a restarted game whose
	/// signed-in Facebook user, 1001, has exactly one friend, 2002; tests needing another user call
	/// SetUser before they boot.
	/// </summary>
	public SocialTests()
	{
		GameStart.Restart();
		FacebookHost.SetUser("1001", "Ann", "Smith");
		FacebookHost.AddFriend("2002", "Bob", "Jones");
	}

	private static FacebookControl Facebook
	{
		// The singleton is read again on every use, so after Relaunch this returns whatever
		// instance the rebooted game holds.
		get { return MonoSingletonNoCreate<FacebookControl>.instance; }
	}

	private static T Popup<T>(string inName) where T : Popup
	{
		// The explicit cast throws InvalidCastException when the named popup is not a T.
		return (T)HUDManager.instance.GetPopupPrefabWithName(inName);
	}

	private static void Tap(Popup inPopup, string inButton)
	{
		// Waits up to 10 seconds of game time for the popup to appear and fails with the popup's
		// name as the message; the child is then found by name under the popup.
		Assert.True(Host.RunUntil(() => inPopup.shown, 10f), inPopup.name);
		GameStart.Tap(inPopup.transform.Find(inButton));
	}

	// The existing-user popup, from the switch-user popup the main menu opens.
	private static Popup ExistingUser()
	{
		Popup switchUser = Popup<Popup>("MM_Switch_User");
		// The switch-user popup is opened only when it is not already up, so this works both from
		// the bare main menu and after an error popup has been dismissed.
		if (!switchUser.shown)
			GameStart.Tap(GameObject.Find("MainMenu/MainMenuButtons/SwitchUser").transform);
		Tap(switchUser, "ExistingUser");
		return Popup<Popup>("MM_Existing_User");
	}

	// From the main menu's Play into the Main scene, as the player shown there.
	private static void Play()
	{
		GameStart.Tap(GameObject.Find("MainMenu/MainMenuButtons/Play").transform);
		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.Main), 30f));
	}

	// A new player, on this device only, with inStars, links the game to Ann's Facebook account.
	private static string PlayAndLink(int inStars = 0)
	{
		Assert.True(GameStart.BootToMainMenu());
		Play();
		// The stars are set before linking so the save uploaded by the link carries them; a later
		// restore reads the same number back, for example 9 in the Facebook login test.
		PlayerData.instance.stars = inStars;
		Facebook.LinkAccount();
		Tap(Popup<Popup>("MM_Confirm_Account"), "Yes");
		Tap(Popup<Popup>("OK_Dialog"), "OK");
		return UserControl.bvIdOfCurrentPlayer;
	}

	[Fact]
	public void LinkingAsksFirstThenLinksTheCurrentSaveFetchesTheFriendsAndCompletesTheQuest()
	{
		Assert.True(GameStart.BootToMainMenu());
		Play();
		PlayerData.instance.stars = 7;
		Popup_Confirm_Account confirm = Popup<Popup_Confirm_Account>("MM_Confirm_Account");

		// The confirm popup names the signed-in Facebook user before anything is sent.
		Facebook.LinkAccount();
		Assert.Equal("Ann Smith", confirm.labelUserName.text);
		// Answering No logs out of Facebook exactly once and shows the logout notice; no lSocAcc
		// command reaches the server.
		Tap(confirm, "No");
		Assert.Equal(1, FacebookHost.logOuts);
		Tap(Popup<Popup>("MM_Notice_LogOut"), "OK");
		Assert.DoesNotContain("lSocAcc", GameStart.Server.Commands);

		Facebook.LinkAccount();
		Tap(confirm, "Yes");
		Popup_OK_Dialog ok = Popup<Popup_OK_Dialog>("OK_Dialog");
		Assert.True(Host.RunUntil(() => ok.shown, 10f));
		// Single also proves the Yes answer sent exactly one lSocAcc; its body, decoded by Saved,
		// holds the 7 stars set before linking.
		GatewayRequest link = GameStart.Server.Requests.Single(r => r.Command == "lSocAcc");
		Assert.Equal(7, Saved(link.Body).playerData.stars);
		Assert.True(UserControl.VerifySocialAccount("fb", "1001"));
		// The link is recorded in the device's own save as well as on the server.
		GlobalState onDevice = MonoSingletonNoCreate<SaveLoadManager>.instance.LoadGlobalState(UserControl.bvIdOfCurrentPlayer).globalState;
		Assert.Equal("1001", onDevice.socialAccounts["fb"].socialId);
		GameStart.Tap(ok.transform.Find("OK"));

		// After OK the friend list holds just the friend from the constructor, and the quest with
		// def ID 502 is complete.
		Assert.Equal(new[] { "Bob Jones" }, MonoSingleton<BuddyControl>.instance.buddyList.Select(b => b.displayName));
		Assert.True(MonoSingleton<QuestData>.instance.GetQuestDefWithDefID("502").isCompleted);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AFriendSigningInOnTheirOwnDeviceLinksTheirGame()
	{
		// Signed in as the constructor's friend, the same steps link the game to that user's ID
		// instead of 1001.
		FacebookHost.SetUser("2002", "Bob", "Jones");
		PlayAndLink();
		Assert.True(UserControl.VerifySocialAccount("fb", "2002"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AFacebookAccountLinkedToAnotherGameIsRefusedWithItsMessage()
	{
		string first = PlayAndLink();
		// With no folder given, the relaunch is a new device with a fresh local game, which now
		// tries to link the Facebook account the first game already holds.
		Relaunch();
		Play();

		Facebook.LinkAccount();
		Tap(Popup<Popup>("MM_Confirm_Account"), "Yes");
		// A refusal comes in the Warning popup, not OK_Dialog; the current game stays unlinked and
		// the server still maps the account to the first game.
		Popup_OK_Dialog warning = Popup<Popup_OK_Dialog>("Warning");
		Assert.True(Host.RunUntil(() => warning.shown, 10f));
		Assert.Equal("The Facebook account Ann Smith is already linked to another game.", warning.labelDialogText.text);
		Assert.False(UserControl.VerifySocialAccount("fb"));
		Assert.Equal(first, GameStart.Server.FindAccount(Gateway.SocialKey("fb", "1001")).Id);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void UnlinkingTheOnlySocialAccountMovesThePlayerToANewLocalOnlyGame()
	{
		string linked = PlayAndLink();
		SaveLoadManager saves = MonoSingletonNoCreate<SaveLoadManager>.instance;

		// After the unlink the player gets a new ID and a local-only game. The old save is gone
		// from the device, the new save has no social accounts, and the server no longer knows the
		// Facebook key.
		Facebook.UnLinkAccount();
		Tap(Popup<Popup>("MM_Confirm_Account"), "Yes");
		Popup_OK_Dialog ok = Popup<Popup_OK_Dialog>("OK_Dialog");
		Assert.True(Host.RunUntil(() => ok.shown, 10f));

		Assert.Equal("Account unlinked", ok.titleLabel.text);
		Assert.NotEqual(linked, UserControl.bvIdOfCurrentPlayer);
		Assert.True(UserControl.isCurrentPlayerLocalOnly);
		Assert.Null(saves.LoadGlobalState(linked));
		Assert.Empty(saves.LoadGlobalState(UserControl.bvIdOfCurrentPlayer).globalState.socialAccounts);
		Assert.Null(GameStart.Server.FindAccount(Gateway.SocialKey("fb", "1001")));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AFacebookLoginWithoutAGameSaysSoThenAnExistingGameLoadsFromTheServerAndStaysLinked()
	{
		string linked = PlayAndLink(9);
		Relaunch();
		Popup_Error_No_Account noAccount = Popup<Popup_Error_No_Account>("MM_Error_No_Account");
		// A new device: the main menu reads the texts as soon as their chart is in.
		Assert.True(Host.RunUntil(() => LocalizationData.GetString("4170") != "4170", 5f));

		// User 3003 has no game on the server, so both logins below end in the no-account popup.
		FacebookHost.SetUser("3003", "Cid", "Moss");
		// At first Facebook has no picture of the player; the next try asks for it again.
		Tap(ExistingUser(), "Facebook");
		Assert.True(Host.RunUntil(() => noAccount.shown, 10f));
		Host.RunFrames(5);
		Tap(noAccount, "OK");
		// The second attempt has a picture to fetch, which then shows in the popup byte for byte.
		FacebookHost.pictures["3003"] = GameServer.BlankImage;
		Tap(ExistingUser(), "Facebook");
		Assert.True(Host.RunUntil(() => noAccount.shown, 10f));
		Assert.Equal(new[] { "Cid Moss", "We could not find a saved game for this account." }, new[] { noAccount.labelUserName.text, noAccount.labelErrorMessage.text });
		Assert.True(Host.RunUntil(() => noAccount.spriteUserIcon.GetComponent<Renderer>().material.mainTexture != null, 10f));
		Assert.Equal(GameServer.BlankImage, ((Texture2D)noAccount.spriteUserIcon.GetComponent<Renderer>().material.mainTexture).EncodeToPNG());
		// A login that finds no game leaves Facebook logged out.
		Assert.False(FB.IsLoggedIn);
		Tap(noAccount, "OK");

		// Back to the user whose game the first device linked, with 9 stars.
		FacebookHost.SetUser("1001", "Ann", "Smith");
		Tap(ExistingUser(), "Facebook");
		Tap(Popup<Popup>("MM_Confirm_Account"), "Yes");
		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.Main), 30f));
		// The den comes up clear of the main menu's popups.
		Assert.False(Popup<Popup>("MM_Switch_User").shown || Popup<Popup>("MM_Existing_User").shown);

		// The player's ID and stars come from the server's copy, and the game stays linked rather
		// than local-only.
		Assert.Equal(linked, UserControl.bvIdOfCurrentPlayer);
		Assert.Equal(9, PlayerData.instance.stars);
		Assert.True(UserControl.VerifySocialAccount("fb", "1001"));
		Assert.False(UserControl.isCurrentPlayerLocalOnly);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AGameCenterPlayerWithoutAGameIsToldWithNameAndPictureThenAnExistingGameLoads()
	{
		// The Game Center identity is fixed on Host before the boot, so the first login attempt
		// already finds it.
		Host.gameCenterId = "G:7";
		Host.gameCenterName = "Dot";
		Host.gameCenterPicture = GameServer.BlankImage;
		Assert.True(GameStart.BootToMainMenu());
		Popup_Error_No_Account noAccount = Popup<Popup_Error_No_Account>("MM_Error_No_Account");

		Popup existing = ExistingUser();
		Tap(existing, "GameCenter");
		Assert.True(Host.RunUntil(() => noAccount.shown, 10f));
		Assert.Equal("Dot", noAccount.labelUserName.text);
		Assert.Equal(GameServer.BlankImage, ((Texture2D)noAccount.spriteUserIcon.GetComponent<Renderer>().material.mainTexture).EncodeToPNG());
		Tap(noAccount, "OK");
		// Left on the existing-user popup, the player closes it, then opens it again.
		Tap(existing, "Close");
		Assert.False(existing.shown);

		// Only after the server holds a game for gc G:7 does the second attempt load it, with its
		// 11 stars.
		FriendWithGame("gc", "G:7", "Dot", 11, 2);
		Tap(ExistingUser(), "GameCenter");
		Tap(Popup<Popup>("MM_Confirm_Account"), "Yes");
		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.Main), 30f));

		Assert.Equal(11, PlayerData.instance.stars);
		Assert.True(UserControl.VerifySocialAccount("gc", "G:7"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TheFriendListComesFromItsCacheWithinTheDayAcrossARestartAndFromFacebookWhenForcedOrExpired()
	{
		// The data folder is kept so the relaunch further down is on this same device.
		string folder = Host.persistentDataPath;
		PlayAndLink();
		// Facebook now reports a single different friend, so a fresh fetch is told apart from the
		// list linking cached.
		FacebookHost.friends.Clear();
		FacebookHost.AddFriend("4004", "Dan", "Lee");
		BuddyControl buddies = MonoSingleton<BuddyControl>.instance;

		// The first request fetches; an hour later the list comes from the cache, unless forced.
		Facebook.RequestBuddyList();
		Assert.Equal(new[] { "Dan Lee" }, buddies.buddyList.Select(b => b.displayName));
		FacebookHost.AddFriend("2002", "Bob", "Jones");
		// The stored UTC tick count is moved back one hour and the list still comes from the
		// cache. Moved back a day at the end, it is fetched again. So an hour-old value counts as
		// fresh and a day-old one does not.
		PlayerPrefs.SetString("FacebookBuddyListExpire", System.DateTime.UtcNow.AddHours(-1).Ticks.ToString());
		Facebook.RequestBuddyList();
		Assert.Equal(new[] { "Dan Lee" }, buddies.buddyList.Select(b => b.displayName));
		// Forcing the request skips the cache and picks up the friend added since.
		Facebook.RequestBuddyList(true);
		Assert.Equal(new[] { "Dan Lee", "Bob Jones" }, buddies.buddyList.Select(b => b.displayName));
		SceneControl.LoadScene(TTScene.MainMenu);

		// Relaunched the same day, entering the den asks for the list, which comes from the cache.
		FacebookHost.friends.RemoveAt(0);
		int logIns = FacebookHost.logIns;
		Relaunch(folder);
		Play();
		Assert.Equal(new[] { "Dan Lee", "Bob Jones" }, MonoSingleton<BuddyControl>.instance.buddyList.Select(b => b.displayName));
		Assert.Equal(logIns, FacebookHost.logIns);

		PlayerPrefs.SetString("FacebookBuddyListExpire", System.DateTime.UtcNow.AddDays(-1).Ticks.ToString());
		Facebook.RequestBuddyList();
		// With the stamp a day old the list is fetched and reflects the removal.
		Assert.Equal(new[] { "Bob Jones" }, MonoSingleton<BuddyControl>.instance.buddyList.Select(b => b.displayName));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AFriendsPictureIsDownloadedOnceAndThenServedFromItsCachedFile()
	{
		FriendWithGame("fb", "2002", "Bob", 3, 4);
		FacebookHost.pictures["2002"] = GameServer.BlankImage;
		PlayAndLink();
		BuddyControl buddies = MonoSingleton<BuddyControl>.instance;
		// The row must first learn from the server that the friend has a game before its picture
		// is compared.
		Assert.True(Host.RunUntil(() => buddies.buddyList[0].hasBVille, 10f));

		HUDManager.instance.ShowPopup("Buddy_List");
		Popup list = Popup<Popup>("Buddy_List");
		Assert.True(Host.RunUntil(() => buddies.buddyList[0].profileTexture != null, 10f));
		Renderer icon = list.transform.Find("Scroller/Buttons/Row00/UserIcon").GetComponent<Renderer>();
		Assert.Same(buddies.buddyList[0].profileTexture, icon.material.mainTexture);
		// A new FacebookPlayerObj for the same ID already reports a photo, so the download left a
		// file behind.
		Assert.True(new FacebookPlayerObj("2002", "Bob").hasProfilePhoto());

		// A forced refresh rebuilds the friends without textures. The picture request then fills
		// the texture at once from the cached file, and the single recorded request shows the
		// download happened only once.
		Facebook.RequestBuddyList(true);
		Assert.Null(buddies.buddyList[0].profileTexture);
		buddies.buddyList[0].RequestProfilePic(buddies.buddyList[0].socialAccount);
		Assert.Equal(GameServer.BlankImage, buddies.buddyList[0].profileTexture.EncodeToPNG());
		Assert.Equal(new[] { "2002" }, FacebookHost.pictureRequests);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void InvitesGoToTheFriendsPickedOnlyFromTheLinkedUserAndAnUnlinkedPlayerIsOfferedTheLink()
	{
		Assert.True(GameStart.BootToMainMenu());
		Play();
		// Unlinked, sending invites first offers to link: Yes leads to the confirm-account popup,
		// then the usual OK.
		Facebook.SendInvites();
		Tap(Popup<Popup>("YesNo_Dialog"), "Yes");
		Assert.True(Popup<Popup>("MM_Confirm_Account").shown);
		Tap(Popup<Popup>("MM_Confirm_Account"), "Yes");
		Tap(Popup<Popup>("OK_Dialog"), "OK");

		Facebook.SendInvites();
		Popup_OK_Dialog ok = Popup<Popup_OK_Dialog>("OK_Dialog");
		Assert.True(ok.shown);
		Assert.Equal("Your friends have been invited to play!", ok.labelDialogText.text);
		// Once linked, exactly one app request goes out, addressed only to the friend 2002.
		Assert.Equal(new[] { "2002" }, (List<string>)FacebookHost.appRequests.Single()["to"]);
		Tap(ok, "OK");

		// A different Facebook user than the linked one gets the logout notice and stays logged
		// out, and no second app request is made.
		FB.LogOut();
		FacebookHost.SetUser("5005", "Eve", "Stone");
		Facebook.SendInvites();
		Assert.True(Popup<Popup>("MM_Notice_LogOut").shown);
		Assert.False(FB.IsLoggedIn);
		Assert.Single(FacebookHost.appRequests);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AScreenshotAndABirthAnnouncementFetchedFromTheAssetServerGoToTheShareSheet()
	{
		Assert.True(GameStart.BootToMainMenu());
		Play();
		NativeShare.shared.Clear();
		string screenshot = System.IO.Path.Combine(Host.persistentDataPath, "shot.png");
		System.IO.File.WriteAllBytes(screenshot, GameServer.BlankImage);

		// The screenshot goes to the share sheet under its own path. The birth announcement's
		// image is fetched and written to a file whose bytes equal the served image, and the two
		// arrive in that order.
		Facebook.ShareImage(screenshot, HTML_Popup_Type.FBShareScreenshot);
		BreedSpeciesDef lop = BreedData.instance.GetSpeciesDefWithID("S1");
		Facebook.PostBirthAnnouncement(lop, MonoSingleton<ItemData>.instance.GetItemDefWithDefID("1002"));
		Assert.True(Host.RunUntil(() => NativeShare.shared.Count == 2, 10f));

		Assert.Equal(screenshot, NativeShare.shared[0]);
		Assert.Equal(GameServer.BlankImage, System.IO.File.ReadAllBytes(NativeShare.shared[1]));
		Assert.Same(lop, Popup<Popup_Bunny_Birth>("Bunny_Birth").postedSpecies);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TheFriendListFromAGiftPopupShowsAFriendsRowWhoseGiftSendsOneStarGiftOnlyNamingTheSender()
	{
		FriendWithGame("fb", "2002", "Bob", 3, 4);
		PlayAndLink();
		// Two star gifts on hand; the double tap below must leave one.
		PlayerData.instance.starGifts = 2;
		Assert.True(Host.RunUntil(() => MonoSingleton<BuddyControl>.instance.buddyList[0].level == 4, 10f));

		HUDManager.instance.ShowPopup("Star_Gift_To_Share");
		Tap(Popup<Popup>("Star_Gift_To_Share"), "FriendList");
		Popup list = Popup<Popup>("Buddy_List");
		Assert.True(list.shown);
		Button_BuddyItem row = list.transform.Find("Scroller/Buttons/Row00").GetComponent<Button_BuddyItem>();
		Assert.Equal(new[] { "Bob Jones", "4" }, new[] { row.labelUserName.text, row.labelUserLevel.text });
		Assert.True(row.iconFacebook.activeSelf);
		Assert.False(row.iconGameCenter.activeSelf);

		// Two taps on the gift button still send a single sg, and the half second after lets a
		// second request show up if one were sent.
		GameStart.Tap(row.buttonGift.transform);
		GameStart.Tap(row.buttonGift.transform);
		Assert.True(Host.RunUntil(() => GameStart.Server.Commands.Contains("sg"), 10f));
		Host.RunSeconds(0.5f);
		GatewayRequest gift = GameStart.Server.Requests.Single(r => r.Command == "sg");
		// The gift's JSON carries the friend's network, social ID and a value of 1.
		Assert.Equal(new[] { "fb", "2002", "1" }, new[] { "gToNet", "gToSid", "gV" }.Select(k => gift.Json[k].ToString()));
		Assert.Equal(1, PlayerData.instance.starGifts);

		// The friend restores their game on their own device: the gift names who sent it.
		SceneControl.LoadScene(TTScene.MainMenu);
		// A new device restores the friend's game, and the daily bonus brings the gift popup
		// naming the sender.
		Relaunch();
		FacebookHost.SetUser("2002", "Bob", "Jones");
		FacebookHost.AddFriend("1001", "Ann", "Smith");
		Tap(ExistingUser(), "Facebook");
		Tap(Popup<Popup>("MM_Confirm_Account"), "Yes");
		Assert.True(GameStart.CollectDailyBonus());
		Popup_Gift_From_Friend received = Popup<Popup_Gift_From_Friend>("Gift_From_Friend");
		Assert.True(Host.RunUntil(() => received.shown, 10f));
		Assert.Equal("Ann Smith sent you 1 stars!", received.labelDialogText.text);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void VisitingAFriendFromTheRowShowsTheFriendsSavedDenAndGoingHomeShowsTheOwnOneUnchanged()
	{
		FriendWithGame("fb", "2002", "Bob", 42, 4);
		string folder = Host.persistentDataPath;
		string mine = PlayAndLink();
		// Two star gifts awarded, which the next login brings.
		GameStart.Server.Gateway.Push(Gateway.SocialKey("fb", "1001"), 2, new JsonObject { ["cMnS"] = 2 });
		SceneControl.LoadScene(TTScene.MainMenu);
		Relaunch(folder);
		Play();
		Tap(Popup<Popup>("Star_Gift_To_Share"), "FriendList");
		Popup list = Popup<Popup>("Buddy_List");
		Assert.True(Host.RunUntil(() => MonoSingleton<BuddyControl>.instance.buddyList[0].hasBVille, 10f));
		Assert.True(list.shown);
		// The friend is given a gift before the visit, so the blacklist below has an entry.
		GameStart.Tap(list.transform.Find("Scroller/Buttons/Row00/Gift"));
		int stars = PlayerData.instance.stars;

		GameStart.Tap(list.transform.Find("Scroller/Buttons/Row00/Visit"));
		// The visit sends vb and loads the friend's den, whose 42 stars replace the player's in
		// PlayerData for the time being.
		Assert.True(Host.RunUntil(() => UserControl.IsVisitingBuddy && SceneControl.gameFullyLoaded, 30f));
		Assert.Contains("vb", GameStart.Server.Commands);
		Assert.Equal(42, PlayerData.instance.stars);
		MonoSingleton<DataStateControl>.instance.flushLatestSaveStates();
		// After the flush the device holds only the player's own save, still with the stars
		// recorded before the visit.
		Assert.Equal(new[] { stars }, MonoSingletonNoCreate<SaveLoadManager>.instance.LoadAllGlobalStates().Select(g => g.globalState.playerData.stars));

		// One more star gift awarded: home, its popup lists the friend again, and the login's blacklist
		// keeps the friend given to today from a second gift.
		GameStart.Server.Gateway.Push(Gateway.SocialKey("fb", "1001"), 2, new JsonObject { ["cMnS"] = 1 });
		SceneControl.GoHome();
		Assert.True(Host.RunUntil(() => !UserControl.IsVisitingBuddy && SceneControl.gameFullyLoaded, 30f));
		Assert.Equal(mine, UserControl.bvIdOfCurrentPlayer);
		Assert.Equal(stars, PlayerData.instance.stars);
		Tap(Popup<Popup>("Star_Gift_To_Share"), "FriendList");
		Assert.True(list.shown);
		GameStart.Tap(list.transform.Find("Scroller/Buttons/Row00/Gift"));
		Host.RunSeconds(0.5f);
		// 2 gifts, minus 1 given, plus 1 pushed, leaves 2, so the second gift tap sent nothing.
		Assert.Equal(2, PlayerData.instance.starGifts);
		// Past the first matching command, the log shows one sg, the visit's vb and the li on
		// returning home, with no second sg.
		Assert.Equal(new[] { "sg", "vb", "li" }, GameStart.Server.Commands.Where(c => c == "sg" || c == "vb" || c == "li").Skip(1));
		Assert.Equal(1, MonoSingleton<QuestData>.instance.GetQuestDefWithDefID("501").progress);
		// The friend's server save still has 42 stars, so the visit wrote nothing back.
		Assert.Equal(42, Saved(GameStart.Server.FindAccount(Gateway.SocialKey("fb", "2002")).Body).playerData.stars);
		Assert.Empty(Host.exceptions);
	}

	// The same server, a fresh process on this device (inDataFolder) or on a new one.
	private static void Relaunch(string inDataFolder = null)
	{
		// Static and Host state is cleared and Facebook logged out; only the server and, when
		// given, the data folder carry over.
		GameStart.RestoreStatics();
		Host.Reset();
		FB.LogOut();
		Host.persistentDataPath = inDataFolder ?? GameStart.NewDataFolder();
		// The rebooted game is pointed at the same server's gateway and asset URLs before it
		// boots.
		GameScenes.Register(GameStart.Server.GatewayUrl, GameStart.Server.AssetUrl);
		Assert.True(GameStart.BootToMainMenu());
	}

	// A friend who plays on inNetwork and whose den the server keeps.
	private static void FriendWithGame(string inNetwork, string inSocialId, string inAlias, int inStars, int inLevel)
	{
		// The friend's save is built directly, with bvId set to the alias in lower case and stars
		// from inStars.
		GlobalState state = new GlobalState { bvId = inAlias.ToLower(), saveAlias = inAlias, playerData = new PlayerDataObj { stars = inStars } };
		// The body is serialized, passed through LocalState.Process with the alias, then
		// URL-escaped, as Saved expects to undo.
		string body = WWW.EscapeURL(skCollisionDetectors.LocalState.Process(SerializerUtil.serializeGlobalState(state), inAlias));
		string json = "{\"sNet\":\"" + inNetwork + "\",\"sId\":\"" + inSocialId + "\",\"pN\":\"" + inAlias + "\",\"pdO\":{\"pdL\":" + inLevel + "}}";
		// The request goes straight to the gateway as an sd command with no uploaded files.
		GameStart.Server.Gateway.Handle(new Dictionary<string, string> { ["c"] = "sd", ["b"] = body, ["j"] = json }, new Dictionary<string, byte[]>());
	}

	private static GlobalState Saved(string inBody)
	{
		// Reverses the body's encoding: unescape, DeProcess, then deserialize into a GlobalState.
		return SerializerUtil.deserializeGlobalState(skCollisionDetectors.LocalState.DeProcess(WWW.UnEscapeURL(inBody), null));
	}
}
