using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's underground garden: its grid of tiles (row 0 at the top, a tile's world position
/// is x, -row), what the player is doing in it and what is selected. The first rows are the
/// surface; the rows down to dugRows start dug out, the rest is ground to dig. In dig mode a tap on
/// the ground marks its tile for digging or takes the mark off, and a drag does so to each tile it
/// crosses as to the first.
/// </summary>
public class Zone : Touchable
{
	public static Zone instance { get; private set; }

	public InteractMode interactMode = InteractMode.Normal;

	public int gridSizeX = 16;
	public int gridSizeY = 40;
	public int surfaceRows = 3;
	public int dugRows = 7;
	public TileType dugTileType;
	public TileType groundTileType;
	public ZoneLayer[] layers = new ZoneLayer[0];

	public Transform furnitureGroup;
	// The pieces a new den starts with, placed where the tutorial looks for them.
	public FurnitureSpawn[] furnitureSpawns = new FurnitureSpawn[0];
	public Transform bunniesGroup;
	public Transform plantPatchesGroup;
	public FSMBunny selectedBunny;
	public PlantPatch selectedPlantPatch;
	// The decoration item that taps on tiles put on in fill or wallpaper mode.
	public InventoryItemDef selectedDecoration;
	// The tutorial's state machine, run by TutorialManager while the tutorial is not completed.
	public GameObject tutorial;
	public Transform shadowGroup;
	public Transform hudGroup;
	public Transform tilesGroup;
	public Transform gridDigSquareGroup;
	public Transform gridFillSquareGroup;
	public Transform gridBackgroundChunksGroup;

	public GameObject fxDiggingPrefab;
	public GameObject crackPrefab;
	public GameObject tagPrefab;
	public Shader shader_Tag_Dig;

	public int furnitureCount;
	public ZoneGridElement skyGridElement = new ZoneGridElement();
	public Transform selectedFurniture;
	public List<ZoneGridElement> digTiles = new List<ZoneGridElement>();
	public ZoneGrid zoneGrid;

