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
	public const string WorldLayer = "World";

	public static void RegisterPrefabs()
	{
		RegisterFurniture("2001", new Vector3(1.8f, 0.8f, 1f), 1, null);
		RegisterFurniture("2002", new Vector3(1.8f, 0.8f, 1f), 1, null);
		RegisterFurniture("2003", new Vector3(2.8f, 0.8f, 1f), 2, null);
		RegisterFurniture("2004", new Vector3(1.8f, 1.8f, 1f), 2, f => BuildMine(f));
		Host.RegisterPrefab("Furniture/2005", () => BuildFurniture<DanceFloor>("2005", new Vector3(2.8f, 0.8f, 1f), 2, f => BuildDanceFloor((DanceFloor)f)));
		Host.RegisterPrefab("Furniture/Mesh_2005", () => BuildMesh("2005"));
	}

	private static void RegisterFurniture(string inDefID, Vector3 inSize, int inSeats, System.Action<Furniture> inExtra)
	{
		Host.RegisterPrefab("Furniture/" + inDefID, () => BuildFurniture<Furniture>(inDefID, inSize, inSeats, inExtra));
		Host.RegisterPrefab("Furniture/Mesh_" + inDefID, () => BuildMesh(inDefID));
	}

	private static GameObject Blank(Component inParent, string inName)
	{
		return GameScenes.Add<Transform>(inParent, inName).gameObject;
	}

	private static GameObject BuildFurniture<T>(string inDefID, Vector3 inSize, int inSeats, System.Action<Furniture> inExtra) where T : Furniture
	{
		T furniture = GameScenes.Add<T>(null, "Furniture_" + inDefID);
		furniture.gameObject.AddComponent<BoxCollider>().size = inSize;
		furniture.gameObject.AddComponent<Rigidbody>();
		furniture.furnitureMeshResource = "Mesh_" + inDefID;
		furniture.shadowObject = Blank(furniture, "Shadow");
		furniture.interactive = true;
		furniture.draggable = true;
		furniture.animOnIdle = "idle";
		furniture.animOnInteract = "interact";
		furniture.audioInteractStart = "bv_furniInteractStart";
		furniture.audioInteractStop = "bv_furniInteractStop";
		furniture.interactNodes = new FurnitureInteractNode[inSeats];
		for (int i = 0; i < inSeats; i++)
		{
			Transform seat = Blank(furniture, "Seat" + i).transform;
			seat.localPosition = new Vector3(i - (inSeats - 1) / 2f, 0f, -0.5f);
			furniture.interactNodes[i] = new FurnitureInteractNode { interactNode = seat, anims = new[] { new FurnitureInteractNodeAnim { staticAnim = "sit" } } };
		}
		furniture.rotatorNodes = new[] { new FurnitureInteractRotator { objName = "Spinner", rotateOnlyWhenInteract = true, speed = new Vector3(0f, 90f, 0f) } };
		if (inExtra != null)
			inExtra(furniture);
		return furniture.gameObject;
	}

	// A dance floor lies still on the floor: its body does not fall.
	private static void BuildDanceFloor(DanceFloor inFloor)
	{
		inFloor.eggLocator = Blank(inFloor, "EggLocator").transform;
		inFloor.GetComponent<Rigidbody>().isKinematic = true;
	}

	// The mine's sparkle chunks and its eight gem spawns.
	private static void BuildMine(Furniture inMine)
	{
		inMine.isAMine = true;
		inMine.animOnInteract = string.Empty;
		inMine.interactNodes[0].anims[0].staticAnim = "gem";
		inMine.interactNodes[1].anims[0].staticAnim = "gem";
		Transform templates = Blank(inMine, "Templates").transform;
		templates.gameObject.SetActive(false);
		inMine.mineSparkly = Blank(templates, "MineSparkly");
		foreach (string chunk in new[] { "Chunk1", "Chunk2", "Chunk3", "Chunk4" })
			Blank(inMine.mineSparkly.transform, chunk);
		MineGemSpawns spawns = GameScenes.Add<MineGemSpawns>(templates, "MineGemSpawns");
		spawns.gemSpawns = new ParticleSystem[8];
		for (int i = 0; i < 8; i++)
			spawns.gemSpawns[i] = GameScenes.Add<ParticleSystem>(spawns, "Gem" + i);
		inMine.mineGemSpawns = spawns.gameObject;
	}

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
		MainSceneControl main = GameScenes.Add<MainSceneControl>(null, "Main");
		main.monoSingletonInitList = new List<MonoSingletonNoCreateMB>();
		Transform templates = Blank(main, "Templates").transform;
		templates.gameObject.SetActive(false);

		Camera camera = GameScenes.Add<Camera>(main, "WorldCamera");
		camera.transform.position = new Vector3(7.5f, -5.5f, -10f);
		camera.orthographicSize = 6f;
		Camera_Underground underground = camera.gameObject.AddComponent<Camera_Underground>();
		underground.cam = camera;
		main.monoSingletonInitList.Add(underground);
		main.monoSingletonInitList.Add(GameScenes.Add<FurnitureControl>(main, "FurnitureControl"));
		AddWorldTouchLayer(camera);

		FXManager fx = GameScenes.Add<FXManager>(main, "FXManager");
		foreach (string effect in new[] { "Furniture_Dust_Cloud", "Bunny_Dust_Cloud", "Coin_Explode" })
			fx.fxList.Add(new FXEffectItem { name = effect, particleSystemPrefab = GameScenes.Add<ParticleSystem>(templates, effect).gameObject });

		Zone zone = GameScenes.Add<Zone>(main, "Zone");
		zone.furnitureGroup = Blank(zone, "Furniture").transform;
		zone.shadowGroup = Blank(zone, "Shadows").transform;
		zone.hudGroup = Blank(zone, "HUD").transform;
		zone.tilesGroup = Blank(zone, "Tiles").transform;
		zone.gridDigSquareGroup = Blank(zone, "GridDigSquares").transform;
		zone.gridFillSquareGroup = Blank(zone, "GridFillSquares").transform;
		zone.gridBackgroundChunksGroup = Blank(zone, "GridBackgroundChunks").transform;
		zone.dugTileType = new TileType { name = "Dug", prefab = Blank(templates, "DugTile"), roomType = TileRoomType.HasFloor };
		GameObject groundTile = Blank(templates, "GroundTile");
		Blank(groundTile.transform, "colliderObject").AddComponent<BoxCollider>();
		zone.groundTileType = new TileType { name = "Ground", prefab = groundTile, aStarObstacle = true };
		zone.layers = new ZoneLayer[5];
		for (int i = 0; i < zone.layers.Length; i++)
			zone.layers[i] = new ZoneLayer { name = "Layer" + i, mat = new Material(Shader.Find("Background")) };
		zone.tagPrefab = Blank(templates, "Tag");
		zone.tagPrefab.AddComponent<MeshRenderer>();
		zone.crackPrefab = Blank(templates, "Crack");
		zone.crackPrefab.AddComponent<MeshRenderer>();
		zone.fxDiggingPrefab = GameScenes.Add<ParticleSystem>(templates, "FXDigging").gameObject;
		zone.shader_Tag_Dig = Shader.Find("Tag Dig");

		GridSelectManager grid = GameScenes.Add<GridSelectManager>(zone, "GridSelectManager");
		grid.gridRowPrefab = Blank(templates, "GridRow");
		grid.gridRowPrefab.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new Vector3[zone.gridSizeX * 8] };
		grid.gridRowPrefab.AddComponent<MeshRenderer>();
	}

	// The world camera's touch layer comes after the HUD's, so popups over the den are touched first.
	private static void AddWorldTouchLayer(Camera inCamera)
	{
		InputManager input = MonoSingletonNoCreate<InputManager>.instance;
		if (input == null)
			return;
		List<InputManager.TouchLayer> layers = new List<InputManager.TouchLayer>(input.touchLayers);
		layers.RemoveAll(l => l.name == WorldLayer);
		layers.Add(new InputManager.TouchLayer { name = WorldLayer, camera = inCamera });
		input.touchLayers = layers.ToArray();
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
		inHud.globalIconRejectDrag = Blank(inHud, "IconRejectDrag");
		inHud.globalIconRejectDrag.SetActive(false);

		Popup_Furniture_Edit edit = AddPopup<Popup_Furniture_Edit>(inHud, "Furniture_Edit", new Vector3(0f, -250f, 0f));
		edit.ReturnToInventoryButton = AddButton(edit, "ReturnToInventory", -300f);
		AddButton(edit, "Sell", -180f);
		edit.upgradeSpeedButton = AddButton(edit, "UpgradeSpeedConfirmation", 300f);
		edit.upgradeSpeedFills = new GameObject[3];
		for (int i = 0; i < 3; i++)
			edit.upgradeSpeedFills[i] = Blank(edit, "SpeedFill" + i);
		edit.sliderRotation = GameScenes.Add<Slider_Rotation>(edit, "SliderRotation");
		edit.sliderRotation.transform.localPosition = new Vector3(60f, 0f, -1f);
		edit.sliderRotation.gameObject.AddComponent<BoxCollider>().size = new Vector3(320f, 40f, 1f);
		edit.sliderRotation.knob = Blank(edit.sliderRotation, "Knob").transform;

		Popup_Furniture_Interacting interacting = AddPopup<Popup_Furniture_Interacting>(inHud, "Furniture_Interacting", new Vector3(0f, 200f, 0f));
		interacting.spriteBubble = GameScenes.Add<exSpriteBorder>(interacting, "Bubble");
		interacting.labelAmount = GameScenes.Add<TextMesh>(interacting, "Amount");
		interacting.groupTitleLabel = Blank(interacting, "TitleGroup").transform;
		interacting.groupBunnyUIList = Blank(interacting, "BunnyRows").transform;
		interacting.groupGemEarning = Blank(interacting, "GemEarning");
		interacting.buttonCollect = AddButton(interacting.groupGemEarning.GetComponent<Transform>(), interacting, "Collect", 250f);
		AddButton(interacting, "ReturnToInventory", -250f);
		interacting.prefabBunnyUI = BuildBunnyRow(interacting);

		Popup_ModeBar_Inventory modeBar = AddPopup<Popup_ModeBar_Inventory>(inHud, "ModeBar_Furniture", new Vector3(0f, -320f, 0f));
		modeBar.gameObject.AddComponent<BoxCollider>().size = new Vector3(1000f, 120f, 1f);
	}

	private static T AddPopup<T>(HUDManager inHud, string inName, Vector3 inPosition) where T : Popup
	{
		T popup = GameScenes.Add<T>(inHud, inName);
		popup.gameObject.SetActive(false);
		popup.transform.localPosition = inPosition;
		popup.titleLabel = GameScenes.Add<TextMesh>(popup, "Title");
		return popup;
	}

	private static Button AddButton(Popup inPopup, string inAction, float inX)
	{
		return AddButton(inPopup.transform, inPopup, inAction, inX);
	}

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
		row.progressEnergy.fillBar = Blank(row.progressEnergy, "Fill").transform;
		row.iconEarnEnergy = Blank(row, "IconEnergy");
		row.iconEarnGems = Blank(row, "IconGems");
		row.iconLoader = GameScenes.Add<TextureLoader>(row, "Icon");
		return row.gameObject;
	}
}
