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

	private static void TapWorld(Vector3 inScreen)
	{
		Host.Press(inScreen);
		Host.RunFrame();
		Host.Release();
		Host.RunFrame();
	}

	private static Vector3 OnScreen(Vector3 inWorld)
	{
		return MonoSingletonNoCreate<Camera_Underground>.instance.cam.WorldToScreenPoint(inWorld);
	}

	private static Vector3 OnScreen(float inX, float inRow)
	{
		return OnScreen(new Vector3(inX, -inRow, 0f));
	}

	// A touch pressed at the first point, moved a frame each tenth of the way to the others and
	// released at the last.
	private static void Drag(params Vector3[] inPoints)
	{
		Host.Press(inPoints[0]);
		Host.RunFrame();
		for (int i = 1; i < inPoints.Length; i++)
		{
			for (int step = 1; step <= 10; step++)
			{
				Host.Move(Vector3.Lerp(inPoints[i - 1], inPoints[i], step / 10f));
				Host.RunFrame();
			}
		}
		Host.Release();
		Host.RunFrame();
	}

	private static bool[] Enabled(HUD_ButtonGroup inGroup)
	{
		return System.Array.ConvertAll(inGroup.buttons, b => !b.disabled);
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
		TapWorld(OnScreen(bunny.transform.position));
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
		Drag(OnScreen(1f, 7f), OnScreen(8f, 7f));
		Assert.Equal(8, Zone.instance.digTiles.Count);
		Assert.True(Zone.instance.GetTile(6, 7).tag_Dig && !Zone.instance.GetTile(9, 7).tag_Dig);
		for (int x = 1; x <= 8; x++)
			TapWorld(OnScreen(x, 8f));
		TapWorld(OnScreen(8f, 8f));
		Assert.True(digging.buttonGo.disabled);
		TapWorld(OnScreen(8f, 8f));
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
		TapWorld(OnScreen(patch.transform.position));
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
		TapWorld(OnScreen(patch.transform.position));
		Popup_PlantPatch_Edit patchPopup = Popup<Popup_PlantPatch_Edit>("Object_PlantPatch");
		Assert.True(Host.RunUntil(() => arrow.follow2DTransform == patchPopup.buttonFinishNow.transform, 5f));
		Assert.Equal(PlantPatchCurrentState.GrowingPlant, patch.state);
		GameStart.Tap(patchPopup.buttonFinishNow);
		GameStart.Tap(HUDManager.instance.GetPopupPrefabWithName("YesNo_Dialog").transform.Find("Yes"));
		Assert.Equal(PlantPatchCurrentState.Grown, patch.state);
		Assert.Equal(10, PlayerData.instance.stars);
		Assert.True(Host.RunUntil(() => !patchPopup.shown && arrow.follow3DTransform == patch.transform, 5f));
		TapWorld(OnScreen(patch.transform.position));
		Assert.Equal(1, PlayerData.instance.GetInventoryItem("3001").ownedNumber);

		// Fed to the bunny from the food bar, then the bunny finishes the den.
		Assert.True(Host.RunUntil(() => reach("FeedCarrot") && arrow.follow2DTransform == HUDManager.instance.rightButtons.foodBtn.transform, 5f));
		Assert.Equal(new[] { true, false, false, false, false }, Enabled(HUDManager.instance.rightButtons));
		GameStart.Tap(HUDManager.instance.rightButtons.foodBtn);
		Assert.True(seeds.shown && seeds.managerOption == "Plant");
		Assert.True(Host.RunUntil(() => arrow.follow2DTransform != null && arrow.follow2DTransform.name == "3001", 5f));
		Assert.True(Host.RunUntil(() => Vector2.Distance(MonoSingletonNoCreate<Camera_Underground>.instance.parentTransform.position, new Vector2(3f, -2.55f)) < 0.1f, 5f));
		Drag(HUDCamera.instance.camera.WorldToScreenPoint(arrow.follow2DTransform.position), OnScreen(bunny.transform.position));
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

	[Fact]
	public void OnAReloadStepsWhoseQuestIsCompleteAreSkippedAndTheDebugPanelsSkipEndsTheTutorial()
	{
		GameStart.Restart(null, true);
		QuestStateList quests = new QuestStateList();
		foreach (string quest in new[] { "697", "698" })
			quests.serializableItems[quests.serializableItems.Count + 1] = new QuestState { guid = quests.serializableItems.Count + 1, defID = quest, progress = 1, isCompleted = true };
		GlobalState state = new GlobalState { bvId = "ann", saveAlias = "Ann", gameData = new GameState { questList = quests } };
		state.playerData = new PlayerDataObj { stars = 3, inventory = new InventoryList(), bugCollectionList = new BugCollectionList() };
		new GameObject("Save").AddComponent<SaveLoadManager>().SaveGlobalState(state);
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
}