	private Touchable _selectedTouchable;
	private bool _marking;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		Init();
		TouchRegister("World");
	}

	private void OnDestroy()
	{
		TouchUnregister();
	}

	/// <summary>
	/// Builds the grid, once: its tiles and the grid overlay (none without tile types).
	/// </summary>
	public void Init()
	{
		if (zoneGrid != null || groundTileType == null)
			return;
		zoneGrid = new ZoneGrid(gridSizeX, gridSizeY);
		for (int y = 0; y < gridSizeY; y++)
		{
			for (int x = 0; x < gridSizeX; x++)
			{
				ZoneGridElement element = new ZoneGridElement();
				element.position = new Vector3(x, y, 0f);
				element.guid = 1 + x + y * gridSizeX;
				element.digState = y < dugRows ? DigStateEnum.Rough : DigStateEnum.Dig;
				element.cTileType = y < dugRows ? dugTileType : groundTileType;
				element.aStarObstacle = element.cTileType.aStarObstacle;
				element.collisionType = element.cTileType.collisionType;
				element.tileObject = (GameObject)Object.Instantiate(element.cTileType.prefab, new Vector3(x, -y, 0f), Quaternion.identity);
				element.tileObject.transform.parent = tilesGroup;
				element.Init();
				zoneGrid.grid[x, y] = element;
			}
		}
		MonoSingleton<GridSelectManager>.instance.init();
		for (int y = surfaceRows; y < gridSizeY; y++)
		{
			for (int x = 0; x < gridSizeX; x++)
			{
				zoneGrid.grid[x, y].allowDigging = true;
			}
		}
	}

	/// <summary>
	/// The tile at column x, row y; above the surface, the sky; outside the grid, null.
	/// </summary>
	public ZoneGridElement GetTile(int x, int y)
	{
		if (x < 0 || x >= gridSizeX || y >= gridSizeY)
			return null;
		return y < 0 ? skyGridElement : zoneGrid.grid[x, y];
	}

	/// <summary>
	/// The shortest walk over tiles that are not obstacles from column inX, row inY to inGoalX,
	/// inGoalY, the start left out; empty when there is none.
	/// </summary>
	public List<ZoneGridElement> AStarSearch(int inX, int inY, int inGoalX, int inGoalY)
	{
		List<ZoneGridElement> path = new List<ZoneGridElement>();
		ZoneGridElement start = GetTile(inX, inY);
		ZoneGridElement goal = GetTile(inGoalX, inGoalY);
		if (start == null || goal == null || start == skyGridElement || goal == skyGridElement)
			return path;
		Dictionary<ZoneGridElement, ZoneGridElement> cameFrom = new Dictionary<ZoneGridElement, ZoneGridElement>();
		Queue<ZoneGridElement> open = new Queue<ZoneGridElement>();
		cameFrom[start] = null;
		open.Enqueue(start);
		while (open.Count > 0 && !cameFrom.ContainsKey(goal))
		{
			ZoneGridElement tile = open.Dequeue();
			int x = (int)tile.position.x, y = (int)tile.position.y;
			foreach (ZoneGridElement next in new ZoneGridElement[] { GetTile(x + 1, y), GetTile(x - 1, y), GetTile(x, y + 1), y > 0 ? GetTile(x, y - 1) : null })
			{
				if (next != null && !next.aStarObstacle && !cameFrom.ContainsKey(next))
				{
					cameFrom[next] = tile;
					open.Enqueue(next);
				}
			}
		}
		for (ZoneGridElement tile = cameFrom.ContainsKey(goal) ? goal : null; tile != null && tile != start; tile = cameFrom[tile])
			path.Insert(0, tile);
		return path;
	}

	/// <summary>
	/// The tile becomes dug out: open ground that bunnies walk on.
	/// </summary>
	public void DigOut(ZoneGridElement inTile)
	{
		inTile.setToRoughDugState();
		MarkTile(inTile, false);
		inTile.SetFXDigging(false);
		SetTileType(inTile, dugTileType);
	}

	/// <summary>
	/// The dug tile is filled back: ground to dig again, its paint gone.
	/// </summary>
	public void FillIn(ZoneGridElement inTile)
	{
		inTile.digState = DigStateEnum.Dig;
		inTile.hp = inTile.maxHP;
		inTile.isPrettyWall = false;
		SetTileType(inTile, groundTileType);
	}

	private void SetTileType(ZoneGridElement inTile, TileType inTileType)
	{
		inTile.cTileType = inTileType;
		inTile.aStarObstacle = inTileType.aStarObstacle;
		inTile.collisionType = inTileType.collisionType;
		Destroy(inTile.tileObject);
		inTile.tileObject = (GameObject)Object.Instantiate(inTileType.prefab, new Vector3(inTile.position.x, -inTile.position.y, 0f), Quaternion.identity);
		inTile.tileObject.transform.parent = tilesGroup;
		MonoSingleton<GridSelectManager>.instance.UpdateRow((int)inTile.position.y);
	}

	public override bool TouchPress()
	{
		draggable = interactMode == InteractMode.Dig;
		ZoneGridElement tile = TileAtTouch();
		if ((interactMode == InteractMode.Fill || interactMode == InteractMode.Wallpaper) && tile != null)
			return Decorate(tile);
		if (!draggable || tile == null)
			return false;
		_marking = !tile.tag_Dig;
		MarkTile(tile, _marking);
		return true;
	}

	public override void TouchDrag()
	{
		ZoneGridElement tile = TileAtTouch();
		if (tile != null)
			MarkTile(tile, _marking);
	}

	private ZoneGridElement TileAtTouch()
	{
		Vector2 position = GetTouchPos(true);
		return GetTile(Mathf.RoundToInt(position.x), Mathf.RoundToInt(-position.y));
	}

	/// <summary>
	/// Only ground still to dig, below the surface, takes a mark.
	/// </summary>
	public void MarkTile(ZoneGridElement inTile, bool inMark)
	{
		if (inTile.tag_Dig == inMark || (inMark && (inTile == skyGridElement || !inTile.allowDigging || inTile.digState != DigStateEnum.Dig)))
			return;
		inTile.tag_Dig = inMark;
		if (inMark)
			digTiles.Add(inTile);
		else
			digTiles.Remove(inTile);
		inTile.SetDigSiteColor(inMark, inTile.digState == DigStateEnum.Dig);
	}

	/// <summary>
	/// In fill mode a dug tile the fill highlight allows is filled back; in wallpaper mode a dug
	/// tile takes the selected paint, or Clear takes its paint off. Each is paid its cost in gems.
	/// </summary>
	private bool Decorate(ZoneGridElement inTile)
	{
		bool fill = interactMode == InteractMode.Fill;
		if (inTile == skyGridElement || inTile.digState != DigStateEnum.Rough || (fill && (!inTile.allowDigging || inTile.furnitureCount > 0 || !inTile.allowFilling)))
			return false;
		if (selectedDecoration == null || !PlayerData.instance.CanAfford(null, false, selectedDecoration.storeCost, 0, null))
			return false;
		PlayerData.instance.gems -= selectedDecoration.storeCost;
		if (fill)
			FillIn(inTile);
		else
		{
			inTile.isPrettyWall = selectedDecoration.decorationType == DecorationType.Paint;
			if (inTile.isPrettyWall)
				inTile.prettyWallDef = selectedDecoration;
		}
		MonoSingleton<DataStateControl>.instance.flushSaveStatesToDisk();
		return true;
	}

	/// <summary>
	/// The grid overlay shows the highlights of any mode but Normal.
	/// </summary>
	public void SetInteractMode(InteractMode inMode)
	{
		interactMode = inMode;
		if (inMode == InteractMode.Normal)
			MonoSingleton<GridSelectManager>.instance.HideGrid();
		else
			MonoSingleton<GridSelectManager>.instance.ShowGrid();
	}

	/// <summary>
	/// A selected piece of furniture shows its edit popup, or the popup of the bunnies on it; a
	/// bunny's card closes.
	/// </summary>
	public void SelectTouchable(Touchable inTouchable)
	{
		_selectedTouchable = inTouchable;
		Furniture furniture = inTouchable as Furniture;
		selectedFurniture = furniture != null ? furniture.transform : null;
		foreach (string popupName in new string[] { "Furniture_Edit", "Furniture_Interacting", "Bunny_Card" })
		{
			Popup popup = HUDManager.instance.GetPopupPrefabWithName(popupName);
			if (popup != null && popup.shown)
				popup.Hide();
		}
		if (furniture != null)
			HUDManager.instance.ShowPopup(furniture.isAMine || furniture.InteractCount() > 0 ? "Furniture_Interacting" : "Furniture_Edit");
	}

	/// <summary>
	/// A tile marked for digging is green while it is still ground, else red.
	/// </summary>
	public void UpdateTileColorsForDigTiles()
	{
		foreach (ZoneGridElement tile in digTiles)
		{
			tile.SetDigSiteColor(tile.tag_Dig, tile.digState == DigStateEnum.Dig);
		}
	}
}
