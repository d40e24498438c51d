using System.Collections.Generic;
using System.Linq;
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

	// The quest log opened from its button, its dialog closed, then the log closed.
	private static void ReadTheQuestLog()
	{
		GameStart.Tap(HUDManager.instance.leftButtons.questLogBtn);
		CloseDialogs(1);
		GameStart.Tap(Popup<Popup_Quest_Items>("Quest_Log").transform.Find("HideWithTween"));
	}

	// The patch tapped once the arrow points at it, then the seed the arrow points at: a carrot grows.
	private static void PlantACarrot(PlantPatch inPatch, TutorialArrow inArrow)
	{
		Assert.True(Host.RunUntil(() => inArrow.gameObject.activeSelf && inArrow.follow3DTransform == inPatch.transform, 5f));
		TapAt(inPatch.transform.position);
		Popup_ModeBar_Inventory seeds = Popup<Popup_ModeBar_Inventory>("ModeBar_Seed");
		Assert.True(seeds.shown && seeds.managerOption == "SeedPacket");
		Host.RunFrame();
		Assert.Equal("3001", inArrow.follow2DTransform.name);
		GameStart.Tap(inArrow.follow2DTransform);
		Assert.Equal(PlantPatchCurrentState.GrowingPlant, inPatch.state);
		Assert.False(seeds.shown);
	}

	// The furniture bar, through the decorate button, and its piece dragged onto the den at inWorld.
	private static Furniture PlaceFromTheFurnitureBar(TutorialArrow inArrow, string inDefID, Vector3 inWorld)
	{
		Assert.True(Host.RunUntil(() => inArrow.follow2DTransform == HUDManager.instance.rightButtons.decorateBtn.transform, 10f));
		Assert.Equal(new[] { false, true, false, false, false }, Enabled(HUDManager.instance.rightButtons));
		GameStart.Tap(HUDManager.instance.rightButtons.decorateBtn);
		Host.RunFrame();
		Popup_ModeBar_Paint paint = Popup<Popup_ModeBar_Paint>("ModeBar_Paint");
		Assert.Same(paint.furnitureButton.transform, inArrow.follow2DTransform);
		GameStart.Tap(paint.furnitureButton);
		Drag(HUDCamera.instance.camera.WorldToScreenPoint(Popup<Popup>("ModeBar_Furniture").transform.position), Screen(inWorld));
		Furniture piece = PieceOf(inDefID);
		Assert.NotNull(piece);
		return piece;
	}

	[Fact]
	public void ANewPlayerPlaysTheTutorialThroughEveryStepInOrderToTheFinish()
	{
		GameStart.Restart(null, true);
		PlayToMain();
		List<string> steps = new List<string>();
		System.Func<string, bool> reach = s => { if (Step() != string.Empty && !steps.Contains(Step())) steps.Add(Step()); return Step() == s; };
		Camera_Underground camera = MonoSingletonNoCreate<Camera_Underground>.instance;

		Assert.True(Host.RunUntil(() => reach("ShowPortal"), 5f));
		Assert.Equal(11, PlayerData.instance.stars);
		Assert.Equal(new[] { false, false, false, false, false }, Enabled(HUDManager.instance.rightButtons));
		Assert.True(camera.gameControlled);
		Assert.False(MonoSingleton<TutorialManager>.instance.allowBunnyCard);

		// The portal lasts 8 seconds; the first bunny comes through it at 3.
		Assert.True(Host.RunUntil(() => reach("NameBunny"), 12f));
		FSMBunny hoppy = Zone.instance.bunniesGroup.GetChild(0).GetComponent<FSMBunny>();
		Assert.Equal("4706", hoppy.itemDef.defID);
		Assert.True(MonoSingleton<QuestData>.instance.IsQuestComplete("697"));

		// The start's login of the local-only player brought the day's bonus: five stars.
		Assert.Contains("ali", GameStart.Server.Commands);
		Assert.True(GameStart.CollectDailyBonus());
		CloseDialogs(2);
		TutorialArrow arrow = Tutorial().arrow;
		Assert.True(Host.RunUntil(() => arrow.gameObject.activeSelf && arrow.follow3DTransform == hoppy.transform, 5f));
		Assert.True(Host.RunUntil(() => hoppy.GetComponent<SimpleStateMachine>().currentStateName == string.Empty, 20f));
		TapAt(hoppy.transform.position);
		Popup_Bunny_Card card = Popup<Popup_Bunny_Card>("Bunny_Card");
		Assert.True(card.shown);
		Host.RunFrames(2);
		Assert.Equal(card.buttonNameEdit.transform, arrow.follow2DTransform);
		GameStart.Tap(card.buttonNameEdit);
		Popup_Bunny_Name naming = Popup<Popup_Bunny_Name>("Bunny_Name");
		Assert.True(naming.shown);
		Host.RunFrames(2);
		Assert.False(arrow.gameObject.activeSelf);
		// An empty name is refused; the name typed on the keyboard is taken.
		GameStart.Tap(naming.transform.Find("OK"));
		Assert.True(naming.shown);
		Host.Type("Hoppy");
		GameStart.Tap(naming.transform.Find("OK"));
		Assert.Equal("Hoppy", hoppy.name);

		CloseDialogs(2);
		Assert.True(Host.RunUntil(() => reach("DigDenBegin"), 5f));
		// The camera goes down to the den before the next dialog.
		CloseDialogs(1);
		Assert.True(Vector2.Distance(camera.parentTransform.position, new Vector2(3f, -2.55f)) < 0.1f);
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
		GameStart.Tap(digging.buttonGo);
		Assert.False(digging.shown);
		Assert.Equal(InteractMode.Normal, Zone.instance.interactMode);

		// The bunny digs out a tile an energy until it has none.
		Assert.True(Host.RunUntil(() => reach("OutOfEnergy"), 5f));
		Assert.True(Host.RunUntil(() => hoppy.energy < 1f, 20f));
		Assert.Equal(9, Tutorial().initialDenTiles.FindAll(t => Zone.instance.GetTile((int)t.x, (int)t.y).digState == DigStateEnum.Rough).Count);
		Assert.Equal(7, Zone.instance.digTiles.Count);
		CloseDialogs(1);

		// A carrot planted in the patch up top: the patch, then the leftmost seed, pointed at.
		Assert.True(Host.RunUntil(() => reach("PlantCarrot"), 5f));
		CloseDialogs(1);
		PlantPatch patch = Tutorial().firstPatch;
		PlantACarrot(patch, arrow);

		// Picked once finished with a star, after a tap on the growing patch.
		Assert.True(Host.RunUntil(() => reach("PickCarrot"), 5f));
		CloseDialogs(1);
		Assert.True(Host.RunUntil(() => arrow.gameObject.activeSelf && arrow.follow3DTransform == patch.transform, 5f));
		TapAt(patch.transform.position);
		Popup_PlantPatch_Edit patchPopup = Popup<Popup_PlantPatch_Edit>("Object_PlantPatch");
		Assert.True(Host.RunUntil(() => arrow.follow2DTransform == patchPopup.buttonFinishNow.transform, 5f));
		Assert.Equal(PlantPatchCurrentState.GrowingPlant, patch.state);
		GameStart.Tap(patchPopup.buttonFinishNow);
		GameStart.Tap(Popup<Popup>("YesNo_Dialog").transform.Find("Yes"));
		Assert.Equal(PlantPatchCurrentState.Grown, patch.state);
		Assert.Equal(15, PlayerData.instance.stars);
		Assert.True(Host.RunUntil(() => !patchPopup.shown && arrow.follow3DTransform == patch.transform, 5f));
		TapAt(patch.transform.position);
		Assert.Equal(1, PlayerData.instance.GetInventoryItem("3001").ownedNumber);

		// Fed to the bunny from the food bar, then the bunny finishes the den.
		Assert.True(Host.RunUntil(() => reach("FeedCarrot") && arrow.follow2DTransform == HUDManager.instance.rightButtons.foodBtn.transform, 5f));
		Assert.Equal(new[] { true, false, false, false, false }, Enabled(HUDManager.instance.rightButtons));
		GameStart.Tap(HUDManager.instance.rightButtons.foodBtn);
		Popup_ModeBar_Inventory food = Popup<Popup_ModeBar_Inventory>("ModeBar_Seed");
		Assert.True(food.shown && food.managerOption == "Plant");
		Assert.True(Host.RunUntil(() => arrow.follow2DTransform != null && arrow.follow2DTransform.name == "3001", 5f));
		Assert.True(Host.RunUntil(() => Vector2.Distance(camera.parentTransform.position, new Vector2(3f, -2.55f)) < 0.1f, 5f));
		Drag(HUDCamera.instance.camera.WorldToScreenPoint(arrow.follow2DTransform.position), Screen(hoppy.transform.position));
		Assert.Null(PlayerData.instance.GetInventoryItem("3001"));
		Assert.True(Host.RunUntil(() => reach("DigDenEnd"), 5f));
		Assert.False(food.shown);
		Assert.True(Host.RunUntil(() => Tutorial().initialDenTiles.TrueForAll(t => Zone.instance.GetTile((int)t.x, (int)t.y).digState == DigStateEnum.Rough), 20f));
		Assert.Equal(10f, hoppy.energy);
		CloseDialogs(2);
		// Levels 1 and 2, a popup each.
		Assert.Equal(2, PlayerData.instance.level);
		for (int level = 1; level <= 2; level++)
		{
			Assert.True(Host.RunUntil(() => Popup<Popup_Level_Up>("Level_Up").shown, 2f));
			Assert.Equal(level, Popup<Popup_Level_Up>("Level_Up").levelNum);
			GameStart.Tap(Popup<Popup_Level_Up>("Level_Up").transform.Find("Close"));
		}

		// The gem dig: the arrow points at it; the bunny lifted onto it goes to work.
		Assert.True(Host.RunUntil(() => reach("InteractGemDig"), 5f));
		Assert.True(MonoSingleton<QuestData>.instance.IsQuestComplete("702"));
		Furniture mine = PieceOf("2004");
		Assert.True(Host.RunUntil(() => arrow.gameObject.activeSelf && arrow.follow3DTransform == mine.transform, 2f));
		Assert.Equal(new[] { false, false, false, false, false }, Enabled(HUDManager.instance.rightButtons));
		Drag(Screen(hoppy.transform.position), Screen(mine.transform.position));
		Assert.Equal(mine, hoppy.interactFurniture);

		// Once the gem dig holds gems, one dialog, then the arrow at it; the player collects its gems.
		Assert.True(Host.RunUntil(() => reach("GemCollect"), 2f));
		Assert.True(Host.RunUntil(() => !MonoSingleton<SequentialPopupManager>.instance.IsInactive(), 60f));
		Assert.Single(MonoSingleton<SequentialPopupManager>.instance.itemQueue);
		CloseDialogs(1);
		Assert.True(Host.RunUntil(() => arrow.gameObject.activeSelf && arrow.follow3DTransform == mine.transform && mine.currentGems >= 1, 60f));
		int gems = PlayerData.instance.gems;
		TapAt(mine.transform.position + new Vector3(0.8f, 0f, 0f));
		GameStart.Tap(Popup<Popup_Furniture_Interacting>("Furniture_Interacting").buttonCollect);
		Assert.True(PlayerData.instance.gems > gems);

		// A visitor comes through the portal and walks into the den; three dialogs.
		Assert.True(Host.RunUntil(() => reach("PortalBunny"), 2f));
		CloseDialogs(1);
		Assert.True(Host.RunUntil(() => reach("FollowBunny"), 5f));
		Assert.True(Vector2.Distance(camera.parentTransform.position, new Vector2(14f, 1f)) < 0.5f);
		CloseDialogs(4);

		// The quest log: only its button is enabled and pointed at.
		Assert.True(Host.RunUntil(() => reach("QuestLog"), 2f));
		Assert.Equal(new[] { true, false, false, false }, Enabled(HUDManager.instance.leftButtons));
		Assert.True(Host.RunUntil(() => arrow.follow2DTransform == HUDManager.instance.leftButtons.questLogBtn.transform, 2f));
		ReadTheQuestLog();

		// A second carrot in the patch, which gives level 3.
		Assert.True(Host.RunUntil(() => reach("PlantCarrot2"), 5f));
		PlantACarrot(patch, arrow);

		// Shopping: the camera goes up to the store, whose model opens it; only the furnishing
		// category, then only the lesson's item, which the player buys.
		Assert.True(Host.RunUntil(() => reach("HowToShop"), 5f));
		Assert.True(MonoSingleton<QuestData>.instance.IsQuestComplete("269"));
		CloseDialogs(1);
		// Level 3 and the gems to shop with.
		Assert.Equal(3, PlayerData.instance.level);
		Assert.True(PlayerData.instance.gems >= 700);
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
		PlaceFromTheFurnitureBar(arrow, "5218", new Vector3(13f, -6f, 0f));
		CloseDialogs(2);

		// Breeding: the quest log, then the bunnies lifted onto the dance floor, which starts the dance.
		Assert.True(Host.RunUntil(() => reach("StartBreeding"), 2f));
		CloseDialogs(1);
		Assert.True(Host.RunUntil(() => arrow.follow2DTransform == HUDManager.instance.leftButtons.questLogBtn.transform, 2f));
		ReadTheQuestLog();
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

		// The gift: a mini trampoline.
		Assert.True(Host.RunUntil(() => reach("GetGiftFromPeck"), 2f));
		CloseDialogs(1);
		Assert.True(Host.RunUntil(() => Popup<Popup_Gift>("Gift").shown, 2f));
		GameStart.Tap(Popup<Popup_Gift>("Gift").transform.Find("OK"));
		Assert.Equal(1, PlayerData.instance.GetInventoryItem("5199").ownedNumber);

		// Another room, marked below the den and dug by the bunny rested for it; the patch takes no touch.
		Assert.True(Host.RunUntil(() => reach("DigAnotherRoom"), 5f));
		CloseDialogs(1);
		TapAt(patch.transform.position);
		Assert.False(food.shown);
		Assert.True(Host.RunUntil(() => arrow.follow2DTransform == HUDManager.instance.leftButtons.questLogBtn.transform, 5f));
		ReadTheQuestLog();
		Assert.True(Host.RunUntil(() => arrow.follow2DTransform == HUDManager.instance.rightButtons.digBtn.transform, 5f));
		GameStart.Tap(HUDManager.instance.rightButtons.digBtn);
		CloseDialogs(1);
		Assert.True(Host.RunUntil(() => Vector2.Distance(camera.parentTransform.position, new Vector2(9f, -4f)) < 0.1f, 5f));
		FSMBunny[] bunnies = Zone.instance.bunniesGroup.GetComponentsInChildren<FSMBunny>();
		System.Func<float> spent = () => System.Array.ConvertAll(bunnies, b => b.maxEnergy - b.energy).Sum();
		Assert.Equal(0f, spent());
		Drag(Screen(Tile(10f, 7f)), Screen(Tile(13f, 7f)));
		Host.RunFrame();
		Assert.True(digging.buttonGo.disabled);
		Drag(Screen(Tile(10f, 8f)), Screen(Tile(13f, 8f)));
		Host.RunFrame();
		Assert.False(digging.buttonGo.disabled);
		GameStart.Tap(digging.buttonGo);
		Assert.True(Host.RunUntil(() => Step() != "DigAnotherRoom", 20f));
		Assert.True(Tutorial().digRoomTiles.TrueForAll(t => Zone.instance.GetTile((int)t.x, (int)t.y).digState == DigStateEnum.Rough));
		// The three bunnies dig the eight tiles out between them, an energy a tile.
		Assert.Equal(8f, spent());
		Assert.True(MonoSingleton<QuestData>.instance.IsQuestComplete("573"));

		// The trampoline placed and bounced on.
		Assert.True(Host.RunUntil(() => reach("PlaceTramp"), 2f));
		CloseDialogs(1);
		Furniture tramp = PlaceFromTheFurnitureBar(arrow, "5199", new Vector3(13f, -4f, 0f));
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
		Assert.Equal(new[] { "StartTutorial", "ShowPortal", "NameBunny", "DigDenBegin", "OutOfEnergy", "PlantCarrot", "PickCarrot", "FeedCarrot", "DigDenEnd", "InteractGemDig", "GemCollect", "PortalBunny", "FollowBunny", "QuestLog", "PlantCarrot2", "HowToShop", "FindFurnitureInventory", "StartBreeding", "FinishBreeding", "BabyBunny", "GetGiftFromPeck", "DigAnotherRoom", "PlaceTramp", "InteractTramp", "Finish" }, steps);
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
	[Fact]
	public void TheGemCollectStepTellsOfTheMinedGemsOnceWhenSeveralPiecesHoldThem()
	{
		GameStart.Restart(null, true);
		SaveWithQuestsDone("697", "698", "699", "700", "701", "242", "243", "702", "245");
		PlayToMain();
		Assert.True(Host.RunUntil(() => Step() == "GemCollect", 5f));
		Furniture[] pieces = Zone.instance.furnitureGroup.GetComponentsInChildren<Furniture>();
		Assert.True(pieces.Length > 1);
		foreach (Furniture piece in pieces)
			piece.currentGems = 2;

		Host.RunFrames(3);

		Assert.Single(MonoSingleton<SequentialPopupManager>.instance.itemQueue, item => item.dialogText == LocalizationData.GetString("4356"));
	}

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
