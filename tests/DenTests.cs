/*
 * Plays the den from a hand-built GameState. Each test saves a GlobalState, boots to the main menu
 * and taps Play, then acts through screen-space touches made from tile coordinates and HUD
 * positions. Tiles are addressed as (x, row), and world y is minus the row. Replay and Restart
 * leave Main so that the state is saved, and Restart also reboots on the same data path. What
 * survived is then read back from the live objects or reloaded from disk. Every test ends by
 * checking that Host recorded no exceptions.
 */
using System.Collections.Generic;
using System.Linq;
using BVModels;
using UnityEngine;
using Xunit;

/// <summary>
/// The den, played from a saved state: touches on the world camera and the HUD, frames run.
/// </summary>
public class DenTests
{
	private static FurnitureState State(int guid, string defID, float x, float row)
	{
		// The row is negated because world y runs downward as rows grow. The identity rotation is
		// set through w = 1.
		return new FurnitureState { guid = guid, furnitureDefID = defID, tilePos = new BVVector3(x, -row, 0f), rotation = new BVQuaternion { w = 1f } };
	}

	private static GameState Den(params FurnitureState[] pieces)
	{
		// The last assigned GUID is 20, above the furniture guids these tests save (1 to 9). All
		// the lists the boot reads are set up, even when no pieces are given.
		GameState game = new GameState { guidControl = new GuidControl { lastAssignedGUID = 20 }, furnitureList = new FurnitureStateList(), danceFloorList = new DanceFloorStateList() };
		foreach (FurnitureState piece in pieces)
			game.furnitureList.serializableItems[piece.guid] = piece;
		return game;
	}

	private static void Boot(GameState game, int gems = 100, int stars = 0, params string[] owned)
	{
		// With no time away, nothing is credited for time spent closed.
		BootAfter(0, game, gems, stars, owned);
	}

	// Boots on a state saved secondsAway before now.
	private static void BootAfter(double secondsAway, GameState game, int gems = 100, int stars = 0, params string[] owned)
	{
		GameStart.Restart();
		// lastSystemTime is set back by secondsAway, so the boot credits that much time away. For
		// example, 600 gives ten minutes.
		GlobalState state = new GlobalState { bvId = "ann", saveAlias = "Ann", socialId = "1001", gameData = game, lastSystemTime = secondsAway > 0 ? EpochUtils.getNowUTCSeconds() - secondsAway : 0 };
		state.socialAccounts = new Dictionary<string, SocialAccount> { { "fb", new SocialAccount("fb", "1001", "Ann") } };
		state.playerData = new PlayerDataObj { gems = gems, stars = stars, tutorialCompleted = true, inventory = new InventoryList(), bugCollectionList = new BugCollectionList() };
		// Repeated defIDs become one inventory item with their count. Passing "2001", "2001" gives
		// one entry with ownedNumber 2.
		foreach (string defID in owned.Distinct())
			state.playerData.inventory.serializableItems.Add(new InventoryItemObj { defID = defID, ownedNumber = owned.Count(d => d == defID) });
		new GameObject("Save").AddComponent<SaveLoadManager>().SaveGlobalState(state);
		Assert.True(GameStart.BootToMainMenu());
		PlayToMain();
	}

