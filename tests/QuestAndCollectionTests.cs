/*
 * Drives the quest log, the bug and bunny collection lists and the gift popup inside the running
 * game. It checks what their rows and icons show and what a collect tap pays. The constructor
 * saves one state for the ann account, boots to the main menu and taps Play, so every test starts
 * in the Main scene with that state loaded. Tests open popups through HUDManager or the sequential
 * popup queue and run a frame so the rows are built. They then read the labels, active flags and
 * icon materials back.
 */
using System.Linq;
using BVModels;
using UnityEngine;
using Xunit;

public class QuestAndCollectionTests
{
	public QuestAndCollectionTests()
	{
		GameStart.Restart();
		// Ten gems to start: the log test expects 10 after a collect that pays nothing and 17
		// after one that pays 7. The saved bug state owns 3 of patternID 1.
		PlayerDataObj player = new PlayerDataObj { gems = 10, bugCollectionList = new BugCollectionList() };
		player.bugCollectionList.serializableItems[1] = new BugCollectableState { guid = 1, patternID = 1, ownedNumber = 3 };
		GameState game = new GameState { questList = new QuestStateList(), countStateList = new CountStateList() };
		// Quests 501 and 602 are completed but not collected, 603 is under way, and 502 is
		// completed and collected. The log shows three rows for these four, so the collected quest
		// gets no row.
		game.questList.serializableItems[1] = new QuestState { guid = 1, defID = "501", progress = 3, isCompleted = true };
		game.questList.serializableItems[2] = new QuestState { guid = 2, defID = "602", progress = 1, isCompleted = true };
		game.questList.serializableItems[3] = new QuestState { guid = 3, defID = "603", progress = 1 };
		game.questList.serializableItems[4] = new QuestState { guid = 4, defID = "502", progress = 1, isCompleted = true, isCollected = true };
		// A BunnyOwned count of 2, which the bunny collection shows as the first bunny's owned
		// number.
		game.countStateList.serializableItems[1] = new CountState { guid = 1, defID = "S1", typeID = (int)CountType.BunnyOwned, count = 2 };
		// Saving under bvId "ann" before the boot is what lets the Play tap load this state.
		new GameObject("Save").AddComponent<SaveLoadManager>().SaveGlobalState(new GlobalState { bvId = "ann", saveAlias = "Ann", playerData = player, gameData = game });
		Assert.True(GameStart.BootToMainMenu());
		GameStart.Tap(GameObject.Find("MainMenu/MainMenuButtons/Play").transform);
		// Waits up to 30 seconds of run time for the Main scene to finish its init, which every
		// test needs.
		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.Main), 30f));
	}

	private static Material IconOf(TextureLoader inLoader)
	{
		// TextureLoader draws its icon through a Renderer, so the tests read textures and tint
		// from that renderer's material.
		return inLoader.GetComponent<Renderer>().material;
	}

	[Fact]
	public void QuestLogShowsARowPerQuestAndCollectGivesACompletedQuestsRewardThenDropsItsRow()
	{
		Popup_Quest_Items log = (Popup_Quest_Items)HUDManager.instance.GetPopupPrefabWithName("Quest_Log");
		log.rowTemplate.labelDescription.fontSize = 100; // 30 characters to a 1500-wide line
		// Set on the quest def before the log opens, so both the row and the collect use 7 gems.
		MonoSingleton<QuestData>.instance.GetQuestDefWithDefID("501").giveGems = 7; // stars and gems: the stars are shown
		HUDManager.instance.ShowPopup("Quest_Log");
		Host.RunFrame();

		Button_QuestItem[] rows = log.scroller.buttonsGroup.GetComponentsInChildren<Button_QuestItem>();
		// Three rows for four quest states: the collected quest has no row.
		Assert.Equal(new[] { "Good Neighbour", "Cosy Den", "Welcome Home" }, rows.Select(r => r.labelName.text));
		Button_QuestItem friends = rows[0], den = rows[1];
		// The first row has both stars and gems to give, yet it shows only the star icon and the
		// star count 5.
		Assert.Equal(new object[] { "5", true, false }, new object[] { friends.labelGemNum.text, friends.iconStars.activeSelf, friends.iconGems.activeSelf });
		Assert.Equal(new object[] { "25", false, true, "120" }, new object[] { den.labelGemNum.text, den.iconStars.activeSelf, den.iconGems.activeSelf, den.labelXPNum.text });
		// At 30 characters a line, the break falls after "Place an armchair and plant" (27
		// characters), since adding " two" would make 31.
		Assert.Equal("Place an armchair and plant\ntwo carrots in your den.", den.labelDescription.text);
		// Four requirement slots, with only the first two active for the den's two requirements. A
		// check mark shows only on the met one (1/1), not on 1/2.
		Assert.Equal(new[] { true, true, false, false }, den.groupReqs.Select(g => g.activeSelf));
		Assert.Equal(new object[] { "1/1", true, "1/2", false }, new object[] { den.countReqs[0].text, den.checkReqs[0].activeSelf, den.countReqs[1].text, den.checkReqs[1].activeSelf });
		Material chair = IconOf(den.iconReqs[0]), carrot = IconOf(den.iconReqs[1]);
		// The armchair icon has its texture plus an alpha mask and is tinted with furniture colour
		// C1. The carrot icon stays white.
		Assert.Equal(new[] { "furniture_chair", "furniture_chair_alpha", "icn_carrot" }, new[] { chair.GetTexture("_MainTex").name, chair.GetTexture("_MaskTex").name, carrot.GetTexture("_MainTex").name });
		Assert.Equal(new[] { MonoSingleton<ItemData>.instance.GetFurnitureColorDefWithID("C1").color, Color.white }, new[] { chair.GetColor("_Color"), carrot.GetColor("_Color") });

		// The den's second requirement is at 1/2, so collecting pays nothing. Gems stay at 10, and
		// the same row object stays at index 1.
		GameStart.Tap(den.buttonCollect);
		Assert.Equal(10, PlayerData.instance.gems);
		Assert.Same(den.gameObject, log.scroller.buttonsGroup.GetComponentsInChildren<Button_QuestItem>()[1].gameObject);

		GameStart.Tap(friends.buttonCollect);
		// The quest pays 5 stars and 50 experience, and gems go from 10 to 17 with the 7 set
		// above. Its row then leaves the list.
		Assert.Equal(new[] { 5, 17, 50 }, new[] { PlayerData.instance.stars, PlayerData.instance.gems, PlayerData.instance.experience });
		Assert.Equal(new[] { "Cosy Den", "Welcome Home" }, log.scroller.buttonsGroup.GetComponentsInChildren<Button_QuestItem>().Select(r => r.labelName.text));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void CollectionRowsShowTheOwnedCountAndIconElseUnknownWithTheRareBadge()
	{
		// Both popups are opened before their scrollers are read, so their rows exist.
		HUDManager.instance.ShowPopup("Bug_Log", false);
		HUDManager.instance.ShowPopup("Bunny_Collection", false);
		Button_BugItem[] bugs = ((Popup_Bugs)HUDManager.instance.GetPopupPrefabWithName("Bug_Log")).scroller.buttonsGroup.GetComponentsInChildren<Button_BugItem>();
		Button_BunnyCollection[] bunnies = ((Popup_Bunny_Collection)HUDManager.instance.GetPopupPrefabWithName("Bunny_Collection")).scroller.buttonsGroup.GetComponentsInChildren<Button_BunnyCollection>();
		Assert.Equal(2, bugs.Length);
		Assert.Equal(2, bunnies.Length);
		Button_BugItem ladybug = bugs[0], beetle = bugs[1];
		Button_BunnyCollection lop = bunnies[0], rex = bunnies[1];

		// An owned row shows its name, its owned number and its icon. The ladybug's 3 comes from
		// the saved bug state, and no rare badge shows.
		Assert.Equal(new object[] { "Ladybug", "3", true, false, false, "icn_bug_ladybug" }, new object[] { ladybug.labelName.text, ladybug.labelOwnedNumber.text, ladybug.normalBug.activeSelf, ladybug.iconUnknown.activeSelf, ladybug.iconRare.activeSelf, IconOf(ladybug.iconLoader).GetTexture("_MainTex").name });
		// A row never owned shows "???", 0, the unknown icon and the rare badge instead of its own
		// icon.
		Assert.Equal(new object[] { "???", "0", false, true, true }, new object[] { beetle.labelName.text, beetle.labelOwnedNumber.text, beetle.normalBug.activeSelf, beetle.iconUnknown.activeSelf, beetle.iconRare.activeSelf });
		// The Lop's 2 is the saved BunnyOwned count.
		Assert.Equal(new object[] { "Lop", "2", true, false, false, "icn_bunny_lop_01" }, new object[] { lop.labelName.text, lop.labelOwnedNumber.text, lop.normalBunny.activeSelf, lop.iconUnknown.activeSelf, lop.iconRare.activeSelf, IconOf(lop.iconLoader).GetTexture("_MainTex").name });
		Assert.Equal(new object[] { "???", "0", false, true, true }, new object[] { rex.labelName.text, rex.labelOwnedNumber.text, rex.normalBunny.activeSelf, rex.iconUnknown.activeSelf, rex.iconRare.activeSelf });
		Assert.Empty(Host.exceptions);
	}

	[Theory]
	[InlineData("723", "A comfy armchair for your den.", "furniture_chair", "furniture_chair_alpha")]
	[InlineData("721", "A handful of stars for sharing your den!", "icn_shop_item_stars", null)]
	[InlineData("722", "A few shiny gems.", "icn_shop_item_gems", null)]
	public void GiftPopupShowsTheGiftsTextAndItsItemTintedOrStarsOrGemsIcon(string giftId, string text, string icon, string mask)
	{
		GiftDef gift = MonoSingleton<QuestData>.instance.GetGiftDefWithID(giftId);
		// Gifts reach the screen through the sequential popup queue, and one frame is enough for
		// the popup to open.
		MonoSingleton<SequentialPopupManager>.instance.QueuePopupItem(new SequentialPopupItem { seqType = SequentialPopupType.Gift, giftDef = gift });
		Host.RunFrame();

		Popup_Gift popup = (Popup_Gift)HUDManager.instance.GetPopupPrefabWithName("Gift");
		Assert.True(popup.shown);
		Assert.Equal(text, popup.labelGiftDescription.text);
		Material material = IconOf(popup.iconLoader);
		// The ?. keeps this check working when no mask texture is set, so the stars and gems cases
		// compare null with null.
		Assert.Equal(new[] { icon, mask }, new[] { material.GetTexture("_MainTex").name, material.GetTexture("_MaskTex")?.name });
		// Only the furniture gift is tinted, with colour C1; the others are white.
		Assert.Equal(mask != null ? MonoSingleton<ItemData>.instance.GetFurnitureColorDefWithID("C1").color : Color.white, material.GetColor("_Color"));
		Assert.Empty(Host.exceptions);
	}
}
