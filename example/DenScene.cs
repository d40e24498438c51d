/*
 * Builds the den's Unity objects in code. RegisterPrefabs gives the host one builder per furniture
 * piece, per mesh and for the bunny, BuildMain makes the Main scene's root, and BuildPopups adds
 * the den's popups to an existing HUD. Each object is a new GameObject made through GameScenes.Add
 * and wired by setting the fields its component reads, so the names given to children such as
 * Seat, Spinner and Templates are what other parts look up. The store button and the popup lookups
 * read HUDManager.instance and popups the core HUD already holds, so the core scene's HUD must be
 * built first.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity's part for the den: what the Main scene holds (the world camera and its touch layer, the
/// zone with its grid overlay, the furniture control and effects), the den's popups under the HUD,
/// and the furniture prefabs under Resources (Furniture/ and the item id; their meshes at
/// Furniture/Mesh_ and the item id). Art is blank; the children the prefabs' fields name are blank
/// children.
/// </summary>
public static class DenScene
{
	/// <summary>
	/// Touch layer name shared by the layer AddWorldTouchLayer gives the world camera and by the
	/// tutorial's store button, so the button answers touches seen through that camera; the two
	/// uses must stay equal.
	/// </summary>
	public const string WorldLayer = "World";

	/// <summary>
	/// Registers each furniture id twice, as the piece under Furniture/ plus the id and as its mesh
	/// under Furniture/Mesh_ plus the id, each as a builder delegate, then registers the bunny. The
	/// size becomes the piece's collider and the number its seats: 2001 gets a 1.8 by 0.8 box with
	/// one seat, 2003 a 2.8 by 0.8 box with two.
	/// </summary>
	public static void RegisterPrefabs()
	{
		RegisterFurniture("2001", new Vector3(1.8f, 0.8f, 1f), 1, null);
		RegisterFurniture("2002", new Vector3(1.8f, 0.8f, 1f), 1, null);
		RegisterFurniture("2003", new Vector3(2.8f, 0.8f, 1f), 2, null);
		// The mine needs at least two seats, because BuildMine sets the anims of seats 0 and 1.
		RegisterFurniture("2004", new Vector3(1.8f, 1.8f, 1f), 2, f => BuildMine(f));
		// Registered by hand because RegisterFurniture always builds a plain Furniture; here the
		// component is a DanceFloor, which the cast in the extra step relies on.
		Host.RegisterPrefab("Furniture/2005", () => BuildFurniture<DanceFloor>("2005", new Vector3(2.8f, 0.8f, 1f), 2, f => BuildDanceFloor((DanceFloor)f)));
		Host.RegisterPrefab("Furniture/Mesh_2005", () => BuildMesh("2005"));
		RegisterFurniture("5199", new Vector3(1.8f, 0.8f, 1f), 1, null);
		RegisterFurniture("5218", new Vector3(1.8f, 0.8f, 1f), 1, null);
		Host.RegisterPrefab("Bunnies/Bunny", () => BuildBunny());
	}

	// A bunny: touched and lifted on the world layer, in front of the furniture it stands on, moved by
	// its state machine; its clips are the idle one and the seats' still ones.
	private static GameObject BuildBunny()
	{
		// A root object, as the parent is null.
		FSMBunny bunny = GameScenes.Add<FSMBunny>(null, "Bunny");
		Animation animation = bunny.gameObject.AddComponent<Animation>();
		// Each clip is an empty AnimationClip added under its name, so code that plays one of
		// these names finds a clip.
		foreach (string clip in new[] { "idle", "sit", "gem", "read" })
			animation.AddClip(new AnimationClip(), clip);
		bunny.draggable = true;
		bunny.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 2f);
		bunny.gameObject.AddComponent<SimpleStateMachine>();
		return bunny.gameObject;
	}

	/// <summary>
	/// Both paths share the id, and BuildFurniture sets the piece's mesh resource to Mesh_ plus the
	/// same id, so the piece names the mesh registered beside it. The delegates capture the
	/// arguments, so every build of an id gives the same shape.
	/// </summary>
	private static void RegisterFurniture(string inDefID, Vector3 inSize, int inSeats, System.Action<Furniture> inExtra)
	{
		Host.RegisterPrefab("Furniture/" + inDefID, () => BuildFurniture<Furniture>(inDefID, inSize, inSeats, inExtra));
		Host.RegisterPrefab("Furniture/Mesh_" + inDefID, () => BuildMesh(inDefID));
	}

	/// <summary>
	/// Returns the GameObject of a new child named inName under inParent, or of a new root when
	/// inParent is null; it holds nothing beyond its transform.
	/// </summary>
	private static GameObject Blank(Component inParent, string inName)
	{
		return GameScenes.Add<Transform>(inParent, inName).gameObject;
	}

	/// <summary>
	/// Builds a piece whose component is T, so subclasses share this setup. The defaults are set
	/// first and inExtra runs last, so it can change any of them, as BuildMine does with the
	/// interact anim and the seat anims.
	/// </summary>
	private static GameObject BuildFurniture<T>(string inDefID, Vector3 inSize, int inSeats, System.Action<Furniture> inExtra) where T : Furniture
	{
		T furniture = GameScenes.Add<T>(null, "Furniture_" + inDefID);
		furniture.gameObject.AddComponent<BoxCollider>().size = inSize;
		// Left non-kinematic here; only BuildDanceFloor turns its body kinematic.
		furniture.gameObject.AddComponent<Rigidbody>();
		// Names the mesh prefab relative to the Furniture folder, matching the path
		// RegisterFurniture registers for BuildMesh.
		furniture.furnitureMeshResource = "Mesh_" + inDefID;
		furniture.shadowObject = Blank(furniture, "Shadow");
		furniture.interactive = true;
		furniture.draggable = true;
		furniture.animOnIdle = "idle";
		furniture.animOnInteract = "interact";
		furniture.audioInteractStart = "bv_furniInteractStart";
		furniture.audioInteractStop = "bv_furniInteractStop";
		// One node per seat; an inSeats of zero leaves an empty array and no seat children.
		furniture.interactNodes = new FurnitureInteractNode[inSeats];
		for (int i = 0; i < inSeats; i++)
		{
			Transform seat = Blank(furniture, "Seat" + i).transform;
			// Seats are spread one unit apart, centred on the piece and half a unit forward in z:
			// one seat sits at x 0, and two sit at x -0.5 and 0.5, since i - (2 - 1) / 2f gives
			// -0.5 for i 0.
			seat.localPosition = new Vector3(i - (inSeats - 1) / 2f, 0f, -0.5f);
			// Each seat has one anim, whose still clip is sit; BuildMine changes it to gem.
			furniture.interactNodes[i] = new FurnitureInteractNode { interactNode = seat, anims = new[] { new FurnitureInteractNodeAnim { staticAnim = "sit" } } };
		}
		// Spinner names the child BuildMesh gives every mesh; it turns only during an interaction,
		// at 90 about the y axis.
		furniture.rotatorNodes = new[] { new FurnitureInteractRotator { objName = "Spinner", rotateOnlyWhenInteract = true, speed = new Vector3(0f, 90f, 0f) } };
		if (inExtra != null)
			inExtra(furniture);
		return furniture.gameObject;
	}

	// A dance floor lies still on the floor: its body does not fall.
	private static void BuildDanceFloor(DanceFloor inFloor)
	{
		inFloor.eggLocator = Blank(inFloor, "EggLocator").transform;
		// The Rigidbody exists because BuildFurniture added it before calling this step.
		inFloor.GetComponent<Rigidbody>().isKinematic = true;
	}

	// The mine's sparkle chunks and its eight gem spawns.
	private static void BuildMine(Furniture inMine)
	{
		inMine.isAMine = true;
		// With an empty interact anim, the mine's mesh plays no interact clip.
		inMine.animOnInteract = string.Empty;
		inMine.interactNodes[0].anims[0].staticAnim = "gem";
		inMine.interactNodes[1].anims[0].staticAnim = "gem";
		// Templates is inactive, so the sparkle and gem spawn objects built under it stay inactive
		// in the hierarchy.
		Transform templates = Blank(inMine, "Templates").transform;
		templates.gameObject.SetActive(false);
		inMine.mineSparkly = Blank(templates, "MineSparkly");
		// Four chunk children under the sparkle object, named Chunk1 to Chunk4.
		foreach (string chunk in new[] { "Chunk1", "Chunk2", "Chunk3", "Chunk4" })
			Blank(inMine.mineSparkly.transform, chunk);
		MineGemSpawns spawns = GameScenes.Add<MineGemSpawns>(templates, "MineGemSpawns");
		// Eight particle systems, Gem0 to Gem7, each on its own child of the spawns object.
		spawns.gemSpawns = new ParticleSystem[8];
		for (int i = 0; i < 8; i++)
			spawns.gemSpawns[i] = GameScenes.Add<ParticleSystem>(spawns, "Gem" + i);
		// The piece holds the spawns object's GameObject, not the MineGemSpawns component.
		inMine.mineGemSpawns = spawns.gameObject;
	}

	/// <summary>
	/// A mesh prefab is a root with a renderer, an Animation holding idle and interact (the clip
	/// names BuildFurniture sets as animOnIdle and animOnInteract), and the Spinner child that the
	/// rotator node names.
	/// </summary>
	private static GameObject BuildMesh(string inDefID)
	{
		GameObject mesh = Blank(null, "Mesh_" + inDefID);
		mesh.AddComponent<MeshRenderer>();
		Animation animation = mesh.AddComponent<Animation>();
		foreach (string clip in new[] { "idle", "interact" })
			animation.AddClip(new AnimationClip(), clip);
		Blank(mesh.GetComponent<Transform>(), "Spinner");
		return mesh;
	}

	/// <summary>
	/// The den as the Main scene holds it: the world camera looks at rows 0 to 11 of a grid of 16
	/// columns and 40 rows; rows 0 to 6 are dug out.
	/// </summary>
	public static void BuildMain()
	{
		// The scene's root; its init list gets the underground camera and then FurnitureControl,
		// in that order.
		MainSceneControl main = GameScenes.Add<MainSceneControl>(null, "Main");
		main.monoSingletonInitList = new List<MonoSingletonNoCreateMB>();
		Transform templates = Blank(main, "Templates").transform;
		// Inactive, so the effect, tile, tag, crack and grid row templates built under it stay
		// inactive in the hierarchy.
		templates.gameObject.SetActive(false);

		Camera camera = GameScenes.Add<Camera>(main, "WorldCamera");
		// The camera sits at x 7.5, midway across columns 0 to 15, and at y -5.5; a half-height of
		// 6 spans y 0.5 down to -11.5, which is rows 0 to 11 when row r lies at y -r.
		camera.transform.position = new Vector3(7.5f, -5.5f, -10f);
		camera.orthographicSize = 6f;
		Camera_Underground underground = camera.gameObject.AddComponent<Camera_Underground>();
		underground.cam = camera;
		main.monoSingletonInitList.Add(underground);
		main.monoSingletonInitList.Add(GameScenes.Add<FurnitureControl>(main, "FurnitureControl"));
		// Added only after the camera exists, because the touch layer holds this camera.
		AddWorldTouchLayer(camera);

		FXManager fx = GameScenes.Add<FXManager>(main, "FXManager");
		// Each effect's name is its key in fxList, and its particle system sits under the inactive
		// Templates.
		foreach (string effect in new[] { "Furniture_Dust_Cloud", "Bunny_Dust_Cloud", "Coin_Explode" })
			fx.fxList.Add(new FXEffectItem { name = effect, particleSystemPrefab = GameScenes.Add<ParticleSystem>(templates, effect).gameObject });

		Zone zone = GameScenes.Add<Zone>(main, "Zone");
		BoxCollider ground = zone.gameObject.AddComponent<BoxCollider>();
		// With 16 columns and 40 rows the centre is x 16 / 2 - 0.5 = 7.5 and y 0.5 - 40 / 2 =
		// -19.5, so the box spans x -0.5 to 15.5 and y 0.5 to -39.5. Each tile centre therefore
		// lies on whole numbers, with columns running rightward from 0 and rows downward from 0.
		ground.center = new Vector3(zone.gridSizeX / 2f - 0.5f, 0.5f - zone.gridSizeY / 2f, 2f);
		ground.size = new Vector3(zone.gridSizeX, zone.gridSizeY, 0.1f);
		zone.furnitureGroup = Blank(zone, "Furniture").transform;
		// Both ids are registered in RegisterPrefabs. The 1.8 by 1.8 mine covers two tiles each
		// way, so its centre falls between tiles at 4.5, -4.5; the 2.8 by 0.8 dance floor covers
		// three tiles by one, so it is centred on the tile at 9, -6.
		zone.furnitureSpawns = new[] { new FurnitureSpawn { furnitureID = "2004", tilePos = new Vector2(4.5f, -4.5f) }, new FurnitureSpawn { furnitureID = "2005", tilePos = new Vector2(9f, -6f) } };
		zone.shadowGroup = Blank(zone, "Shadows").transform;
		zone.hudGroup = Blank(zone, "HUD").transform;
		zone.tilesGroup = Blank(zone, "Tiles").transform;
		zone.gridDigSquareGroup = Blank(zone, "GridDigSquares").transform;
		zone.gridFillSquareGroup = Blank(zone, "GridFillSquares").transform;
		zone.gridBackgroundChunksGroup = Blank(zone, "GridBackgroundChunks").transform;
		// The dug tile has a floor; the ground tile is a pathfinding obstacle and carries its
		// collider on a colliderObject child.
		zone.dugTileType = new TileType { name = "Dug", prefab = Blank(templates, "DugTile"), roomType = TileRoomType.HasFloor };
		GameObject groundTile = Blank(templates, "GroundTile");
		Blank(groundTile.transform, "colliderObject").AddComponent<BoxCollider>();
		zone.groundTileType = new TileType { name = "Ground", prefab = groundTile, aStarObstacle = true };
		// Five layers, each with its own Material on the Background shader, so changing one
		// layer's material leaves the others as they are.
		zone.layers = new ZoneLayer[5];
		for (int i = 0; i < zone.layers.Length; i++)
			zone.layers[i] = new ZoneLayer { name = "Layer" + i, mat = new Material(Shader.Find("Background")) };
		// The tag and crack templates each carry a MeshRenderer; they and the digging effect live
		// under the inactive Templates.
		zone.tagPrefab = Blank(templates, "Tag");
		zone.tagPrefab.AddComponent<MeshRenderer>();
		zone.crackPrefab = Blank(templates, "Crack");
		zone.crackPrefab.AddComponent<MeshRenderer>();
		zone.fxDiggingPrefab = GameScenes.Add<ParticleSystem>(templates, "FXDigging").gameObject;
		zone.shader_Tag_Dig = Shader.Find("Tag Dig");

		zone.bunniesGroup = Blank(zone, "Bunnies").transform;
		zone.plantPatchesGroup = Blank(zone, "PlantPatches").transform;
		// The patch is made before BuildTutorial, which takes it as the tutorial's first patch;
		// guid 1 and the 1.8 by 0.8 collider belong to this patch.
		PlantPatch patch = GameScenes.Add<PlantPatch>(zone.plantPatchesGroup, "PlantPatch1");
		patch.guid = 1;
		patch.transform.position = new Vector3(10f, -1f, 0f);
		patch.gameObject.AddComponent<BoxCollider>().size = new Vector3(1.8f, 0.8f, 1f);
		BuildTutorial(zone, patch);

		GridSelectManager grid = GameScenes.Add<GridSelectManager>(zone, "GridSelectManager");
		grid.gridRowPrefab = Blank(templates, "GridRow");
		// The row mesh gets 8 vertices per column, 128 for 16 columns, all at the origin until
		// they are filled.
		grid.gridRowPrefab.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new Vector3[zone.gridSizeX * 8] };
		grid.gridRowPrefab.AddComponent<MeshRenderer>();
	}

	// The tutorial: its den is the 8 by 2 tiles of columns 1 to 8, rows 7 and 8, in view of its
	// camera; its second room columns 10 to 13, rows 7 and 8. The store stands on the surface; its
	// button opens the store.
	private static void BuildTutorial(Zone inZone, PlantPatch inPatch)
	{
		// The tutorial object starts inactive, with its own state machine.
		FSMTutorial tutorial = GameScenes.Add<FSMTutorial>(inZone, "Tutorial");
		tutorial.gameObject.AddComponent<SimpleStateMachine>();
		tutorial.gameObject.SetActive(false);
		// Row-major with row 7 first: (1, 7) to (8, 7), then (1, 8) to (8, 8), giving 16 tiles as
		// column and row pairs.
		for (int y = 7; y < 9; y++)
			for (int x = 1; x < 9; x++)
				tutorial.initialDenTiles.Add(new Vector2(x, y));
		// Same order for the second room: 4 columns by 2 rows, 8 tiles. Column 9 lies between the
		// two areas and belongs to neither.
		for (int y = 7; y < 9; y++)
			for (int x = 10; x < 14; x++)
				tutorial.digRoomTiles.Add(new Vector2(x, y));
		tutorial.firstPatch = inPatch;
		tutorial.storeModel = Blank(inZone, "Store");
		// Set after the store is parented to the zone.
		tutorial.storeModel.transform.position = new Vector3(2f, -1f, 0f);
		Button store = GameScenes.Add<Button>(tutorial.storeModel.transform, "StoreButton");
		// Setting a parent keeps a child's world position, so the button is moved onto the store
		// by zeroing its local position.
		store.transform.localPosition = Vector3.zero;
		store.registerAtStart = true;
		// The button reacts to touches on the world layer and sends Shop to the HUD's right
		// buttons, the same action as the HUD's Shop button. HUDManager.instance and its
		// rightButtons must already exist, which holds once the core scene's HUD is built.
		store.usesTouchLayerName = WorldLayer;
		store.pressAction = string.Empty;
		store.releaseAction = "Shop";
		store.targetResponder = HUDManager.instance.rightButtons;
		store.closesParent = false;
		// A 2 by 2 touch area in world units.
		store.gameObject.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 1f);
		tutorial.storeModelButton = store.gameObject;
		inZone.tutorial = tutorial.gameObject;
	}

	// The world camera's touch layer comes after the HUD's, so popups over the den are touched first.
	private static void AddWorldTouchLayer(Camera inCamera)
	{
		// Without an InputManager the world camera gets no touch layer, and the den's world
		// objects get no touches.
		InputManager input = MonoSingletonNoCreate<InputManager>.instance;
		if (input == null)
			return;
		// A copy of the layers is edited and put back. Any World layer is removed first, so
		// building Main again leaves exactly one World layer, bound to the newest camera, at the
		// end of the list.
		List<InputManager.TouchLayer> layers = new List<InputManager.TouchLayer>(input.touchLayers);
		layers.RemoveAll(l => l.name == WorldLayer);
		layers.Add(new InputManager.TouchLayer { name = WorldLayer, camera = inCamera });
		input.touchLayers = layers.ToArray();
		// Only the set named Normal gets World, and only once; its array is replaced, not changed
		// in place, and the SplashScreen set stays without it.
		foreach (InputManager.TouchLayerSet set in input.touchLayerSets)
		{
			if (set.name == "Normal" && System.Array.IndexOf(set.layerNames, WorldLayer) < 0)
				set.layerNames = new List<string>(set.layerNames) { WorldLayer }.ToArray();
		}
	}

	/// <summary>
	/// The den's popups under the HUD: the furniture edit popup, the popup of the bunnies on a piece,
	/// the furniture mode bar, and the icon shown over a piece that cannot go where it is dragged.
	/// </summary>
	public static void BuildPopups(HUDManager inHud)
	{
		// The reject icon starts inactive.
		inHud.globalIconRejectDrag = Blank(inHud, "IconRejectDrag");
		inHud.globalIconRejectDrag.SetActive(false);

		// Each den popup is made inactive at its position under the HUD. Its buttons sit in a row
		// at y 0 of the popup, at the x given as the last argument, and each sends its own name to
		// the popup as its action.
		Popup_Furniture_Edit edit = AddPopup<Popup_Furniture_Edit>(inHud, "Furniture_Edit", new Vector3(0f, -250f, 0f));
		edit.ReturnToInventoryButton = AddButton(edit, "ReturnToInventory", -300f);
		// Sell is reached by its action alone; the popup keeps no field for it.
		AddButton(edit, "Sell", -180f);
		edit.upgradeSpeedButton = AddButton(edit, "UpgradeSpeedConfirmation", 300f);
		// Three fill children, SpeedFill0 to SpeedFill2.
		edit.upgradeSpeedFills = new GameObject[3];
		for (int i = 0; i < 3; i++)
			edit.upgradeSpeedFills[i] = Blank(edit, "SpeedFill" + i);
		edit.sliderRotation = GameScenes.Add<Slider_Rotation>(edit, "SliderRotation");
		// z -1 puts the slider in front of the popup; it has a 320 by 40 touch area and a Knob
		// child.
		edit.sliderRotation.transform.localPosition = new Vector3(60f, 0f, -1f);
		edit.sliderRotation.gameObject.AddComponent<BoxCollider>().size = new Vector3(320f, 40f, 1f);
		edit.sliderRotation.knob = Blank(edit.sliderRotation, "Knob").transform;

		Popup_Furniture_Interacting interacting = AddPopup<Popup_Furniture_Interacting>(inHud, "Furniture_Interacting", new Vector3(0f, 200f, 0f));
		interacting.spriteBubble = GameScenes.Add<exSpriteBorder>(interacting, "Bubble");
		interacting.labelAmount = GameScenes.Add<TextMesh>(interacting, "Amount");
		interacting.groupTitleLabel = Blank(interacting, "TitleGroup").transform;
		interacting.groupBunnyUIList = Blank(interacting, "BunnyRows").transform;
		interacting.groupGemEarning = Blank(interacting, "GemEarning");
		// Collect sits under the GemEarning group, so hiding the group hides it, yet it still
		// reports to the popup itself.
		interacting.buttonCollect = AddButton(interacting.groupGemEarning.GetComponent<Transform>(), interacting, "Collect", 250f);
		AddButton(interacting, "ReturnToInventory", -250f);
		// The bunny row template is built inactive under this popup.
		interacting.prefabBunnyUI = BuildBunnyRow(interacting);

		Popup_ModeBar_Inventory modeBar = AddPopup<Popup_ModeBar_Inventory>(inHud, "ModeBar_Furniture", new Vector3(0f, -320f, 0f));
		// The 1000 by 120 collider takes touches across the whole bar.
		modeBar.gameObject.AddComponent<BoxCollider>().size = new Vector3(1000f, 120f, 1f);

		BuildTutorialHud(inHud);
	}

	/// <summary>
	/// The HUD's button rows, the tutorial's arrows and the popups the tutorial opens. A HUD button's
	/// action names the popup it shows (Food: the seed bar on food).
	/// </summary>
	private static void BuildTutorialHud(HUDManager inHud)
	{
		// Left buttons sit at x -450 and right buttons at 450. AddHudButtons stacks each group
		// from y 250 down in steps of 100, so the four left buttons end at y -50 and the five
		// right ones at -150.
		inHud.leftButtons = GameScenes.Add<HUD_LeftButtons>(inHud, "LeftButtons");
		inHud.leftButtons.buttons = AddHudButtons(inHud.leftButtons, -450f, "Quest_Log", "Bug_Log", "Bunny_Collection", "Daily_Bonus");
		// The named fields are taken by index, so the order of the action names decides them:
		// index 0 on the left is Quest_Log, and indexes 0 to 2 on the right are Food,
		// ModeBar_Paint and ModeBar_Digging.
		inHud.leftButtons.questLogBtn = inHud.leftButtons.buttons[0];
		inHud.rightButtons = GameScenes.Add<HUD_RightButtons>(inHud, "RightButtons");
		inHud.rightButtons.buttons = AddHudButtons(inHud.rightButtons, 450f, "Food", "ModeBar_Paint", "ModeBar_Digging", "Shop", "Buddy_List");
		inHud.rightButtons.foodBtn = inHud.rightButtons.buttons[0];
		inHud.rightButtons.decorateBtn = inHud.rightButtons.buttons[1];
		inHud.rightButtons.digBtn = inHud.rightButtons.buttons[2];

		// A second inactive Templates, this one under the HUD, holds the two tutorial arrows
		// TutorialArrow1 and TutorialArrow2, each with a Text label.
		Transform templates = Blank(inHud, "Templates").transform;
		templates.gameObject.SetActive(false);
		inHud.templatePrefabs = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			TutorialArrow arrow = GameScenes.Add<TutorialArrow>(templates, "TutorialArrow" + (i + 1));
			arrow.label = GameScenes.Add<TextMesh>(arrow, "Text");
			inHud.templatePrefabs[i] = arrow.gameObject;
		}

		Popup_Bunny_Card card = AddPopup<Popup_Bunny_Card>(inHud, "Bunny_Card", new Vector3(0f, 150f, 0f));
		card.buttonNameEdit = AddButton(card, "NameEdit", 0f);
		// Bunny_Name reaches its OK button only by action.
		Popup_Bunny_Name bunnyName = AddPopup<Popup_Bunny_Name>(inHud, "Bunny_Name", new Vector3(0f, 0f, 0f));
		AddButton(bunnyName, "OK", 0f);
		// Go and Cancel sit 150 right and 150 left of the digging bar's centre.
		Popup_ModeBar_Digging digging = AddPopup<Popup_ModeBar_Digging>(inHud, "ModeBar_Digging", new Vector3(0f, -320f, 0f));
		digging.buttonGo = AddButton(digging, "Go", 150f);
		digging.buttonCancel = AddButton(digging, "Cancel", -150f);
		BuildDecorating(inHud);
		Popup_ModeBar_Inventory seeds = AddPopup<Popup_ModeBar_Inventory>(inHud, "ModeBar_Seed", new Vector3(0f, -320f, 0f));
		// The seed bar has the same popup type as the furniture mode bar; managerOption SeedPacket
		// sets it apart.
		seeds.managerOption = "SeedPacket";
		seeds.gameObject.AddComponent<BoxCollider>().size = new Vector3(1000f, 120f, 1f);
		// The scroller sits at the bar's centre with 100-unit buttons in an 800 by 100 touch area,
		// and its buttons go under a Buttons child.
		seeds.scroller = GameScenes.Add<Rubberband_Scroller>(seeds, "Scroller");
		seeds.scroller.buttonsGroup = Blank(seeds.scroller, "Buttons").transform;
		seeds.scroller.gameObject.AddComponent<BoxCollider>().size = new Vector3(800f, 100f, 0.1f);
		seeds.scroller.buttonSize = 100f;
		seeds.scroller.transform.localPosition = Vector3.zero;
		Popup_PlantPatch_Edit patch = AddPopup<Popup_PlantPatch_Edit>(inHud, "Object_PlantPatch", new Vector3(0f, 200f, 0f));
		patch.buttonFinishNow = AddButton(patch, "FinishNow", 150f);
		patch.labelTimeLeft = GameScenes.Add<TextMesh>(patch, "TimeLeft");
		AddPopup<Popup_Tutorial_Dialog_No_Ok>(inHud, "Tutorial_Dialog_No_Ok", new Vector3(0f, 250f, 0f));
		// The store's five buttons run from x -300 to 300 in steps of 150; the last one sends
		// HideWithTween.
		Popup_Store_Categories shop = AddPopup<Popup_Store_Categories>(inHud, "Shop", new Vector3(0f, 0f, 0f));
		shop.bunniesButton = AddButton(shop, "Bunnies", -300f);
		shop.foodButton = AddButton(shop, "Food", -150f);
		shop.furnishingButton = AddButton(shop, "Furnishing", 0f);
		shop.starsButton = AddButton(shop, "Stars", 150f);
		shop.closeButton = AddButton(shop, "HideWithTween", 300f);
		// The category page adds a buy-and-sell background, a scroller 150 below centre with
		// 120-unit buttons, and a row template.
		Popup_Store_Category category = AddPopup<Popup_Store_Category>(inHud, "ShopCategory", new Vector3(0f, 0f, 0f));
		category.buttonBack = AddButton(category, "Back", -300f);
		category.buttonBuy = AddButton(category, "BuyMode", -150f);
		category.buttonSell = AddButton(category, "SellMode", 150f);
		category.buttonClose = AddButton(category, "HideWithTween", 300f);
		category.backgroundBuySell = Blank(category, "BackgroundBuySell");
		category.scroller = GameScenes.Add<Rubberband_Scroller>(category, "Scroller");
		category.scroller.transform.localPosition = new Vector3(0f, -150f, 0f);
		category.scroller.buttonSize = 120f;
		category.scroller.gameObject.AddComponent<BoxCollider>().size = new Vector3(800f, 130f, 0.1f);
		category.scroller.buttonsGroup = Blank(category.scroller, "Buttons").transform;
		category.scroller.buttonsGroup.localPosition = Vector3.zero;
		category.rowTemplate = BuildStoreRow(category);
		// Store_Buy_Item and its Buy child are made by GameScenes before this runs, because
		// BuildHud builds the store popups before calling BuildPopups; this lookup relies on that
		// order.
		Popup_Store_Buy_Item buy = (Popup_Store_Buy_Item)inHud.GetPopupPrefabWithName("Store_Buy_Item");
		buy.buttonBuy = buy.transform.Find("Buy").GetComponent<Button>();
		buy.buttonClose = AddButton(buy, "HideWithTween", 300f);
		Popup_Breed_Start breedStart = AddPopup<Popup_Breed_Start>(inHud, "Object_BreedStart", new Vector3(0f, 200f, 0f));
		AddButton(breedStart, "Start", 150f);
		// Quest_Log was also made earlier and gets its close button here. AddButton puts it at
		// (300, 0, -1), and this line moves it up to y 280.
		AddButton(inHud.GetPopupPrefabWithName("Quest_Log"), "HideWithTween", 300f).transform.localPosition = new Vector3(300f, 280f, -1f);
		Popup_Breeding breeding = AddPopup<Popup_Breeding>(inHud, "Object_Breeding", new Vector3(0f, 200f, 0f));
		breeding.buttonFinishNow = AddButton(breeding, "FinishNow", 150f);
	}

	// The decorating bar: its furniture button, and a row for each decoration item, whose option
	// fills tiles through the filling bar, or paints them in wallpaper mode.
	private static void BuildDecorating(HUDManager inHud)
	{
		// The Furniture button sits at the bar's left, x -420, and the scroller is shifted 60 to
		// the right beside it.
		Popup_ModeBar_Paint paint = AddPopup<Popup_ModeBar_Paint>(inHud, "ModeBar_Paint", new Vector3(0f, -320f, 0f));
		paint.furnitureButton = AddButton(paint, "Furniture", -420f);
		paint.scroller = GameScenes.Add<Rubberband_Scroller>(paint, "Scroller");
		paint.scroller.transform.localPosition = new Vector3(60f, 0f, 0f);
		paint.scroller.buttonSize = 100f;
		paint.scroller.gameObject.AddComponent<BoxCollider>().size = new Vector3(700f, 110f, 0.1f);
		paint.scroller.buttonsGroup = Blank(paint.scroller, "Buttons").transform;
		paint.scroller.buttonsGroup.localPosition = Vector3.zero;
		// The row template is inactive, reports to the paint bar and sends nothing on press. Its
		// price and level labels sit under their own groups, so each group hides together with its
		// label.
		Button_PaintSelectItem row = GameScenes.Add<Button_PaintSelectItem>(paint, "RowTemplate");
		row.gameObject.SetActive(false);
		row.gameObject.AddComponent<BoxCollider>().size = new Vector3(90f, 90f, 1f);
		row.parent_Responder = paint;
		row.pressAction = string.Empty;
		row.closesParent = false;
		row.icon = GameScenes.Add<exSprite>(row, "Icon");
		row.groupPrice = Blank(row, "Price");
		row.labelPrice = Label(row.groupPrice.transform, "Amount");
		row.groupLevel = Blank(row, "Level");
		row.labelLevel = Label(row.groupLevel.transform, "Amount");
		paint.rowTemplate = row;
		// The Fill option's name matches the ModeBar_Filling popup made below.
		paint.options = new[]
		{
			new Popup_ModeBar_Option { name = "ModeBar_Filling", inventoryType = InventoryType.Decoration, decorationType = DecorationType.Fill, isDrilldown = true, interactMode = InteractMode.Fill },
			new Popup_ModeBar_Option { name = "Paint", inventoryType = InventoryType.Decoration, decorationType = DecorationType.Paint, interactMode = InteractMode.Wallpaper },
			new Popup_ModeBar_Option { name = "Clear", inventoryType = InventoryType.Decoration, decorationType = DecorationType.Clear, interactMode = InteractMode.Wallpaper }
		};
		Popup_ModeBar_Filling filling = AddPopup<Popup_ModeBar_Filling>(inHud, "ModeBar_Filling", new Vector3(0f, -320f, 0f));
		AddButton(filling, "Close", 0f);
	}

	// A row of a store category: the item's icon, name, price and tags; tapped, it opens the item's
	// page.
	private static Button_Store BuildStoreRow(Popup_Store_Category inCategory)
	{
		// The store row template is inactive under the category and sends Buy to itself on
		// release.
		Button_Store row = GameScenes.Add<Button_Store>(inCategory, "RowTemplate");
		row.gameObject.SetActive(false);
		row.gameObject.AddComponent<BoxCollider>().size = new Vector3(110f, 110f, 1f);
		row.targetResponder = row;
		row.pressAction = string.Empty;
		row.releaseAction = "Buy";
		row.closesParent = false;
		row.iconQuad = GameScenes.Add<MeshRenderer>(row, "Icon").gameObject;
		row.iconHabitatLoader = GameScenes.Add<TextureLoader>(row, "Habitat");
		row.labelName = Label(row, "Name");
		row.labelPrice = Label(row, "Price");
		// Each name becomes an exSprite child, and the Find calls below look these children up by
		// the same names; renaming one here means changing its Find too.
		foreach (string part in new[] { "Gem", "Star", "Cash", "Sale", "New", "Clearance", "Bonus", "LevelLock", "Owned", "Energy" })
			GameScenes.Add<exSprite>(row, part);
		row.iconGem = row.transform.Find("Gem").gameObject;
		row.iconStar = row.transform.Find("Star").gameObject;
		row.iconCash = row.transform.Find("Cash").gameObject;
		row.iconSale = row.transform.Find("Sale").gameObject;
		row.iconNew = row.transform.Find("New").gameObject;
		row.iconClearance = row.transform.Find("Clearance").gameObject;
		row.iconBonus = row.transform.Find("Bonus").gameObject;
		// The bonus labels are children of the Bonus icon, so they show and hide with it.
		row.bonusAmountName = Label(row.iconBonus.transform, "Amount");
		row.bonusAmountType = Label(row.iconBonus.transform, "Type");
		row.groupLevelLock = row.transform.Find("LevelLock").gameObject;
		// The level lock is one child, used both as a group and, through its exSprite, as the
		// icon.
		row.iconLevelLock = row.groupLevelLock.GetComponent<exSprite>();
		row.labelLevelLock = Label(row.groupLevelLock.transform, "Level");
		row.groupOwnedNumber = row.transform.Find("Owned").gameObject;
		row.labelOwnedNumber = Label(row.groupOwnedNumber.transform, "Number");
		row.groupEnergy = row.transform.Find("Energy").gameObject;
		row.labelEnergy = Label(row.groupEnergy.transform, "Amount");
		row.iconInteractMoney = GameScenes.Add<exSprite>(row, "Money");
		row.iconInteractEnergy = GameScenes.Add<exSprite>(row, "EnergyIcon");
		// The bonus icon component lives on the row itself and points back to it.
		row.bonusAmountIcon = row.gameObject.AddComponent<Bonus_Amount_Icon>();
		row.bonusAmountIcon.buttonStore = row;
		return row;
	}

	/// <summary>
	/// A TextMesh child with a MeshRenderer on the same object.
	/// </summary>
	private static TextMesh Label(Component inParent, string inName)
	{
		TextMesh label = GameScenes.Add<TextMesh>(inParent, inName);
		label.gameObject.AddComponent<MeshRenderer>();
		return label;
	}

	/// <summary>
	/// Each button is named after its popup with Button appended, sends that popup's name to the
	/// group as its release action, and sits at x inX, y 250 - i * 100, z -1. For example, index 2
	/// on the right is ModeBar_Digging at (450, 50, -1). The array keeps the order of inPopups.
	/// </summary>
	private static Button[] AddHudButtons(HUD_ButtonGroup inGroup, float inX, params string[] inPopups)
	{
		Button[] buttons = new Button[inPopups.Length];
		for (int i = 0; i < inPopups.Length; i++)
		{
			buttons[i] = GameScenes.Add<Button>(inGroup, inPopups[i] + "Button");
			buttons[i].registerAtStart = true;
			buttons[i].pressAction = string.Empty;
			buttons[i].releaseAction = inPopups[i];
			buttons[i].targetResponder = inGroup;
			buttons[i].closesParent = false;
			buttons[i].transform.localPosition = new Vector3(inX, 250f - i * 100f, -1f);
			buttons[i].gameObject.AddComponent<BoxCollider>().size = new Vector3(80f, 80f, 1f);
		}
		return buttons;
	}

	/// <summary>
	/// Made inactive, placed at inPosition under the HUD and given a Title label; unlike the
	/// GameScenes helper of the same name, this one sets a position.
	/// </summary>
	private static T AddPopup<T>(HUDManager inHud, string inName, Vector3 inPosition) where T : Popup
	{
		T popup = GameScenes.Add<T>(inHud, inName);
		popup.gameObject.SetActive(false);
		popup.transform.localPosition = inPosition;
		popup.titleLabel = GameScenes.Add<TextMesh>(popup, "Title");
		return popup;
	}

	/// <summary>
	/// Parents the button to the popup itself.
	/// </summary>
	private static Button AddButton(Popup inPopup, string inAction, float inX)
	{
		return AddButton(inPopup.transform, inPopup, inAction, inX);
	}

	/// <summary>
	/// The button is named after its action and sends that action on release. It reports to inPopup
	/// even when parented elsewhere, and sits at (inX, 0, -1) with a 100 by 40 touch area.
	/// </summary>
	private static Button AddButton(Transform inParent, Popup inPopup, string inAction, float inX)
	{
		Button button = GameScenes.Add<Button>(inParent, inAction);
		button.registerAtStart = true;
		button.pressAction = string.Empty;
		button.releaseAction = inAction;
		button.parent_Responder = inPopup;
		button.closesParent = false;
		button.transform.localPosition = new Vector3(inX, 0f, -1f);
		button.gameObject.AddComponent<BoxCollider>().size = new Vector3(100f, 40f, 1f);
		return button;
	}

	// A row of the bunnies popup; tapping its Eject button sends the bunny off the piece.
	private static GameObject BuildBunnyRow(Popup_Furniture_Interacting inPopup)
	{
		// The bunny row template is inactive and sends Eject to itself.
		Button_BunnyInteractItem row = GameScenes.Add<Button_BunnyInteractItem>(inPopup, "BunnyRow");
		row.gameObject.SetActive(false);
		row.registerAtStart = true;
		row.pressAction = string.Empty;
		row.releaseAction = "Eject";
		row.closesParent = false;
		row.targetResponder = row;
		row.gameObject.AddComponent<BoxCollider>().size = new Vector3(400f, 60f, 1f);
		row.labelName = GameScenes.Add<TextMesh>(row, "Name");
		row.labelEnergy = GameScenes.Add<TextMesh>(row, "Energy");
		row.labelGemsPerMinute = GameScenes.Add<TextMesh>(row, "PerMinute");
		row.progressEnergy = GameScenes.Add<ProgressBar>(row, "EnergyBar");
		// The energy bar's fill is its own Fill child.
		row.progressEnergy.fillBar = Blank(row.progressEnergy, "Fill").transform;
		row.iconEarnEnergy = Blank(row, "IconEnergy");
		row.iconEarnGems = Blank(row, "IconGems");
		row.iconLoader = GameScenes.Add<TextureLoader>(row, "Icon");
		return row.gameObject;
	}
}