	private static void PlayToMain()
	{
		GameStart.Tap(GameObject.Find("MainMenu/MainMenuButtons/Play").transform);
		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.Main), 30f));
		// The extra frames let the freshly spawned pieces settle before the test touches them.
		Host.RunFrames(3);
	}

	// Leaves Main for the main menu (the state is saved) and plays again.
	private static void Replay()
	{
		SceneControl.LoadScene(TTScene.MainMenu);
		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.MainMenu), 30f));
		PlayToMain();
	}

	// Quits (the state is saved as Main is left) and starts again on the same device.
	private static void Restart()
	{
		SceneControl.LoadScene(TTScene.MainMenu);
		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.MainMenu), 30f));
		GameStart.Restart(Host.persistentDataPath);
		Assert.True(GameStart.BootToMainMenu());
		PlayToMain();
	}

	private static Vector3 World(float x, float row)
	{
		// Maps a tile coordinate to the screen through the underground camera. The result depends
		// on where that camera is at the time of the call.
		return MonoSingletonNoCreate<Camera_Underground>.instance.cam.WorldToScreenPoint(new Vector3(x, -row, 0f));
	}

	private static Vector3 Hud(Component inTarget)
	{
		return HUDCamera.instance.camera.WorldToScreenPoint(inTarget.transform.position);
	}

	private static void Drag(Vector3 from, Vector3 to)
	{
		// The drag passes through a midpoint, a frame apart at each step, so the input sees
		// movement before the release. Frames also run after the release so the drop is handled.
		Host.Press(from);
		Host.RunFrame();
		Host.Move(Vector3.Lerp(from, to, 0.5f));
		Host.RunFrame();
		Host.Move(to);
		Host.RunFrames(2);
		Host.Release();
		Host.RunFrames(3);
	}

	private static void TapAt(Vector3 screen)
	{
		Host.Press(screen);
		Host.RunFrame();
		Host.Release();
		Host.RunFrames(2);
	}

	private static Popup Popup(string name)
	{
		return HUDManager.instance.GetPopupPrefabWithName(name);
	}

	private static void TapButton(string popup, string button)
	{
		Assert.True(Popup(popup).shown);
		// The button is matched by name among the popup's children. First throws if there is none,
		// which fails the test.
		GameStart.Tap(Popup(popup).GetComponentsInChildren<Button>().First(b => b.name == button));
		Host.RunFrames(2);
	}

	private static Furniture Piece(int guid)
	{
		// This reads the static cache of live pieces by guid, so it reflects the current scene
		// after a Replay or Restart.
		return FurnitureDataControl.furnitureLookUpCache[guid];
	}

	private static FSMBunny Bunny(string defID, float energy, int experience = 0)
	{
		GameObject bunny = new GameObject("Bunny" + defID);
		bunny.AddComponent<SimpleStateMachine>();
		Animation animation = bunny.AddComponent<Animation>();
		// Empty clips with these names let the state machine play them and let IsPlaying be
		// checked.
		foreach (string clip in new[] { "idle", "sit", "gem", "read" })
			animation.AddClip(new AnimationClip(), clip);
		FSMBunny fsm = bunny.AddComponent<FSMBunny>();
		fsm.itemDef = MonoSingleton<ItemData>.instance.GetItemDefWithDefID(defID);
		fsm.energy = energy;
		fsm.experience = experience;
		// The bunny is registered with the bunny data manager just as a spawned one would be.
		BunnyDataControl.instance.dataManager.addChild(fsm);
		return fsm;
	}

	private static Dictionary<int, FurnitureState> SavedFurniture()
	{
		// Flushing first makes the reload from disk show the state just changed.
		MonoSingleton<DataStateControl>.instance.flushSaveStatesToDisk();
		return MonoSingletonNoCreate<SaveLoadManager>.instance.LoadGlobalState("ann").globalState.gameData.furnitureList.serializableItems;
	}

	[Fact]
	public void APieceDraggedFromTheModeBarTakesAllowedTilesAndARejectedNewOneGoesBackToTheInventory()
	{
		// The two owned armchairs allow two drags from the mode bar. The first drag is placed and
		// the second is rejected.
		Boot(Den(), 100, 0, "2001", "2001");
		HUDManager.instance.ShowPopup("ModeBar_Furniture");
		Popup bar = Popup("ModeBar_Furniture");

		Drag(Hud(bar), World(5f, 5f));
		Assert.Empty(Host.exceptions);

		Furniture placed = Zone.instance.furnitureGroup.GetComponentsInChildren<Furniture>().Single();
		Assert.Equal(new Vector3(5f, -5f, 0f), placed.transform.position);
		// Tiles 3 to 7 of row 5 are read. The armchair at x = 5 takes tiles 4, 5 and 6.
		Assert.Equal(new[] { 0, 1, 1, 1, 0 }, Enumerable.Range(3, 5).Select(x => Zone.instance.GetTile(x, 5).furnitureCount));
		Assert.True(MonoSingleton<QuestData>.instance.GetQuestDefWithDefID("602").isCompleted);
		Assert.Equal("2001", SavedFurniture()[placed.guid].furnitureDefID);
		Assert.True(bar.shown && bar.gameObject.activeSelf);

		// Row 9 is undug ground, so the new piece is refused and its armchair is returned. Of the
		// two owned, one is placed and one is back, leaving ownedNumber 1.
		Drag(Hud(bar), World(5f, 9f));

		Assert.Single(Zone.instance.furnitureGroup.GetComponentsInChildren<Furniture>());
		Assert.Equal(1, PlayerData.instance.GetInventoryItem("2001").ownedNumber);
		Assert.Empty(Host.exceptions);
	}

	[Theory]
	[InlineData(9f, 5f)]  // the tiles of another piece
	[InlineData(5f, 9f)]  // ground not dug
	[InlineData(5f, 1f)]  // the top rows
	[InlineData(5f, -1f)] // the sky
	public void APlacedPieceDroppedWhereItCannotGoSnapsBack(float x, float row)
	{
		// Piece 2 at x = 9 holds the tiles the first case drops on.
		Boot(Den(State(1, "2001", 5f, 5f), State(2, "2002", 9f, 5f)));

		Drag(World(5f, 5f), World(x, row));

		Assert.Equal(new Vector3(5f, -5f, 0f), Piece(1).transform.position);
		// After the snap back, the reject icon is hidden again and the piece's tiles keep their
		// count of 1.
		Assert.False(HUDManager.instance.globalIconRejectDrag.activeSelf);
		Assert.Equal(1, Zone.instance.GetTile(5, 5).furnitureCount);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void APieceReturnsToTheInventoryOrIsSoldAfterYesButAMineStays()
	{
		// Piece 3 is the mine, at a half-tile position.
		Boot(Den(State(1, "2001", 3f, 5f), State(2, "2002", 9f, 5f), State(3, "2004", 12.5f, 8.5f)), 100);

		TapAt(World(3f, 5f));
		TapButton("Furniture_Edit", "ReturnToInventory");
		TapAt(World(9f, 5f));
		TapButton("Furniture_Edit", "Sell");
		Host.RunFrames(2);
		// Selling waits for the Yes of the confirm dialog, so no gems are paid yet.
		Assert.Equal(100, PlayerData.instance.gems);
		GameStart.Tap(Popup("YesNo_Dialog").transform.Find("Yes"));
		Host.RunFrames(2);

		Assert.Equal(1, PlayerData.instance.GetInventoryItem("2001").ownedNumber);
		Assert.Null(PlayerData.instance.GetInventoryItem("2002"));
		// The piece 2002 sold for 30: the gems go from 100 to 130, and its sold count becomes 1.
		Assert.Equal(130, PlayerData.instance.gems);
		Assert.Equal(1f, CountData.instance.GetCount("2002", CountType.FurnitureSold));
		Assert.Equal(new[] { 3 }, SavedFurniture().Keys);
		Assert.Equal(0, Zone.instance.GetTile(9, 5).furnitureCount);

		// The mine is called directly because the edit popup is not used for it. It must stay in
		// the cache and in the den.
		Piece(3).ReturnToInventory();
		Host.RunFrame();
		Assert.NotNull(Piece(3));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TheEditPopupsSliderRotatesThePieceAndTheRotationIsSavedAndRestored()
	{
		Boot(Den(State(1, "2001", 5f, 5f)));
		TapAt(World(5f, 5f));
		Slider_Rotation slider = ((Popup_Furniture_Edit)Popup("Furniture_Edit")).sliderRotation;

		// A 75-pixel drag along the slider turns the piece to 135 degrees.
		Drag(Hud(slider), Hud(slider) + new Vector3(75f, 0f, 0f));

		Assert.Equal(135f, Piece(1).gameRotation, 3);
		Replay();
		Assert.Equal(135f, Piece(1).gameRotation, 3);
		// After Replay, the restored rotation is applied to the transform as well as to
		// gameRotation.
		Assert.Equal(135f, Piece(1).transform.eulerAngles.y, 1);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TheDanceFloorsSpeedUpgradeCostsItsLevelsPriceWhenAfforded()
	{
		// The player starts with 0 gems and 60 stars.
		Boot(Den(State(1, "2005", 6f, 5f)), 0, 60);
		DanceFloor floor = (DanceFloor)Piece(1);
		Drag(World(6f, 5f), World(10f, 5f));
		Assert.True(floor.GetComponent<Rigidbody>().isKinematic); // as its prefab has it, after the drag
		// Moving a piece shows two OK tips, and each must be dismissed before the floor can be
		// tapped again.
		for (int i = 0; i < 2; i++) // the two tips on moving furniture
		{
			GameStart.Tap(Popup("OK_Dialog").transform.Find("OK"));
			Host.RunFrames(2);
		}
		TapAt(World(10f, 5f));

		// The stars after each try go 60 to 59 to 9 to 9: level 1 costs 1, level 2 costs 50, and
		// the third try cannot be paid, so nothing changes.
		foreach (int stars in new[] { 59, 9, 9 })
		{
			TapButton("Furniture_Edit", "UpgradeSpeedConfirmation");
			GameStart.Tap(Popup("YesNo_Dialog").transform.Find("Yes"));
			Host.RunFrames(2);
			Assert.Equal(stars, PlayerData.instance.stars);
		}
		Assert.Equal(2, floor.upgradeSpeedLevel);
		// Each fill shows one bought level, so level 2 lights the first two of three.
		Assert.Equal(new[] { true, true, false }, ((Popup_Furniture_Edit)Popup("Furniture_Edit")).upgradeSpeedFills.Select(f => f.activeSelf));

		Restart();
		Assert.Equal(2, ((DanceFloor)Piece(1)).upgradeSpeedLevel);
		Assert.Equal(9, PlayerData.instance.stars);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ShortOfStarsTheSpeedUpgradeOffersThePacksAndAsksAgainOnceOneIsPaid()
	{
		Boot(Den(State(1, "2005", 6f, 5f)), 0, 0);
		TapAt(World(6f, 5f));
		Popup_Upsell upsell = (Popup_Upsell)Popup("Upsell");
		// The first pass closes the upsell without paying, and no confirm appears. The second pass
		// completes the purchase, after which the upgrade is asked for again.
		foreach (bool paid in new[] { false, true })
		{
			TapButton("Furniture_Edit", "UpgradeSpeedConfirmation");
			GameStart.Tap(Popup("YesNo_Dialog").transform.Find("Yes"));
			Host.RunFrames(2);
			Assert.True(upsell.shown);
			// With 0 stars, a level costing 1 is one short.
			Assert.Equal("Not enough Stars! You need 1 more.", upsell.labelDialogText.text);
			Button_Upsell[] rows = upsell.scroller.buttonsGroup.GetComponentsInChildren<Button_Upsell>();
			Assert.Equal(new[] { "500 Stars", "1,200 Stars", "100 Gems" }, rows.Select(r => r.labelName.text));
			if (paid)
				Unibill.UnibillHost.CompleteNextPurchase();
			GameStart.Tap(rows[0]);
			Host.RunFrames(2);
			Assert.Equal(paid, Popup("YesNo_Dialog").shown);
		}

		GameStart.Tap(Popup("YesNo_Dialog").transform.Find("Yes"));
		Host.RunFrames(2);
		// 500 stars from the pack, less the level's 1, leaves 499.
		Assert.Equal(499, PlayerData.instance.stars);
		Assert.Equal(1, ((DanceFloor)Piece(1)).upgradeSpeedLevel);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AFloorAtTopSpeedCannotBeUpgradedButASlowerOneSelectedNextCan()
	{
		GameState den = Den(State(1, "2005", 4f, 5f), State(2, "2005", 10f, 5f));
		// The packed state given here puts floor 1 at top speed, while floor 2 keeps its default.
		den.danceFloorList.serializableItems[1] = new DanceFloorState { guid = 1, state = 3 << 19 };
		Boot(den);
		// Both floors share one edit popup, so the same button reflects whichever floor was tapped
		// last.
		Button upgrade = ((Popup_Furniture_Edit)Popup("Furniture_Edit")).upgradeSpeedButton;

		TapAt(World(4f, 5f));
		Assert.True(upgrade.disabled);
		TapAt(World(10f, 5f));
		Assert.False(upgrade.disabled);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ASavedPieceSpawnsFromItsItemAndStateAndLandsWithItsDustCloud()
	{
		FurnitureState saved = State(7, "2001", 5f, 5f);
		saved.gameRotation = 90f;
		saved.currentGems = 3;
		Boot(Den(saved));
		Furniture piece = Piece(7);

		// The mesh name comes from the item definition, and currentGems from the saved state.
		Assert.Equal(new object[] { 7, "Armchair", 3.0, true }, new object[] { piece.guid, piece.mesh.name, piece.currentGems, piece.wasReleasedFromInventory });
		Assert.Equal(MonoSingleton<ItemData>.instance.GetItemDefWithDefID("2001").furnitureColorDef.color, piece.mesh.GetComponent<Renderer>().material.GetColor("_Color1"));
		Assert.Equal(Zone.instance.shadowGroup, piece.shadowObject.transform.parent);
		// The piece at x = 5 spans tiles 4 to 6, so tile 4 counts it.
		Assert.Equal(1, Zone.instance.GetTile(4, 5).furnitureCount);

		GameObject floor = new GameObject("Floor") { tag = "Floors" };
		// A collision with an object tagged Floors, at a downward speed of 4, stands in for the
		// landing. It should spawn one dust cloud and complete quest 602.
		piece.OnCollisionEnter(new Collision { transform = floor.transform, relativeVelocity = new Vector3(0f, -4f, 0f) });

		Assert.Single(MonoSingleton<FXManager>.instance.GetComponentsInChildren<ParticleSystem>(), p => p.name.StartsWith("Furniture_Dust_Cloud"));
		Assert.True(MonoSingleton<QuestData>.instance.GetQuestDefWithDefID("602").isCompleted);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ABunnyTakesASeatAndIsEjectedFromTheInteractingPopupWhoseRowShowsItsEnergy()
	{
		Boot(Den(State(1, "2002", 5f, 5f)));
		Furniture bed = Piece(1);
		FSMBunny bunny = Bunny("1001", 50f);

		// Index 0 is the first seat of the bed.
		bunny.StartFurnitureInteract(bed, 0);
		Host.RunFrame();

		Assert.True(bed.isInteracting);
		Assert.True(MonoSingleton<QuestData>.instance.GetQuestDefWithDefID("604").isCompleted);
		Assert.True(bed.mesh.GetComponent<Animation>().IsPlaying("interact"));
		Assert.True(bunny.GetComponent<Animation>().IsPlaying("sit"));
		TapAt(World(5f, 5f));
		Popup_Furniture_Interacting popup = (Popup_Furniture_Interacting)Popup("Furniture_Interacting");
		Assert.True(popup.shown);
		Button_BunnyInteractItem row = popup.bunnyUIList.Single();
		// The rate label shows the bed's 2 plus the bunny's own 1 as 3.0 a minute. Energy 50 fills
		// half of the bar.
		Assert.Equal("3.0 energy/min", row.labelGemsPerMinute.text);
		Assert.StartsWith("Energy: 50", row.labelEnergy.text);
		Assert.Equal(0.5f, row.progressEnergy.percentage, 2);

		// Tapping the bunny's row ejects it from the bed.
		GameStart.Tap(row);
		Host.RunFrames(2);

		Assert.Equal(0, bed.InteractCount());
		// The sequence is moved on by hand here so that the interaction ends before the checks
		// below.
		bed.IncrementInteractSequenceID(); // ends with no seat taken
		Assert.Null(bunny.interactFurniture);
		Assert.False(popup.shown);
		Assert.True(bed.mesh.GetComponent<Animation>().IsPlaying("idle"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ABunnyLiftedOntoABedPlaysTheSeatsStillClip()
	{
		GameState den = Den(State(1, "2002", 5f, 5f));
		den.bunnyList = new BunnyStateList();
		den.bunnyList.serializableItems[3] = new BunnyState { guid = 3, bunnyDefID = "1001", energy = 50f, position = new BVVector3(9f, -5f, 0f), interactFurnitureGuid = -1 };
		Boot(den);
		FSMBunny bunny = Zone.instance.bunniesGroup.GetComponentInChildren<FSMBunny>();

		// Dropping the saved bunny onto the bed's tile seats it. That needs no call to
		// StartFurnitureInteract.
		Drag(World(9f, 5f), World(5f, 5f));

		Assert.Same(Piece(1), bunny.interactFurniture);
		Assert.True(bunny.GetComponent<Animation>().IsPlaying("sit"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AMineWorksOnceDugAndItsBunnysGemsBuildUpToItsCapForCollect()
	{
		// The mine at 10.5, 8.5 covers tiles 10 to 11 in rows 8 to 9, which are undug, so its
		// collider is still off.
		Boot(Den(State(1, "2004", 10.5f, 8.5f)), 0);
		Furniture mine = Piece(1);
		Assert.False(mine.boxCollider.enabled);
		foreach (ZoneGridElement tile in new[] { Zone.instance.GetTile(10, 8), Zone.instance.GetTile(11, 8), Zone.instance.GetTile(10, 9), Zone.instance.GetTile(11, 9) })
			tile.setToRoughDugState();
		// Once all four tiles are dug, one frame switches the collider on.
		Host.RunFrame();
		Assert.True(mine.boxCollider.enabled);

		FSMBunny bunny = Bunny("1003", 100f, 500);
		bunny.StartFurnitureInteract(mine, 0);
		// At a multiplier of 60, each real second counts as a game minute. Two seconds at 7.5 gems
		// a minute give about 15.
		MonoSingleton<DayCycleManager>.instance.timeMultiplier = 60f;
		Host.RunSeconds(2f);
		// Rex: gem multiplier 2, ×1.25 digging, ×1.5 at level 5: 7.5 of the mine's 2 gems a minute.
		Assert.InRange(mine.currentGems, 14.0, 16.0);
		Assert.Contains(MonoSingletonNoCreate<AudioManager>.instance.fadeItems, f => f.soundName == "Gem Dig");
		Host.RunSeconds(10f);
		// Ten more game minutes would give 75 more gems, but the mine stops at its cap of 40.
		Assert.Equal(40.0, mine.currentGems);

		TapAt(World(10.5f, 8.5f));
		TapButton("Furniture_Interacting", "Collect");

		Assert.Equal(40, PlayerData.instance.gems);
		// Collecting moves all 40 into the player's gems and empties the mine.
		Assert.True(mine.currentGems < 1.0);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TimeAwayCreditsEnergyToBunniesOnABedAndGemsFromAMineUntilItsBunnyTires()
	{
		GameState den = Den(State(1, "2002", 5f, 5f), State(2, "2004", 10.5f, 4.5f));
		den.bunnyInteractingList = new BunnyInteractingList();
		den.bunnyInteractingList.serializableItems[3] = new BunnyState { guid = 3, bunnyDefID = "1001", energy = 10f, position = new BVVector3(5f, -5f, 0f), interactFurnitureGuid = 1 };
		den.bunnyInteractingList.serializableItems[4] = new BunnyState { guid = 4, bunnyDefID = "1003", energy = 10f, position = new BVVector3(10.5f, -4.5f, 0f), interactFurnitureGuid = 2 };
		// The save is dated 600 s before now, so both seated bunnies are credited ten minutes.
		BootAfter(600, den);
		FSMBunny[] bunnies = Zone.instance.bunniesGroup.GetComponentsInChildren<FSMBunny>();
		FSMBunny resting = bunnies.Single(b => b.guid == 3), digging = bunnies.Single(b => b.guid == 4);

		// The bed gives 2 and the Lop its own 1 a minute; the Rex digs 200 s on 10 energy at 3 a
		// minute for 5 gems a minute, then rests the other 400 s at 0.5 a minute.
		Assert.Equal(40f, resting.energy, 1);
		Assert.Equal(16.67, Piece(2).currentGems, 1);
		Assert.Equal(3.33f, digging.energy, 1);
	}

	[Theory]
	[InlineData("2001", 0f, 2f)]  // gems: uses 2 energy a minute
	[InlineData("2002", 1f, 3f)]  // a bed: gives 2 a minute, with the bunny's own 1
	[InlineData("2005", 1f, 0f)]  // neither
	public void EnergyPerFurnitureForHalfAMinuteAtDoubleSpeed(string defID, float standardGain, float energy)
	{
		Boot(Den());
		// At double speed, 30 s counts as one minute, so each rate in the cases below comes out as
		// its value for one minute.
		MonoSingleton<DayCycleManager>.instance.timeMultiplier = 2f;

		Assert.Equal(energy, EnergyCalculations.calculateAmountOfEnergyTransferredFromSeconds(30f, defID, standardGain), 4);
	}

	private static float[] Alphas(List<GameObject> rows, int row)
	{
		GameObject rowObject = rows.Single(r => r.transform.position.y < -row + 0.5f && r.transform.position.y > -row - 0.5f);
		// One vertex colour is taken in every eight, and the assertions read the result as one
		// alpha per tile of the row.
		return rowObject.GetComponent<MeshFilter>().mesh.colors.Where((c, i) => i % 8 == 0).Select(c => c.a).ToArray();
	}

	[Fact]
	public void TheGridOverlayHighlightsEachTileByModeAndItsRowsFollowTheCamera()
	{
		Boot(Den(State(1, "2001", 5f, 5f)));
		GridSelectManager grid = MonoSingleton<GridSelectManager>.instance;
		Zone.instance.SetInteractMode(InteractMode.Fill);
		grid.ShowGrid();

		Assert.All(grid.gridFillRowInstObjs, r => Assert.True(r.activeSelf));
		Assert.All(grid.gridDigRowInstObjs, r => Assert.False(r.activeSelf));
		// Free dug tiles 3 and 7 get 0.5, and the tiles under the armchair get 0.
		Assert.Equal(new[] { 0.5f, 0f, 0f, 0f, 0.5f }, Alphas(grid.gridFillRowInstObjs, 5).Skip(3).Take(5));
		Assert.Equal(0.5f, Alphas(grid.gridDigRowInstObjs, 8)[5]);
		Assert.Equal(0.25f, Alphas(grid.gridWallpaperRowInstObjs, 5)[0]);
		Assert.Equal(0f, Alphas(grid.gridWallpaperRowInstObjs, 8)[0]);
		// Undug rows get a background chunk from the atlas band of their row: row 8 the top band.
		Mesh chunk = Zone.instance.gridBackgroundChunksGroup.Cast<Transform>().First(t => t.position.y == -8f).GetComponent<MeshFilter>().mesh;
		Assert.Equal(1f, chunk.uv[0].y, 2);

		Camera camera = MonoSingletonNoCreate<Camera_Underground>.instance.cam;
		// Moving the camera down six units must move the overlay rows with it by the next frame.
		camera.transform.position += new Vector3(0f, -6f, 0f);
		Host.RunFrame();

		// After the move, dig rows 11 onward sit at rows 16, 17 and 18.
		Assert.Equal(new[] { 16f, 17f, 18f }, grid.gridDigRowInstObjs.Skip(11).Select(r => -r.transform.position.y));
		Assert.Equal(0.5f, Alphas(grid.gridDigRowInstObjs, 18)[0]);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void APieceHeldAtTheBottomThenTopEdgeScrollsTheViewAndEveryRowInViewHasItsOverlayRow()
	{
		Boot(Den(State(1, "2001", 5f, 5f)));
		Camera camera = MonoSingletonNoCreate<Camera_Underground>.instance.cam;
		GridSelectManager grid = MonoSingleton<GridSelectManager>.instance;
		// The bottom point keeps the piece's screen x and lies 20 pixels from the bottom edge.
		Vector3 bottom = new Vector3(World(5f, 5f).x, 20f, 0f);
		Host.Press(World(5f, 5f));
		Host.RunFrame();
		Host.Move(Vector3.Lerp(World(5f, 5f), bottom, 0.5f));
		Host.RunFrame();
		foreach (float edge in new[] { 20f, Screen.height - 20f })
		{
			Host.Move(new Vector3(bottom.x, edge, 0f));
			// The camera must reach the far row in each direction within 5 s of holding the piece
			// at that edge.
			Assert.True(Host.RunUntil(() => edge < 60f ? camera.transform.position.y <= -14.5f : camera.transform.position.y >= -5f, 5f));
			int topRow = Mathf.RoundToInt(-camera.transform.position.y - camera.orthographicSize);
			// The view is 13 rows from the top row, without the rows the grid ignores at the top.
			HashSet<int> inView = Enumerable.Range(topRow, 13).Where(r => r >= grid.ignoreTopRowCount).ToHashSet();
			Assert.Contains(edge < 60f ? 15 : 1, inView);
			// Every overlay row must lie within the view.
			Assert.Subset(grid.gridDigRowInstObjs.Select(r => Mathf.RoundToInt(-r.transform.position.y)).ToHashSet(), inView);
		}
		Host.Release();
		Host.RunFrames(2);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TilesMarkedForDiggingAreSavedAndRestoredOnlyInTheOwnDen()
	{
		// A mark saved for a tile the grid no longer has comes before the mark of tile (4, 9).
		GameState den = Den();
		den.zoneTaggedList = new ZoneGridTaggedList();
		den.zoneTaggedList.serializableItems[999] = new ZoneGridTag { guid = 999, position = new BVVector3(0f, 99f, 0f) };
		den.zoneTaggedList.serializableItems[149] = new ZoneGridTag { guid = 149, position = new BVVector3(4f, 9f, 0f) };
		Boot(den);
		Assert.True(Zone.instance.GetTile(4, 9).tag_Dig);
		ZoneGridElement tile = Zone.instance.GetTile(5, 9);
		tile.tag_Dig = true;
		// The new mark is added both on the tile and to the zone's list, as the game keeps both.
		Zone.instance.digTiles.Add(tile);

		Replay();

		Assert.Equal(new[] { 4f, 5f }, Zone.instance.digTiles.Select(t => t.position.x).OrderBy(x => x));
		Assert.True(Zone.instance.GetTile(5, 9).tag_Dig);
		ZoneGridTaggedList saved = (ZoneGridTaggedList)GlobalDataControl.instance.dataManager.zoneTaggedDataManager.getData();
		// Visiting another player's den must not restore this player's marks, so setting the saved
		// data there leaves the list empty.
		UserControl.socialAccountOfPlayerBeingVisited = new SocialAccount("fb", "2002", "Bob");
		GlobalDataControl.instance.dataManager.zoneTaggedDataManager.setData(saved);
		Assert.Empty(GlobalDataControl.instance.dataManager.zoneTaggedDataManager.voItems.serializableItems);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void FurnitureAndTheDanceFloorsPackedStateComeBackAfterARestart()
	{
		Boot(Den(State(1, "2001", 3f, 5f), State(2, "2005", 8f, 5f)));
		DanceFloor floor = (DanceFloor)Piece(2);
		// The floor is set breeding, with a track and a species, before the flush.
		floor.state = DanceFloorStateEnum.Breeding;
		floor.timeSinceStartedBreeding = 12.3;
		floor.musicTrackID = 5;
		floor.nSpeciesDef = BreedData.instance.GetSpeciesDefWithID("S1");
		MonoSingleton<DataStateControl>.instance.flushSaveStatesToDisk();
		DanceFloorState packed = MonoSingletonNoCreate<SaveLoadManager>.instance.LoadGlobalState("ann").globalState.gameData.danceFloorList.serializableItems[2];
		// The literal is marked unchecked because its sign bit is set. The floor's fields must
		// pack into exactly this value.
		Assert.Equal(unchecked((int)0xA800000D), packed.state);

		string data = Host.persistentDataPath;
		GameStart.Restart(data);
		Assert.True(GameStart.BootToMainMenu());
		PlayToMain();

		Assert.Equal("2001", Piece(1).itemDef.defID);
		floor = (DanceFloor)Piece(2);
		Assert.Equal(new object[] { DanceFloorStateEnum.Breeding, 5, "S1" }, new object[] { floor.state, floor.musicTrackID, floor.nSpeciesDef.defID });
		// The breeding time is restored and has kept running through the restart, so it lands
		// above the 12.3 that was saved.
		Assert.InRange(floor.timeSinceStartedBreeding, 13.0, 20.0);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void DugAndHalfDugTilesAndTheirMarksComeBackAfterARestart()
	{
		GameState den = Den();
		den.bunnyList = new BunnyStateList();
		// Bunny 4708 has full energy, and it digs the marked tiles.
		den.bunnyList.serializableItems[5] = new BunnyState { guid = 5, bunnyDefID = "4708", energy = 100f, position = new BVVector3(2f, -6f, 0f), interactFurnitureGuid = -1 };
		Boot(den);
		GameStart.Tap(HUDManager.instance.rightButtons.digBtn);
		TapAt(World(2f, 7f));
		TapAt(World(2f, 8f));
		TapButton("ModeBar_Digging", "Go");
		ZoneGridElement dug = Zone.instance.GetTile(2, 7), half = Zone.instance.GetTile(2, 8);
		// The wait ends with row 7 dug and row 8 only partly dug.
		Assert.True(Host.RunUntil(() => dug.digState == DigStateEnum.Rough && half.hp < 1f, 20f));

		Restart();
		dug = Zone.instance.GetTile(2, 7);
		half = Zone.instance.GetTile(2, 8);
		Assert.Equal(new object[] { DigStateEnum.Rough, 0f, false }, new object[] { dug.digState, dug.hp, dug.aStarObstacle });
		Assert.Equal(DigStateEnum.Dig, half.digState);
		Assert.InRange(half.hp, 0.01f, 0.99f);
		// Only the half-dug tile stays in the list of tiles to dig.
		Assert.Equal(new[] { half }, Zone.instance.digTiles);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void APlantedPatchGrowsOnAfterARestart()
	{
		Boot(Den());
		PlantPatch patch = Zone.instance.plantPatchesGroup.GetComponentInChildren<PlantPatch>();
		// Tapping the patch at (10, 1) opens the seed bar.
		TapAt(World(10f, 1f));
		GameStart.Tap(((Popup_ModeBar_Inventory)Popup("ModeBar_Seed")).scroller.buttonsGroup.Find("3001"));
		Host.RunFrames(10);
		float grown = patch.timeSincePlanted;

		Restart();
		patch = Zone.instance.plantPatchesGroup.GetComponentInChildren<PlantPatch>();
		Assert.Equal(new object[] { PlantPatchCurrentState.GrowingPlant, "3001" }, new object[] { patch.state, patch.plantDef.defID });
		// The growth time is kept across the restart, within a second of what it was before.
		Assert.InRange(patch.timeSincePlanted, grown, grown + 1f);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void APlantSownBeforeACloseLongerThanItsGrowthTimeIsGrownOnReturn()
	{
		GameState den = Den();
		den.plantPatchList = new PlantPatchStateList();
		den.plantPatchList.serializableItems[1] = new PlantPatchState { guid = 1, plantDefId = "3001", growthTime = 120, timeSincePlanted = 10 };
		// 10 s already grown plus 200 s away is more than the 120 s growth time, so the plant is
		// grown.
		BootAfter(200, den);
		Assert.Equal(PlantPatchCurrentState.Grown, Zone.instance.plantPatchesGroup.GetComponentInChildren<PlantPatch>().state);
		TapAt(World(10f, 1f));
		// Tapping the grown patch puts the plant in the inventory.
		Assert.Equal(1, PlayerData.instance.GetInventoryItem("3001").ownedNumber);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ALaidEggWaitsOnItsFloorAfterARestartUntilItHatches()
	{
		GameState den = Den(State(2, "2005", 9f, 5f));
		// The packed state here reserves egg guid 9, which shows on the floor within three
		// seconds.
		den.danceFloorList.serializableItems[2] = new DanceFloorState { guid = 2, state = int.MinValue | 1799, speciesId = "S2", eggReservedGuid = 9 };
		Boot(den);
		DanceFloor floor = (DanceFloor)Piece(2);
		Assert.True(Host.RunUntil(() => floor.hasEgg, 3f));

		Restart();
		floor = (DanceFloor)Piece(2);
		Assert.True(floor.hasEgg);
		Assert.Equal(9, floor.eggLocator.GetChild(0).GetComponent<Egg>().guid);
		// The egg sits at x = 10.2, and tapping it opens the birth popup. After the next restart
		// the floor has no egg.
		TapAt(World(10.2f, 5f));
		Assert.True(Popup("Bunny_Birth").shown);
		Restart();
		Assert.False(((DanceFloor)Piece(2)).hasEgg);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TheDecorateBarFillsAndPaintsDugTilesForTheirPriceAndTheyStaySoAfterARestart()
	{
		GameStart.Restart();
		GlobalState state = new GlobalState { bvId = "ann", saveAlias = "Ann", gameData = Den() };
		// With an experience of 900, Gold Paint stays locked.
		state.playerData = new PlayerDataObj { gems = 50, experience = 900, tutorialCompleted = true, inventory = new InventoryList(), bugCollectionList = new BugCollectionList() };
		new GameObject("Save").AddComponent<SaveLoadManager>().SaveGlobalState(state);
		Assert.True(GameStart.BootToMainMenu());
		PlayToMain();
		GameStart.Tap(HUDManager.instance.rightButtons.decorateBtn);
		Popup_ModeBar_Paint bar = (Popup_ModeBar_Paint)Popup("ModeBar_Paint");
		System.Func<string, Transform> row = defID => bar.scroller.buttonsGroup.GetComponentsInChildren<Button_PaintSelectItem>().Single(r => r.itemDef.defID == defID).transform;

		GameStart.Tap(row("4004")); // Gold Paint: from level 6
		Assert.Equal(InteractMode.Normal, Zone.instance.interactMode);
		GameStart.Tap(row("4002"));
		Assert.True(Popup("ModeBar_Filling").shown);
		Assert.True(MonoSingleton<GridSelectManager>.instance.gridFillRowInstObjs[0].activeSelf);
		TapAt(World(5f, 5f));
		// Undug ground and the surface row cannot be filled. Only the dug tile (5, 5) is charged:
		// 50 − 48 = 2.
		TapAt(World(5f, 9f)); // ground
		TapAt(World(5f, 1f)); // the surface
		TapButton("ModeBar_Filling", "Close");
		Assert.Equal(InteractMode.Normal, Zone.instance.interactMode);
		Assert.Equal(48, PlayerData.instance.gems);

		GameStart.Tap(HUDManager.instance.rightButtons.decorateBtn);
		GameStart.Tap(row("4003"));
		Assert.Equal(InteractMode.Wallpaper, Zone.instance.interactMode);
		foreach (float x in new[] { 6f, 7f, 11f })
			TapAt(World(x, 5f));
		// Two wallpapers cost 20 each, 48 − 40 = 8, which is too little for the third tile.
		Assert.Equal(8, PlayerData.instance.gems); // short of gems for the third
		GameStart.Tap(row("4001"));
		// Paint 4001 clears the wallpaper from tile 7 at no cost, so the gems stay at 8.
		TapAt(World(7f, 5f));

		Restart();
		ZoneGridElement[] tiles = new[] { 5, 6, 7, 11 }.Select(x => Zone.instance.GetTile(x, 5)).ToArray();
		// The filled tile comes back undug, at full hp, and as an obstacle. Only tile 6 keeps its
		// wallpaper.
		Assert.Equal(new object[] { DigStateEnum.Dig, 1f, true }, new object[] { tiles[0].digState, tiles[0].hp, tiles[0].aStarObstacle });
		Assert.Equal(new[] { null, "4003", null, null }, tiles.Select(t => t.prettyWallDef == null ? null : t.prettyWallDef.defID));
		Assert.Equal(8, PlayerData.instance.gems);
		Assert.Empty(Host.exceptions);
	}
}
