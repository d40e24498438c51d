using System.Collections.Generic;
using BVModels;
using UnityEngine;
using Xunit;

/// <summary>
/// The first-session tutorial, run in the Main scene as a new player: taps on the HUD and the den,
/// frames run.
/// </summary>
public class TutorialTests
{
	private static void PlayToMain()
	{
		Assert.True(GameStart.BootToMainMenu());
		GameStart.Tap(GameObject.Find("MainMenu/MainMenuButtons/Play").transform);
		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.Main), 30f));
	}

	private static string Step()
	{
		return Zone.instance.tutorial.GetComponent<SimpleStateMachine>().currentStateName;
	}

	private static FSMTutorial Tutorial()
	{
		return Zone.instance.tutorial.GetComponent<FSMTutorial>();
	}

	private static T Popup<T>(string inName) where T : Popup
	{
		return (T)HUDManager.instance.GetPopupPrefabWithName(inName);
	}

	// Each queued tutorial dialog in turn, closed with its OK button.
	private static void CloseDialogs(int inCount)
	{
		Popup_OK_Dialog dialog = Popup<Popup_OK_Dialog>("OK_Dialog");
		for (int i = 0; i < inCount; i++)
		{
			Assert.True(Host.RunUntil(() => dialog.shown, 10f));
			GameStart.Tap(dialog.transform.Find("OK"));
		}
	}

	private static bool[] Enabled(HUD_ButtonGroup inGroup)
	{
		return System.Array.ConvertAll(inGroup.buttons, b => !b.disabled);
	}

	private static Vector3 Screen(Vector3 inWorld)
	{
		return MonoSingletonNoCreate<Camera_Underground>.instance.cam.WorldToScreenPoint(inWorld);
	}

	// A touch pressed at inFrom and moved a frame each tenth of the way to inTo, where it is released.
	private static void Drag(Vector3 inFrom, Vector3 inTo)
	{
		Host.Press(inFrom);
		Host.RunFrame();
		for (int step = 1; step <= 10; step++)
		{
			Host.Move(Vector3.Lerp(inFrom, inTo, step / 10f));
			Host.RunFrame();
		}
		Host.RunFrame();
		Host.Release();
		Host.RunFrames(2);
	}

	private static void TapAt(Vector3 inWorld)
	{
		Host.Press(Screen(inWorld));
		Host.RunFrame();
		Host.Release();
		Host.RunFrame();
	}

	private static Vector3 Tile(float inX, float inRow)
	{
		return new Vector3(inX, -inRow, 0f);
	}

	private static FSMBunny BunnyOf(string inDefID)
	{
		return System.Array.Find(Zone.instance.bunniesGroup.GetComponentsInChildren<FSMBunny>(), b => b.itemDef.defID == inDefID);
	}

	private static Furniture PieceOf(string inDefID)
	{
		return System.Array.Find(Zone.instance.furnitureGroup.GetComponentsInChildren<Furniture>(), f => f.itemDef.defID == inDefID);
	}

	// A save in which the tutorial's steps up to the den's end are done (and the second carrot and the
	// second room, which other steps teach): the named bunny, the gem dig and an armchair that have
	// earned gems, and the dance floor.
	private static void SaveAfterTheDen()
	{
		QuestStateList quests = new QuestStateList();
		foreach (string quest in new[] { "697", "698", "699", "700", "701", "242", "243", "702", "269", "573" })
			quests.serializableItems[quests.serializableItems.Count + 1] = new QuestState { guid = quests.serializableItems.Count + 1, defID = quest, progress = 1, isCompleted = true };
		GameState game = new GameState { questList = quests, guidControl = new GuidControl { lastAssignedGUID = 20 }, furnitureList = new FurnitureStateList(), danceFloorList = new DanceFloorStateList(), bunnyList = new BunnyStateList() };
		game.furnitureList.serializableItems[1] = new FurnitureState { guid = 1, furnitureDefID = "2004", tilePos = new BVVector3(4.5f, -4.5f, 0f), rotation = new BVQuaternion { w = 1f }, currentGems = 2 };
		game.furnitureList.serializableItems[2] = new FurnitureState { guid = 2, furnitureDefID = "2001", tilePos = new BVVector3(1f, -6f, 0f), rotation = new BVQuaternion { w = 1f }, currentGems = 3 };
		game.furnitureList.serializableItems[3] = new FurnitureState { guid = 3, furnitureDefID = "2005", tilePos = new BVVector3(9f, -6f, 0f), rotation = new BVQuaternion { w = 1f } };
		game.bunnyList.serializableItems[4] = new BunnyState { guid = 4, bunnyDefID = "4706", name = "Hoppy", energy = 100f, position = new BVVector3(7f, -3f, 0f), interactFurnitureGuid = -1 };
		GlobalState state = new GlobalState { bvId = "ann", saveAlias = "Ann", gameData = game };
		state.playerData = new PlayerDataObj { gems = 100, stars = 11, experience = 200, inventory = new InventoryList(), bugCollectionList = new BugCollectionList() };
		new GameObject("Save").AddComponent<SaveLoadManager>().SaveGlobalState(state);
	}

	[Fact]
	public void FromTheGemDigToTheFinishAPlayerMinesShopsBreedsHatchesPlacesTheGiftAndBounces()
	{
		GameStart.Restart(null, true);
		SaveAfterTheDen();
		PlayToMain();
		List<string> steps = new List<string>();
		System.Func<string, bool> reach = s => { if (Step() != string.Empty && !steps.Contains(Step())) steps.Add(Step()); return Step() == s; };
		Camera_Underground camera = MonoSingletonNoCreate<Camera_Underground>.instance;

		// The gem dig: the arrow points at it; the bunny lifted onto it goes to work.
		Assert.True(Host.RunUntil(() => reach("InteractGemDig"), 5f));
		TutorialArrow arrow = Tutorial().arrow;
		Furniture mine = PieceOf("2004");
		Assert.True(Host.RunUntil(() => arrow.gameObject.activeSelf && arrow.follow3DTransform == mine.transform, 2f));
		Assert.Equal(new[] { false, false, false, false, false }, Enabled(HUDManager.instance.rightButtons));
		FSMBunny hoppy = BunnyOf("4706");
		Drag(Screen(hoppy.transform.position), Screen(mine.transform.position));
		Assert.Equal(mine, hoppy.interactFurniture);

		// Two pieces hold gems: one dialog, then the arrow at the gem dig, whose gems the player collects.
		Assert.True(Host.RunUntil(() => reach("GemCollect"), 2f));
		Assert.True(Host.RunUntil(() => !MonoSingleton<SequentialPopupManager>.instance.IsInactive(), 2f));
		Assert.Single(MonoSingleton<SequentialPopupManager>.instance.itemQueue);
		CloseDialogs(1);
		Assert.True(Host.RunUntil(() => arrow.gameObject.activeSelf && arrow.follow3DTransform == mine.transform && mine.currentGems >= 1, 60f));
		TapAt(mine.transform.position + new Vector3(0.8f, 0f, 0f));
		GameStart.Tap(Popup<Popup_Furniture_Interacting>("Furniture_Interacting").buttonCollect);
		Assert.True(PlayerData.instance.gems > 100);

		// A visitor comes through the portal and walks into the den; three dialogs.
		Assert.True(Host.RunUntil(() => reach("PortalBunny"), 2f));
		CloseDialogs(1);
		Assert.True(Host.RunUntil(() => reach("FollowBunny"), 5f));
		Assert.True(Vector2.Distance(camera.parentTransform.position, new Vector2(14f, 1f)) < 0.5f);
		CloseDialogs(1);
		CloseDialogs(3);

		// The quest log: only its button is enabled and pointed at.
		Assert.True(Host.RunUntil(() => reach("QuestLog"), 2f));
		Assert.Equal(new[] { true, false, false, false }, Enabled(HUDManager.instance.leftButtons));
		Assert.True(Host.RunUntil(() => arrow.follow2DTransform == HUDManager.instance.leftButtons.questLogBtn.transform, 2f));
		GameStart.Tap(HUDManager.instance.leftButtons.questLogBtn);
		CloseDialogs(1);
		GameStart.Tap(Popup<Popup_Quest_Items>("Quest_Log").transform.Find("HideWithTween"));

		// Shopping: the camera goes up to the store, whose model opens it; only the furnishing
		// category, then only the lesson's item, which the player buys.
		Assert.True(Host.RunUntil(() => reach("HowToShop"), 2f));
		CloseDialogs(1);
		// The step gives level 3, whose popup the player closes.
		Assert.Equal(3, PlayerData.instance.level);
		GameStart.Tap(Popup<Popup_Level_Up>("Level_Up").transform.Find("Close"));
		Assert.True(Host.RunUntil(() => arrow.follow3DTransform == Tutorial().storeModel.transform, 10f));
		Assert.True(MonoSingleton<TutorialManager>.instance.IsLearningHowToShop());
		TapAt(Tutorial().storeModel.transform.position);
		Popup_Store_Categories shop = Popup<Popup_Store_Categories>("Shop");
		Assert.True(shop.shown);
		Host.RunFrame();
		Assert.True(shop.bunniesButton.disabled && !shop.closeButton.gameObject.activeSelf);
		Assert.Same(shop.furnishingButton.transform, arrow.follow2DTransform);
		GameStart.Tap(shop.furnishingButton);
		Popup_Store_Category category = Popup<Popup_Store_Category>("ShopCategory");
		Assert.True(category.shown);
		CloseDialogs(1);
		Host.RunFrame();
		Transform lessonRow = category.scroller.buttonsGroup.GetChild(0);
		Assert.Same(lessonRow, arrow.follow2DTransform);
		Assert.Equal("5218", lessonRow.GetComponent<Button_Store>().itemDef.defID);
		GameStart.Tap(lessonRow);
		Popup_Store_Buy_Item buy = Popup<Popup_Store_Buy_Item>("Store_Buy_Item");
		Host.RunFrame();
		Assert.Same(buy.buttonBuy.transform, arrow.follow2DTransform);
		GameStart.Tap(buy.buttonBuy);
		Assert.Equal(1, PlayerData.instance.GetInventoryItem("5218").ownedNumber);

		// The new piece is found in the furniture mode bar, through the decorate button.
		Assert.True(Host.RunUntil(() => reach("FindFurnitureInventory"), 2f));
		Assert.True(Host.RunUntil(() => arrow.follow2DTransform == HUDManager.instance.rightButtons.decorateBtn.transform, 10f));
		Assert.Equal(new[] { false, true, false, false, false }, Enabled(HUDManager.instance.rightButtons));
		GameStart.Tap(HUDManager.instance.rightButtons.decorateBtn);
		Host.RunFrame();
		Popup_ModeBar_Paint paint = Popup<Popup_ModeBar_Paint>("ModeBar_Paint");
		Assert.Same(paint.furnitureButton.transform, arrow.follow2DTransform);
		GameStart.Tap(paint.furnitureButton);
		Drag(HUDCamera.instance.camera.WorldToScreenPoint(Popup<Popup>("ModeBar_Furniture").transform.position), Screen(new Vector3(13f, -6f, 0f)));
		Assert.NotNull(PieceOf("5218"));
		CloseDialogs(2);

		// Breeding: the quest log, then the bunnies lifted onto the dance floor, which starts the dance.
		Assert.True(Host.RunUntil(() => reach("StartBreeding"), 2f));
		CloseDialogs(1);
		Assert.True(Host.RunUntil(() => arrow.follow2DTransform == HUDManager.instance.leftButtons.questLogBtn.transform, 2f));
		GameStart.Tap(HUDManager.instance.leftButtons.questLogBtn);
		CloseDialogs(1);
		GameStart.Tap(Popup<Popup_Quest_Items>("Quest_Log").transform.Find("HideWithTween"));
		CloseDialogs(1);
		DanceFloor floor = (DanceFloor)PieceOf("2005");
		Assert.True(Host.RunUntil(() => arrow.follow3DTransform == floor.transform, 10f));
		Assert.True(MonoSingleton<TutorialManager>.instance.allowUseDancefloor);
		Assert.True(Host.RunUntil(() => Vector2.Distance(camera.parentTransform.position, new Vector2(9f, -3.5f)) < 0.01f, 5f));
		FSMBunny visitor = BunnyOf("4708");
		Drag(Screen(hoppy.transform.position), Screen(floor.transform.position - new Vector3(0.5f, 0f, 0f)));
		Drag(Screen(visitor.transform.position), Screen(floor.transform.position + new Vector3(0.5f, 0f, 0f)));
		Assert.Equal(2, floor.InteractCount());
		CloseDialogs(1);
		TapAt(floor.transform.position + new Vector3(1.2f, 0f, 0f));
		Assert.True(Popup<Popup_Breed_Start>("Object_BreedStart").shown);
		GameStart.Tap(Popup<Popup_Breed_Start>("Object_BreedStart").transform.Find("Start"));
		Assert.Equal(DanceFloorStateEnum.Breeding, floor.state);

		// The dance finished now for stars lays an egg, which hatches into a baby when tapped.
		Assert.True(Host.RunUntil(() => reach("FinishBreeding"), 2f));
		TapAt(floor.transform.position + new Vector3(1.2f, 0f, 0f));
		Popup_Breeding breeding = Popup<Popup_Breeding>("Object_Breeding");
		Assert.True(breeding.shown);
		CloseDialogs(1);
		Host.RunFrame();
		Assert.Same(breeding.buttonFinishNow.transform, arrow.follow2DTransform);
		int stars = PlayerData.instance.stars;
		GameStart.Tap(breeding.buttonFinishNow);
		GameStart.Tap(Popup<Popup_YesNo_Dialog>("YesNo_Dialog").transform.Find("Yes"));
		// Half an hour of dancing left: three stars.
		Assert.Equal(stars - 3, PlayerData.instance.stars);
		Assert.True(floor.hasEgg);
		Assert.True(Host.RunUntil(() => reach("BabyBunny"), 2f));
		CloseDialogs(1);
		Assert.True(Host.RunUntil(() => arrow.follow3DTransform == floor.transform && arrow.gameObject.activeSelf, 5f));
		TapAt(floor.transform.position + new Vector3(1.2f, 0f, 0f));
		Assert.Equal(3, Zone.instance.bunniesGroup.childCount);
		Assert.True(Popup<Popup_Bunny_Birth>("Bunny_Birth").shown);
		CloseDialogs(1);
		GameStart.Tap(Popup<Popup>("Bunny_Birth").transform.Find("Close"));

		// The gift: a mini trampoline, placed and bounced on.
		Assert.True(Host.RunUntil(() => reach("GetGiftFromPeck"), 2f));
		CloseDialogs(1);
		Assert.True(Host.RunUntil(() => Popup<Popup_Gift>("Gift").shown, 2f));
		GameStart.Tap(Popup<Popup_Gift>("Gift").transform.Find("OK"));
		Assert.Equal(1, PlayerData.instance.GetInventoryItem("5199").ownedNumber);
		Assert.True(Host.RunUntil(() => reach("PlaceTramp"), 2f));
		CloseDialogs(1);
		Assert.True(Host.RunUntil(() => arrow.follow2DTransform == HUDManager.instance.rightButtons.decorateBtn.transform, 2f));
		GameStart.Tap(HUDManager.instance.rightButtons.decorateBtn);
		GameStart.Tap(paint.furnitureButton);
		Drag(HUDCamera.instance.camera.WorldToScreenPoint(Popup<Popup>("ModeBar_Furniture").transform.position), Screen(new Vector3(13f, -4f, 0f)));
		Furniture tramp = PieceOf("5199");
		Assert.NotNull(tramp);
		Assert.True(Host.RunUntil(() => reach("InteractTramp"), 2f));
		CloseDialogs(1);
		Assert.True(Host.RunUntil(() => arrow.follow3DTransform == tramp.transform, 2f));
		Drag(Screen(hoppy.transform.position), Screen(tramp.transform.position));
		CloseDialogs(2);

		// The finish: every button back, the quest log pointed at, the ads told.
		Assert.True(Host.RunUntil(() => reach("Finish"), 2f));
		Host.RunFrames(2);
		Assert.True(MonoSingleton<TutorialManager>.instance.tutorialCompleted);
		Assert.False(Zone.instance.tutorial.activeSelf);
		Assert.Equal(new[] { true, true, true, true, true }, Enabled(HUDManager.instance.rightButtons));
		Assert.Equal(new[] { true, true, true, true }, Enabled(HUDManager.instance.leftButtons));
		Assert.Same(HUDManager.instance.leftButtons.questLogBtn.transform, arrow.follow2DTransform);
		Assert.Equal(1, MonoSingleton<SponsorPaySDK>.instance.tutorialFinishedReports);
		Assert.Equal(new[] { "StartTutorial", "InteractGemDig", "GemCollect", "PortalBunny", "FollowBunny", "QuestLog", "HowToShop", "FindFurnitureInventory", "StartBreeding", "FinishBreeding", "BabyBunny", "GetGiftFromPeck", "PlaceTramp", "InteractTramp", "Finish" }, steps);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ANewPlayersTutorialShowsThePortalNamesTheBunnyDigsTheDenGrowsAndFeedsACarrotAndFinishesTheDen()
	{
		GameStart.Restart(null, true);
		PlayToMain();
		List<string> steps = new List<string>();
		System.Func<string, bool> reach = s => { if (Step() != string.Empty && !steps.Contains(Step())) steps.Add(Step()); return Step() == s; };

		Assert.True(Host.RunUntil(() => reach("ShowPortal"), 5f));
		Assert.Equal(11, PlayerData.instance.stars);
		Assert.Equal(new[] { false, false, false, false, false }, Enabled(HUDManager.instance.rightButtons));
		Assert.True(MonoSingletonNoCreate<Camera_Underground>.instance.gameControlled);
		Assert.False(MonoSingleton<TutorialManager>.instance.allowBunnyCard);

		// The portal lasts 8 seconds; the first bunny comes through it at 3.
		Assert.True(Host.RunUntil(() => reach("NameBunny"), 12f));
		FSMBunny bunny = Zone.instance.bunniesGroup.GetChild(0).GetComponent<FSMBunny>();
		Assert.Equal("4706", bunny.itemDef.defID);
		Assert.True(MonoSingleton<QuestData>.instance.IsQuestComplete("697"));

		CloseDialogs(2);
		TutorialArrow arrow = Tutorial().arrow;
		Assert.True(Host.RunUntil(() => arrow.gameObject.activeSelf && arrow.follow3DTransform == bunny.transform, 5f));
		Assert.True(Host.RunUntil(() => bunny.GetComponent<SimpleStateMachine>().currentStateName == string.Empty, 20f));
		TapAt(bunny.transform.position);
		Popup_Bunny_Card card = Popup<Popup_Bunny_Card>("Bunny_Card");
		Assert.True(card.shown);
		Host.RunFrames(2);
		Assert.Equal(card.buttonNameEdit.transform, arrow.follow2DTransform);
		GameStart.Tap(card.buttonNameEdit);
		Popup_Bunny_Name naming = Popup<Popup_Bunny_Name>("Bunny_Name");
		Assert.True(naming.shown);
		Host.RunFrames(2);
		Assert.False(arrow.gameObject.activeSelf);
		naming.typedName = "Hoppy";
		GameStart.Tap(naming.transform.Find("OK"));
		Assert.Equal("Hoppy", bunny.name);

		CloseDialogs(2);
		Assert.True(Host.RunUntil(() => reach("DigDenBegin"), 5f));
		// The camera goes down to the den before the next dialog.
		CloseDialogs(1);
		Assert.True(Vector2.Distance(MonoSingletonNoCreate<Camera_Underground>.instance.parentTransform.position, new Vector2(3f, -2.55f)) < 0.1f);
		Assert.True(Host.RunUntil(() => arrow.follow2DTransform == HUDManager.instance.rightButtons.digBtn.transform, 5f));
		Assert.Equal(new[] { false, false, true, false, false }, Enabled(HUDManager.instance.rightButtons));
		Assert.Equal(new[] { false, false, false, false }, Enabled(HUDManager.instance.leftButtons));
		GameStart.Tap(HUDManager.instance.rightButtons.digBtn);
		Popup_ModeBar_Digging digging = Popup<Popup_ModeBar_Digging>("ModeBar_Digging");
		Assert.True(digging.shown);
		CloseDialogs(1);
		Assert.True(digging.buttonGo.disabled && digging.buttonCancel.disabled);

		// Row 7 of the den marked by a drag, row 8 tile by tile, one tapped off and on again: Go
		// comes on once every den tile is marked.
		Drag(Screen(Tile(1f, 7f)), Screen(Tile(8f, 7f)));
		Assert.Equal(8, Zone.instance.digTiles.Count);
		Assert.True(Zone.instance.GetTile(6, 7).tag_Dig && !Zone.instance.GetTile(9, 7).tag_Dig);
		for (int x = 1; x <= 8; x++)
			TapAt(Tile(x, 8f));
		TapAt(Tile(8f, 8f));
		Assert.True(digging.buttonGo.disabled);
		TapAt(Tile(8f, 8f));
		Host.RunFrame();
		Assert.False(digging.buttonGo.disabled);
		Assert.Equal(new[] { "StartTutorial", "ShowPortal", "NameBunny", "DigDenBegin" }, steps);
		GameStart.Tap(digging.buttonGo);
		Assert.False(digging.shown);
		Assert.Equal(InteractMode.Normal, Zone.instance.interactMode);

		// The bunny digs out a tile an energy until it has none.
		Assert.True(Host.RunUntil(() => reach("OutOfEnergy"), 5f));
		Assert.True(Host.RunUntil(() => bunny.energy < 1f, 20f));
		Assert.Equal(9, Tutorial().initialDenTiles.FindAll(t => Zone.instance.GetTile((int)t.x, (int)t.y).digState == DigStateEnum.Rough).Count);
		Assert.Equal(7, Zone.instance.digTiles.Count);
		CloseDialogs(1);

		// A carrot planted in the patch up top: the patch, then the leftmost seed, pointed at.
		Assert.True(Host.RunUntil(() => reach("PlantCarrot"), 5f));
		CloseDialogs(1);
		PlantPatch patch = Tutorial().firstPatch;
		Assert.True(Host.RunUntil(() => arrow.gameObject.activeSelf && arrow.follow3DTransform == patch.transform, 5f));
		TapAt(patch.transform.position);
		Popup_ModeBar_Inventory seeds = Popup<Popup_ModeBar_Inventory>("ModeBar_Seed");
		Assert.True(seeds.shown && seeds.managerOption == "SeedPacket");
		Host.RunFrame();
		Transform carrotSeed = arrow.follow2DTransform;
		Assert.Equal("3001", carrotSeed.name);
		GameStart.Tap(carrotSeed);
		Assert.Equal(PlantPatchCurrentState.GrowingPlant, patch.state);
		Assert.False(seeds.shown);

		// Picked once finished with a star, after a tap on the growing patch.
		Assert.True(Host.RunUntil(() => reach("PickCarrot"), 5f));
		CloseDialogs(1);
		Assert.True(Host.RunUntil(() => arrow.gameObject.activeSelf && arrow.follow3DTransform == patch.transform, 5f));
		TapAt(patch.transform.position);
		Popup_PlantPatch_Edit patchPopup = Popup<Popup_PlantPatch_Edit>("Object_PlantPatch");
		Assert.True(Host.RunUntil(() => arrow.follow2DTransform == patchPopup.buttonFinishNow.transform, 5f));
		Assert.Equal(PlantPatchCurrentState.GrowingPlant, patch.state);
		GameStart.Tap(patchPopup.buttonFinishNow);
		GameStart.Tap(HUDManager.instance.GetPopupPrefabWithName("YesNo_Dialog").transform.Find("Yes"));
		Assert.Equal(PlantPatchCurrentState.Grown, patch.state);
		Assert.Equal(10, PlayerData.instance.stars);
		Assert.True(Host.RunUntil(() => !patchPopup.shown && arrow.follow3DTransform == patch.transform, 5f));
		TapAt(patch.transform.position);
		Assert.Equal(1, PlayerData.instance.GetInventoryItem("3001").ownedNumber);

		// Fed to the bunny from the food bar, then the bunny finishes the den.
		Assert.True(Host.RunUntil(() => reach("FeedCarrot") && arrow.follow2DTransform == HUDManager.instance.rightButtons.foodBtn.transform, 5f));
		Assert.Equal(new[] { true, false, false, false, false }, Enabled(HUDManager.instance.rightButtons));
		GameStart.Tap(HUDManager.instance.rightButtons.foodBtn);
		Assert.True(seeds.shown && seeds.managerOption == "Plant");
		Assert.True(Host.RunUntil(() => arrow.follow2DTransform != null && arrow.follow2DTransform.name == "3001", 5f));
		Assert.True(Host.RunUntil(() => Vector2.Distance(MonoSingletonNoCreate<Camera_Underground>.instance.parentTransform.position, new Vector2(3f, -2.55f)) < 0.1f, 5f));
		Drag(HUDCamera.instance.camera.WorldToScreenPoint(arrow.follow2DTransform.position), Screen(bunny.transform.position));
		Assert.Null(PlayerData.instance.GetInventoryItem("3001"));
		Assert.True(Host.RunUntil(() => reach("DigDenEnd"), 5f));
		Assert.False(seeds.shown);
		Assert.True(Host.RunUntil(() => Tutorial().initialDenTiles.TrueForAll(t => Zone.instance.GetTile((int)t.x, (int)t.y).digState == DigStateEnum.Rough), 20f));
		Assert.Equal(10f, bunny.energy);
		CloseDialogs(2);
		Assert.Equal(2, PlayerData.instance.level);
		Assert.True(Host.RunUntil(() => Step() != "DigDenEnd", 5f));
		Assert.True(MonoSingleton<QuestData>.instance.IsQuestComplete("702"));
		Assert.Equal(new[] { "StartTutorial", "ShowPortal", "NameBunny", "DigDenBegin", "OutOfEnergy", "PlantCarrot", "PickCarrot", "FeedCarrot", "DigDenEnd" }, steps.GetRange(0, 9));
		Assert.Empty(Host.exceptions);
	}

	// A save in which the tutorial's quests given are complete, its bunny tired in the den.
	private static void SaveWithQuestsDone(params string[] inQuests)
	{
		QuestStateList quests = new QuestStateList();
		foreach (string quest in inQuests)
			quests.serializableItems[quests.serializableItems.Count + 1] = new QuestState { guid = quests.serializableItems.Count + 1, defID = quest, progress = 1, isCompleted = true };
		BunnyStateList bunnies = new BunnyStateList();
		bunnies.serializableItems[900] = new BunnyState { guid = 900, bunnyDefID = "4706", name = "Hoppy", energy = 0.5f, position = new BVVector3(6f, -6f, 0f), interactFurnitureGuid = -1 };
		GlobalState state = new GlobalState { bvId = "ann", saveAlias = "Ann", gameData = new GameState { questList = quests, bunnyList = bunnies } };
		state.playerData = new PlayerDataObj { stars = 3, inventory = new InventoryList(), bugCollectionList = new BugCollectionList() };
		new GameObject("Save").AddComponent<SaveLoadManager>().SaveGlobalState(state);
	}

	private static readonly string[] QuestsBeforeTheSecondCarrot = { "697", "698", "699", "700", "701", "242", "243", "702", "245", "246", "247", "248", "703" };

	[Fact]
	public void OnAReloadAfterTheQuestLogTheSecondCarrotIsPlantedThroughThePatchAndItsSeed()
	{
		GameStart.Restart(null, true);
		SaveWithQuestsDone(QuestsBeforeTheSecondCarrot);
		PlayToMain();
		Assert.True(Host.RunUntil(() => Step() == "PlantCarrot2", 5f));
		PlantPatch patch = Tutorial().firstPatch;
		TutorialArrow arrow = Tutorial().arrow;
		Assert.True(Host.RunUntil(() => arrow.gameObject.activeSelf && arrow.follow3DTransform == patch.transform, 5f));
		TapAt(patch.transform.position);
		Host.RunFrame();
		Assert.Equal("3001", arrow.follow2DTransform.name);
		GameStart.Tap(arrow.follow2DTransform);
		Assert.Equal(PlantPatchCurrentState.GrowingPlant, patch.state);
		Assert.True(Host.RunUntil(() => Step() == "HowToShop", 5f));
		Assert.True(MonoSingleton<QuestData>.instance.IsQuestComplete("269"));
		Assert.False(Popup<Popup_ModeBar_Inventory>("ModeBar_Seed").shown);
		Assert.Equal(3, PlayerData.instance.level);
	}

	[Fact]
	public void OnAReloadAfterTheGiftTheSecondRoomIsMarkedAndDugByTheRestedBunny()
	{
		GameStart.Restart(null, true);
		List<string> quests = new List<string>(QuestsBeforeTheSecondCarrot) { "269", "251", "254", "261", "572", "266", "267" };
		SaveWithQuestsDone(quests.ToArray());
		PlayToMain();
		Assert.True(Host.RunUntil(() => Step() == "DigAnotherRoom", 5f));
		FSMBunny hoppy = BunnyOf("4706");
		Assert.Equal("Hoppy", hoppy.name);
		CloseDialogs(1);
		// Out of the planting steps the patch takes no touch.
		TapAt(Tutorial().firstPatch.transform.position);
		Assert.False(Popup<Popup_ModeBar_Inventory>("ModeBar_Seed").shown);
		TutorialArrow arrow = Tutorial().arrow;
		Assert.True(Host.RunUntil(() => arrow.follow2DTransform == HUDManager.instance.leftButtons.questLogBtn.transform, 5f));
		GameStart.Tap(HUDManager.instance.leftButtons.questLogBtn);
		CloseDialogs(1);
		GameStart.Tap(Popup<Popup_Quest_Items>("Quest_Log").transform.Find("HideWithTween"));
		Assert.True(Host.RunUntil(() => arrow.follow2DTransform == HUDManager.instance.rightButtons.digBtn.transform, 5f));
		GameStart.Tap(HUDManager.instance.rightButtons.digBtn);
		CloseDialogs(1);
		Assert.True(Host.RunUntil(() => Vector2.Distance(MonoSingletonNoCreate<Camera_Underground>.instance.parentTransform.position, new Vector2(9f, -4f)) < 0.1f, 5f));
		Assert.Equal(hoppy.maxEnergy, hoppy.energy);

		Popup_ModeBar_Digging digging = Popup<Popup_ModeBar_Digging>("ModeBar_Digging");
		Drag(Screen(Tile(10f, 7f)), Screen(Tile(13f, 7f)));
		Host.RunFrame();
		Assert.True(digging.buttonGo.disabled);
		Drag(Screen(Tile(10f, 8f)), Screen(Tile(13f, 8f)));
		Host.RunFrame();
		Assert.False(digging.buttonGo.disabled);
		GameStart.Tap(digging.buttonGo);
		Assert.True(Host.RunUntil(() => Step() != "DigAnotherRoom", 20f));
		Assert.True(Tutorial().digRoomTiles.TrueForAll(t => Zone.instance.GetTile((int)t.x, (int)t.y).digState == DigStateEnum.Rough));
		Assert.Equal(hoppy.maxEnergy - 8f, hoppy.energy);
		Assert.True(MonoSingleton<QuestData>.instance.IsQuestComplete("573"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void OnAReloadStepsWhoseQuestIsCompleteAreSkippedAndTheDebugPanelsSkipEndsTheTutorial()
	{
		GameStart.Restart(null, true);
		SaveWithQuestsDone("697", "698");
		PlayToMain();

		Assert.True(Host.RunUntil(() => Step() == "DigDenBegin", 5f));
		Assert.Equal(3, PlayerData.instance.stars);

		HUDManager.instance.ShowPopup("Debug");
		GameStart.Tap(HUDManager.instance.GetPopupPrefabWithName("Debug").transform.Find("Tutorial:Skip"));
		Host.RunFrames(2);
		Assert.True(MonoSingleton<TutorialManager>.instance.tutorialCompleted);
		Assert.False(Zone.instance.tutorial.activeSelf);
		Assert.Equal(new[] { true, true, true, true, true }, Enabled(HUDManager.instance.rightButtons));
		Assert.True(MonoSingleton<TutorialManager>.instance.allowBunnyCard && MonoSingleton<TutorialManager>.instance.allowOpenStore);
		Assert.False(Tutorial().arrow.gameObject.activeSelf);
	}

	// A den without the tutorial: a dance floor with two bunnies seated on it, a second one whose
	// dance has a second left, a third bunny standing by.
	private static void SaveDanceFloors()
	{
		GameState game = new GameState { guidControl = new GuidControl { lastAssignedGUID = 20 }, furnitureList = new FurnitureStateList(), danceFloorList = new DanceFloorStateList(), bunnyList = new BunnyStateList(), bunnyInteractingList = new BunnyInteractingList() };
		game.furnitureList.serializableItems[1] = new FurnitureState { guid = 1, furnitureDefID = "2005", tilePos = new BVVector3(4f, -6f, 0f), rotation = new BVQuaternion { w = 1f } };
		game.furnitureList.serializableItems[2] = new FurnitureState { guid = 2, furnitureDefID = "2005", tilePos = new BVVector3(10f, -6f, 0f), rotation = new BVQuaternion { w = 1f } };
		game.danceFloorList.serializableItems[2] = new DanceFloorState { guid = 2, state = int.MinValue | 1799, speciesId = "S2", eggReservedGuid = 9 };
		for (int i = 0; i < 2; i++)
			game.bunnyInteractingList.serializableItems[3 + i] = new BunnyState { guid = 3 + i, bunnyDefID = "4706", energy = 100f, position = new BVVector3(0f, 0f, 0f), interactFurnitureGuid = 1, interactiveNodeIdx = i };
		game.bunnyList.serializableItems[5] = new BunnyState { guid = 5, bunnyDefID = "4708", energy = 100f, position = new BVVector3(7f, -6f, 0f), interactFurnitureGuid = -1 };
		GlobalState state = new GlobalState { bvId = "ann", saveAlias = "Ann", gameData = game, lastSystemTime = EpochUtils.getNowUTCSeconds() };
		state.playerData = new PlayerDataObj { stars = 2, tutorialCompleted = true, inventory = new InventoryList(), bugCollectionList = new BugCollectionList() };
		new GameObject("Save").AddComponent<SaveLoadManager>().SaveGlobalState(state);
	}

	[Fact]
	public void ADanceFloorOpensItsBreedingPopupsOnlyWhenAllowedAndItsDanceEndsWithAnEggWhenItsTimeIsUp()
	{
		GameStart.Restart();
		SaveDanceFloors();
		PlayToMain();
		Host.RunFrames(3);
		DanceFloor floor = FurnitureDataControl.furnitureLookUpCache[1] as DanceFloor;
		DanceFloor late = FurnitureDataControl.furnitureLookUpCache[2] as DanceFloor;
		Assert.Equal(2, floor.InteractCount());

		// The dance that was still on when the den was saved ends: an egg, which hatches a Rex.
		Assert.True(Host.RunUntil(() => late.hasEgg, 2f));
		Assert.Equal(DanceFloorStateEnum.Idle, late.state);
		TapAt(late.transform.position + new Vector3(1.2f, 0f, 0f));
		Assert.True(Popup<Popup_Bunny_Birth>("Bunny_Birth").shown);
		FSMBunny baby = System.Array.Find(Zone.instance.bunniesGroup.GetComponentsInChildren<FSMBunny>(), b => b.guid == 9);
		Assert.Equal("S2", baby.itemDef.bunnySpeciesID);
		GameStart.Tap(Popup<Popup>("Bunny_Birth").transform.Find("Close"));

		MonoSingleton<TutorialManager>.instance.allowUseDancefloor = false;
		TapAt(floor.transform.position + new Vector3(1.2f, 0f, 0f));
		Assert.False(Popup<Popup_Breed_Start>("Object_BreedStart").shown);

		MonoSingleton<TutorialManager>.instance.allowUseDancefloor = true;
		TapAt(floor.transform.position + new Vector3(1.2f, 0f, 0f));
		GameStart.Tap(Popup<Popup_Breed_Start>("Object_BreedStart").transform.Find("Start"));
		Assert.Equal(DanceFloorStateEnum.Breeding, floor.state);
		Assert.True(MonoSingleton<QuestData>.instance.IsQuestComplete(DanceFloor.StartBreedingQuestID));
		// Three stars to finish now; the player has two: no question is asked.
		TapAt(floor.transform.position + new Vector3(1.2f, 0f, 0f));
		GameStart.Tap(Popup<Popup_Breeding>("Object_Breeding").buttonFinishNow);
		Assert.False(Popup<Popup_YesNo_Dialog>("YesNo_Dialog").shown);
		Assert.Equal(2, PlayerData.instance.stars);

		// A bunny lifted off the floor and dropped on bare ground goes back where it was lifted.
		FSMBunny dancer = floor.interactNodes[0].currentInteractingBunny;
		Vector3 seat = dancer.transform.position;
		Drag(Screen(seat), Screen(new Vector3(13f, -4f, 0f)));
		Assert.Equal(seat, dancer.transform.position);
		Assert.Null(dancer.interactFurniture);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TheStoreModelOpensTheStoreOnlyWhenAllowedAndACategoryListsItsItemsToBuyOrTheOwnedOnesToSell()
	{
		GameStart.Restart();
		PlayToMain();
		PlayerData.instance.AddToInventory("2002");
		Transform store = GameObject.Find("Main/Zone/Store").transform;
		MonoSingletonNoCreate<Camera_Underground>.instance.SetGameControlledPosition(new Vector3(1f, 2.2f, -5.6f), true);
		Host.RunFrame();

		MonoSingleton<TutorialManager>.instance.allowOpenStore = false;
		TapAt(store.position);
		Popup_Store_Categories shop = Popup<Popup_Store_Categories>("Shop");
		Assert.False(shop.shown);
		MonoSingleton<TutorialManager>.instance.allowOpenStore = true;
		TapAt(store.position);
		Assert.True(shop.shown);

		GameStart.Tap(shop.furnishingButton);
		Popup_Store_Category category = Popup<Popup_Store_Category>("ShopCategory");
		System.Func<string[]> rows = () =>
		{
			string[] shown = System.Array.ConvertAll(category.scroller.buttonsGroup.GetComponentsInChildren<Button_Store>(true), r => r.itemDef.defID + (r.sellMode ? "sell" : ""));
			System.Array.Sort(shown, string.CompareOrdinal);
			return shown;
		};
		Assert.Equal(new[] { "2001", "2002", "2003", "5199", "5218" }, rows());
		GameStart.Tap(category.buttonSell);
		Assert.Equal(new[] { "2002sell" }, rows());
		GameStart.Tap(category.buttonBack);
		Assert.True(shop.shown && !category.shown);
		Assert.Empty(Host.exceptions);
	}
}
