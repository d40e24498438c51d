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
	public void ANewPlayersTutorialShowsThePortalThenNamesTheBunnyThenDigsTheDen()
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
		Assert.Equal(new[] { "StartTutorial", "ShowPortal", "NameBunny", "DigDenBegin", "OutOfEnergy" }, steps);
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
