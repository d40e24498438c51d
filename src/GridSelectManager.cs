/*
 * Manages two kinds of grid visuals for the zone, per-row background chunk meshes and a recycled
 * set of overlay row objects. The background is one list of chunk objects per zone row, rebuilt by
 * UpdateRow from each tile's dig state. Four overlay kinds (dig, wallpaper, floor, fill) each get
 * MAX_ROWS_IN_VIEW pooled objects whose vertex colours mark the tiles. init must run once after
 * the zone has its size and before anything else. UpdateGridLocation steps one layer at a time
 * through moveMeshRow. That method moves one object of each overlay kind from one end of its pool
 * to the other, repositions it, and has UpdateRow recolour it. ShowGrid and HideGrid switch the
 * overlays according to the zone's interact mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A run of columns in one row, from start up to but not including end; a run opens at a Dig tile
/// and closes at the first missing or Rough tile.
/// </summary>
class GridChunk
{
	public int start;
	public int end;
}

/// <summary>
/// Underlaying grid - executes multi selection operations upon requrest by Touch Manager.
/// </summary>
public class GridSelectManager : MonoSingleton<GridSelectManager>
{
	#region Public

	public GameObject gridGroundRowPrefab = null;
	public GameObject gridRowPrefab = null;

	/// <summary>
	/// init creates this many objects per overlay and moveMeshRow indexes the pool's last slot with
	/// it, so it must not change after init.
	/// </summary>
	public static int MAX_ROWS_IN_VIEW = 14;
	/// <summary>
	/// Top grid row the pooled row objects start from; moveMeshRow sets it to the negated layer id,
	/// never less than ignoreTopRowCount, the row the pool starts at.
	/// </summary>
	private int startRow = 0;
	//these are the ignored rows you never see in the game
	public int ignoreTopRowCount = 1;
	/// <summary>
	/// moveMeshRow stops recycling once the visible window would reach into this many rows at the
	/// bottom of the zone.
	/// </summary>
	public int ignoreBottomRowCount = 2;

	/// <summary>
	/// Indexed by zone row; each inner list holds the chunk objects UpdateRow built for that row.
	/// The parallel mesh lists let UpdateRow destroy both on the next rebuild.
	/// </summary>
	public List<List<GameObject>> gridMeshRowLists = new List<List<GameObject>>();
	public List<List<Mesh>> gridMeshMeshRowLists = new List<List<Mesh>>();

	/// <summary>
	/// The four object lists and the four mesh lists below stay index-aligned, so slot i of each
	/// refers to the same screen row; moveMeshRow rotates all eight together.
	/// </summary>
	public List<GameObject> gridDigRowInstObjs = new List<GameObject>();
	public List<GameObject> gridWallpaperRowInstObjs = new List<GameObject>();
	public List<GameObject> gridFloorRowInstObjs = new List<GameObject>();
	public List<GameObject> gridFillRowInstObjs = new List<GameObject>();

	private List<Mesh> gridDigRowMeshes = new List<Mesh>();
	private List<Mesh> gridWallpaperRowMeshes = new List<Mesh>();
	private List<Mesh> gridFloorRowMeshes = new List<Mesh>();
	private List<Mesh> gridFillRowMeshes = new List<Mesh>();

	#endregion

	//------------------
	public void init()
	{
		//one for each layer that exists - background chunked mesh rows
		for ( int i = 0; i < Zone.instance.gridSizeY; i++ )
		{
			// Calling init a second time would append a second set of row lists and pool objects.
			gridMeshRowLists.Add(new List<GameObject>());
			gridMeshMeshRowLists.Add(new List<Mesh>());
		}

		//one for each object that can dig - dig grid object
		for ( int i = ignoreTopRowCount; i < MAX_ROWS_IN_VIEW + ignoreTopRowCount; i++ )
		{	
			// The pool starts at rows ignoreTopRowCount through
			// ignoreTopRowCount+MAX_ROWS_IN_VIEW-1, rows 1 to 14 by default, at y = -row. Each
			// overlay kind sits at its own z depth.
			GameObject newInstObj = (GameObject)GameObject.Instantiate (gridRowPrefab, new Vector3(0, (i) * -1.0f, -0.1f), Quaternion.identity);
			gridDigRowInstObjs.Add(newInstObj);
			newInstObj.SetActive (false);
			newInstObj.transform.parent = Zone.instance.gridDigSquareGroup;
			// Reading MeshFilter.mesh gives each object its own mesh instance, so per-row vertex
			// colours do not spill into other rows.
			gridDigRowMeshes.Add(newInstObj.GetComponent<MeshFilter>().mesh);

			newInstObj = (GameObject)GameObject.Instantiate (gridRowPrefab, new Vector3(0, (i) * -1.0f, 2.5f), Quaternion.identity);
			gridWallpaperRowInstObjs.Add(newInstObj);
			newInstObj.SetActive (false);
			newInstObj.transform.parent = Zone.instance.gridDigSquareGroup;
			gridWallpaperRowMeshes.Add(newInstObj.GetComponent<MeshFilter>().mesh);

			//bunnies live at .25, put the floor at .23, to be visible up close
			newInstObj = (GameObject)GameObject.Instantiate (gridRowPrefab, new Vector3(0, (i+0.23f) * -1.0f, 1.4f), Quaternion.Euler(new Vector3 (90, 0, 0)));
			newInstObj.transform.localScale = new Vector3 (1, 3, 1);
			gridFloorRowInstObjs.Add(newInstObj);
			newInstObj.SetActive (false);
			newInstObj.transform.parent = Zone.instance.gridDigSquareGroup;
			gridFloorRowMeshes.Add(newInstObj.GetComponent<MeshFilter>().mesh);

			newInstObj = (GameObject)GameObject.Instantiate (gridRowPrefab, new Vector3(0, (i) * -1.0f, 2.9f), Quaternion.identity);
			gridFillRowInstObjs.Add(newInstObj);
			newInstObj.SetActive (false);
			// Fill rows are parented to the fill group, while the other three overlay kinds go
			// under the dig group.
			newInstObj.transform.parent = Zone.instance.gridFillSquareGroup;
			gridFillRowMeshes.Add(newInstObj.GetComponent<MeshFilter>().mesh);
		}
	}

	//-------------------
	/// <summary>
	/// move the grid of mesh objects to the correct place
	/// </summary>
	public void UpdateGridLocation( int newTopVisibleLayerId, int prevTopVisibleLayerId )
	{
		// Layer ids fall going down, so a larger new id means scrolling up. For example, moving
		// from -5 to -2 calls moveMeshRow with -4, -3 and -2, one row each.
		bool scrollingUp = newTopVisibleLayerId > prevTopVisibleLayerId;

		int numLayerDiff = Mathf.Abs(newTopVisibleLayerId - prevTopVisibleLayerId);
		int iTopLayerId = prevTopVisibleLayerId;

		for ( int i = 0; i < numLayerDiff; i++ )
		{
			iTopLayerId += ( scrollingUp ? 1 : -1 );
			moveMeshRow( iTopLayerId, scrollingUp );
		}
	}

	//---------------------
	private void moveMeshRow( int newTopVisibleLayerId, bool scrollingUp )
	{
		// prevRow is the pool's top row before this step. An id of -5 gives startRow 5, while ids
		// 0 and -1 both give startRow 1 with the default ignoreTopRowCount.
		int prevRow = startRow;

		// Layer ids are zero or negative going down; the clamp keeps startRow from going above the
		// pool's first row.
		startRow = (Mathf.Min( newTopVisibleLayerId, -ignoreTopRowCount )) * -1;
		
		if (scrollingUp)
		{
			// Scrolling up does nothing while the pool is already at the top row, or while the new
			// window would still reach the bottom limit. With gridSizeY 40, ignoreBottomRowCount 2
			// and 14 rows, that limit covers any startRow of 24 or more.
			if (prevRow <= ignoreTopRowCount)
				return;
			
			if (startRow + MAX_ROWS_IN_VIEW >= Zone.instance.gridSizeY - ignoreBottomRowCount)
				return;

		}
		else
		{
			// Scrolling down does nothing once the current window reaches the bottom limit, or
			// while both old and new tops are clamped at the top row.
			if (prevRow + MAX_ROWS_IN_VIEW >= Zone.instance.gridSizeY - ignoreBottomRowCount)
				return;
			
			if (prevRow <= ignoreTopRowCount && startRow <= ignoreTopRowCount) 
				return;
		}

		// Clamping can map two ids to the same row, and then the pool stays where it is.
		if ( prevRow == startRow )
			return;
			
		GameObject movedDigRow = null;
		GameObject movedWallpaperRow = null;
		GameObject movedFloorRow = null;
		GameObject movedFillRow = null;

		Mesh movedDigMesh = null;
		Mesh movedWallpaperMesh = null;
		Mesh movedFloorMesh = null;
		Mesh movedFillMesh = null;

		int newRowNum;

		if (scrollingUp)
		{
			// Scrolling up moves the bottom slot to slot 0 and reuses it for the new top row
			// startRow. Scrolling down moves slot 0 to the end and reuses it for the new bottom
			// row startRow+MAX_ROWS_IN_VIEW-1, for example row 19 when startRow is 6.
			movedDigRow = gridDigRowInstObjs[MAX_ROWS_IN_VIEW-1];
			gridDigRowInstObjs.RemoveAt(MAX_ROWS_IN_VIEW-1);
			gridDigRowInstObjs.Insert(0, movedDigRow);

			movedDigMesh = gridDigRowMeshes[MAX_ROWS_IN_VIEW-1];
			gridDigRowMeshes.RemoveAt(MAX_ROWS_IN_VIEW-1);
			gridDigRowMeshes.Insert(0, movedDigMesh);

			movedWallpaperRow = gridWallpaperRowInstObjs[MAX_ROWS_IN_VIEW-1];
			gridWallpaperRowInstObjs.RemoveAt(MAX_ROWS_IN_VIEW-1);
			gridWallpaperRowInstObjs.Insert(0, movedWallpaperRow);

			movedWallpaperMesh = gridWallpaperRowMeshes[MAX_ROWS_IN_VIEW-1];
			gridWallpaperRowMeshes.RemoveAt(MAX_ROWS_IN_VIEW-1);
			gridWallpaperRowMeshes.Insert(0, movedWallpaperMesh);

			movedFloorRow = gridFloorRowInstObjs[MAX_ROWS_IN_VIEW-1];
			gridFloorRowInstObjs.RemoveAt(MAX_ROWS_IN_VIEW-1);
			gridFloorRowInstObjs.Insert(0, movedFloorRow);

			movedFloorMesh = gridFloorRowMeshes[MAX_ROWS_IN_VIEW-1];
			gridFloorRowMeshes.RemoveAt(MAX_ROWS_IN_VIEW-1);
			gridFloorRowMeshes.Insert(0, movedFloorMesh);

			movedFillRow = gridFillRowInstObjs[MAX_ROWS_IN_VIEW-1];
			gridFillRowInstObjs.RemoveAt(MAX_ROWS_IN_VIEW-1);
			gridFillRowInstObjs.Insert(0, movedFillRow);

			movedFillMesh = gridFillRowMeshes[MAX_ROWS_IN_VIEW-1];
			gridFillRowMeshes.RemoveAt(MAX_ROWS_IN_VIEW-1);
			gridFillRowMeshes.Insert(0, movedFillMesh);

			newRowNum = startRow;
         }
		else
		{
			movedDigRow = gridDigRowInstObjs[0];
			gridDigRowInstObjs.RemoveAt(0);
			gridDigRowInstObjs.Add(movedDigRow);

			movedDigMesh = gridDigRowMeshes[0];
			gridDigRowMeshes.RemoveAt(0);
			gridDigRowMeshes.Add(movedDigMesh);

			movedWallpaperRow = gridWallpaperRowInstObjs[0];
			gridWallpaperRowInstObjs.RemoveAt(0);
			gridWallpaperRowInstObjs.Add(movedWallpaperRow);

			movedWallpaperMesh = gridWallpaperRowMeshes[0];
			gridWallpaperRowMeshes.RemoveAt(0);
			gridWallpaperRowMeshes.Add(movedWallpaperMesh);

			movedFloorRow = gridFloorRowInstObjs[0];
			gridFloorRowInstObjs.RemoveAt(0);
			gridFloorRowInstObjs.Add(movedFloorRow);

			movedFloorMesh = gridFloorRowMeshes[0];
			gridFloorRowMeshes.RemoveAt(0);
			gridFloorRowMeshes.Add(movedFloorMesh);

			movedFillRow = gridFillRowInstObjs[0];
			gridFillRowInstObjs.RemoveAt(0);
			gridFillRowInstObjs.Add(movedFillRow);

			movedFillMesh = gridFillRowMeshes[0];
			gridFillRowMeshes.RemoveAt(0);
			gridFillRowMeshes.Add(movedFillMesh);

			newRowNum = startRow +MAX_ROWS_IN_VIEW -1;
		}

		if (movedDigRow != null)
		{
			// The moved objects get the same y and z offsets init used, floor included. UpdateRow
			// then finds the dig object by its new y and recolours every overlay for that row.
			movedDigRow.transform.position = new Vector3( 0, (newRowNum) * -1f, -0.1f);
			movedWallpaperRow.transform.position = new Vector3( 0, (newRowNum) * -1f, 2.5f);
			movedFloorRow.transform.position = new Vector3( 0, (newRowNum+0.23f) * -1f, 1.4f);
			movedFillRow.transform.position = new Vector3( 0, (newRowNum) * -1f, 2.9f);
			UpdateRow (newRowNum);
		}
	}

	public void HideGrid()
	{
		// The object at list index ignoreTopRowCount (an index, not a row number) stands in for
		// its whole list, and the list is hidden only when that object is active.
		if (gridDigRowInstObjs[ignoreTopRowCount].activeSelf)
		{
			foreach(GameObject digRowObj in gridDigRowInstObjs)
			{
				digRowObj.SetActive(false);
			}
		}
		if (gridWallpaperRowInstObjs[ignoreTopRowCount].activeSelf)
		{
			foreach(GameObject wallpaperRowObj in gridWallpaperRowInstObjs)
			{
				wallpaperRowObj.SetActive(false);
			}
		}
		if (gridFloorRowInstObjs[ignoreTopRowCount].activeSelf)
		{
			foreach(GameObject floorRowObj in gridFloorRowInstObjs)
			{
				floorRowObj.SetActive(false);
			}
		}
		if (gridFillRowInstObjs[ignoreTopRowCount].activeSelf)
		{
			foreach(GameObject fillRowObj in gridFillRowInstObjs)
			{
				fillRowObj.SetActive(false);
			}
		}
	}

	public void ShowGrid()
	{
		// Turns on only the overlay that matches the interact mode and turns off the other three;
		// any other mode leaves the objects as they are.
		switch (Zone.instance.interactMode)
		{
			case InteractMode.Dig:
				for ( int i = 0; i < MAX_ROWS_IN_VIEW; i++ )
				{
					//turn on grid objects
					gridDigRowInstObjs[i].SetActive (true);

					gridWallpaperRowInstObjs[i].SetActive (false);

					gridFloorRowInstObjs[i].SetActive (false);

					gridFillRowInstObjs[i].SetActive (false);
				}
				break;
			case InteractMode.Fill:
				for ( int i = 0; i < MAX_ROWS_IN_VIEW; i++ )
				{
					//turn on grid objects
					gridDigRowInstObjs[i].SetActive (false);

					gridWallpaperRowInstObjs[i].SetActive (false);

					gridFloorRowInstObjs[i].SetActive (false);

					gridFillRowInstObjs[i].SetActive (true);
				}
				break;
			case InteractMode.Wallpaper:
				for ( int i = 0; i < MAX_ROWS_IN_VIEW; i++ )
				{
					//turn on grid objects
					gridDigRowInstObjs[i].SetActive (false);

					gridWallpaperRowInstObjs[i].SetActive (true);

					gridFloorRowInstObjs[i].SetActive (false);

					gridFillRowInstObjs[i].SetActive (false);
				}
				break;
			case InteractMode.Floor:
				for ( int i = 0; i < MAX_ROWS_IN_VIEW; i++ )
				{
					//turn on grid objects
					gridDigRowInstObjs[i].SetActive (false);

					gridWallpaperRowInstObjs[i].SetActive (false);

					gridFloorRowInstObjs[i].SetActive (true);

					gridFillRowInstObjs[i].SetActive (false);
				}
				break;
		}
	}

	//---------------------
	public void UpdateAllRows()
	{
		// Rebuilds the background chunks of every zone row; overlay colours change only for rows
		// the pool currently covers.
		for ( int i = 0; i < gridMeshRowLists.Count; i++ )
		{
			UpdateRow( i );
		}
	}

	//---------------------
	public void UpdateRow( int inRow )
	{
		// The row's previous chunk meshes and objects are destroyed before the scan, so repeated
		// calls do not pile up chunks.
		List<Mesh> meshList = gridMeshMeshRowLists[inRow];
		List<GameObject> gridObjectList = gridMeshRowLists[inRow];
		
		foreach( Mesh msh in meshList )
		{
			UnityEngine.Object.Destroy(msh);
		}
		foreach ( GameObject obj in gridObjectList )
		{
			UnityEngine.Object.Destroy(obj);
		}

		meshList.Clear();
		gridObjectList.Clear();

		List<GridChunk> chunks = new List<GridChunk>();
		GridChunk curChunk = null;

		// Tiles that are neither Rough nor Dig keep an open chunk going but never start one.
		for ( int x = 0; x <= Zone.instance.gridSizeX; x++ )
		{
			//edge boundary has no tile, and so we just need to create a chunk to the edge if one exists
			//or just find out that we should ignore this row.
			ZoneGridElement ele = Zone.instance.GetTile(x, inRow);

			if (ele == null || ele.digState == DigStateEnum.Rough)
			{
				//we found a x that should not be in a chunk.
				if (curChunk != null)
				{
					curChunk.end = x;
					chunks.Add ( curChunk );
					curChunk = null;
				}
			}
			else if (ele.digState == DigStateEnum.Dig)
			{
				//we found a x that should be in a chunk.
				if (curChunk == null)
				{
					curChunk = new GridChunk();
					curChunk.start = x;
				}
			}
		}
		foreach (GridChunk gc in chunks)
		{
			Mesh chunkMesh = new Mesh();

			Vector3[] corners = new Vector3[4];
			int totalDist = gc.end - gc.start;
			
			// Tiles are centred on integer x and are one unit wide. A chunk with start 2 and end 5
			// spans x from 1.4995 to 4.5005, covering columns 2 to 4 with 0.0005 of overlap at
			// each side.
			corners[0] = new Vector3( gc.start - 0.5005f, 0.5005f, 0.001f );
			corners[1] = new Vector3( gc.start - 0.5005f, -0.5005f , 0.001f);
			corners[2] = new Vector3( gc.end - 0.4995f, 0.5005f, 0.001f );
			corners[3] = new Vector3( gc.end - 0.4995f, -0.5005f, 0.001f );
			
			int[] tris = new int[6];
			// Two triangles, 0-2-3 and 0-3-1, cover the quad.
			tris[0] = 0; tris[1] = 2; tris[2] = 3; tris[3] = 0; tris[4] = 3; tris[5] = 1;

			Vector2[] corners2d = new Vector2[4];

			// Atlas cells are 1/8 wide, so u runs from start/8 to end/8 and each grid column maps
			// to one atlas column.
			float dimension = 0.125f;

			//find which tile texture to use based on the row.
			int remainingRows = inRow;
			// Maps the row to a texture atlas band of 8 rows of 0.125 each, flipped so lower rows
			// use lower v.
			while ( remainingRows >= 8 )
			{
				remainingRows -= 8;
			}
			// The loop above leaves inRow mod 8. For row 11 that is 3, flipped to 4, which gives v
			// from 0.5005 to 0.6245.
			remainingRows = 7-remainingRows;
			corners2d[0] = new Vector2( dimension * gc.start, dimension * remainingRows + dimension - 0.0005f);
			corners2d[1] = new Vector2( dimension * gc.start, dimension * remainingRows + 0.0005f);
			corners2d[2] = new Vector2( dimension * gc.start + dimension * totalDist, dimension * remainingRows + dimension - 0.0005f);
			corners2d[3] = new Vector2( dimension * gc.start + dimension * totalDist, dimension * remainingRows + 0.0005f);

			chunkMesh.vertices = corners;
			chunkMesh.triangles = tris;
			chunkMesh.uv = corners2d;					
			chunkMesh.RecalculateBounds();
			
			GameObject chunkObj = new GameObject();
			chunkObj.transform.parent = Zone.instance.gridBackgroundChunksGroup;
			// Vertices are relative to the chunk object, which sits at y = -row like the pool
			// rows.
			chunkObj.transform.position = new Vector3(0, inRow * -1, 0.0f);

			chunkObj.name = "Chunk";
			MeshFilter chunkFilter = chunkObj.AddComponent<MeshFilter>();
			MeshRenderer chunkRenderer = chunkObj.AddComponent<MeshRenderer>();
			chunkFilter.mesh = chunkMesh;

			// Every 8 rows share one zone layer's material; rows 8 to 15 use layers[1].
			int layerId = inRow / 8;
			chunkRenderer.sharedMaterial = Zone.instance.layers[ layerId ].mat;

			gridObjectList.Add(chunkObj);
			meshList.Add(chunkMesh);
		}

		int indexForGridRowObjects = -1;
		for ( int i = 0; i < gridDigRowInstObjs.Count; i++ )
		{
			GameObject diggingGridRowInstObj = gridDigRowInstObjs[i];

			// Pool rows sit at y = -row, so this finds the slot covering inRow. Rows outside the
			// pool return below once their chunks are rebuilt.
			if (diggingGridRowInstObj.transform.position.y * -1f == inRow)
			{
				indexForGridRowObjects = i;
			}
		}

		if (indexForGridRowObjects < 0)
			return;

		Mesh digMesh = gridDigRowMeshes[indexForGridRowObjects];
		// Colours are written at index j+i*8, so the row prefab mesh must have eight vertices per
		// column, in column order.
		Color[] digColors = new Color[digMesh.vertexCount];
		Mesh wallpaperMesh = gridWallpaperRowMeshes[indexForGridRowObjects];
		Color[] wallpaperColors = new Color[wallpaperMesh.vertexCount];
		Mesh floorMesh = gridFloorRowMeshes[indexForGridRowObjects];
		Color[] floorColors = new Color[floorMesh.vertexCount];
		Mesh fillMesh = gridFillRowMeshes[indexForGridRowObjects];
		Color[] fillColors = new Color[fillMesh.vertexCount];

		for ( int i = 0; i < Zone.instance.gridSizeX; i++ )
		{
			ZoneGridElement ele = Zone.instance.GetTile(i, inRow);

			// Rough tiles get a faint wallpaper tint at alpha 0.25; all other tiles are clear.
			if (ele.digState == DigStateEnum.Rough)
			{
				for (int j = 0; j < 8; j++)
				{
					wallpaperColors[j+i*8] = new Color(1,1,1,0.25f);
				}
			}
			else 
			{
				for (int j = 0; j < 8; j++)
				{
					wallpaperColors[j+i*8] = new Color(1,1,1,0);
				}
			}
			
			// The floor tint marks tiles not in Dig state whose tile type has a floor.
			if (ele.digState != DigStateEnum.Dig && ele.cTileType.roomType == TileRoomType.HasFloor)
			{
				for (int j = 0; j < 8; j++)
				{
					floorColors[j+i*8] = new Color(1,1,1,0.25f);
				}
			}
			else 
			{
				for (int j = 0; j < 8; j++)
				{
					floorColors[j+i*8] = new Color(1,1,1,0);
				}
			}

			if (ele.digState == DigStateEnum.Rough)
			{
				for (int j = 0; j < 8; j++)
				{
					wallpaperColors[j+i*8] = new Color(1,1,1,0.25f);
				}
			}
			else 
			{
				for (int j = 0; j < 8; j++)
				{
					wallpaperColors[j+i*8] = new Color(1,1,1,0);
				}
			}

			// Only diggable tiles without furniture get dig or fill marks. Tiles in Dig state show
			// the dig overlay, and other tiles show the fill overlay if they allow filling.
			if (ele.allowDigging && ele.furnitureCount <= 0)
			{
				if( ele.digState == DigStateEnum.Dig )
				{
					for ( int j= 0; j < 8; j++)
					{
						digColors[j+i*8] = new Color(1,1,1,0.5f);
						fillColors[j+i*8] = new Color(1,1,1,0);
					}
				}
				else
				{
					for ( int j= 0; j < 8; j++)
					{
						digColors[j+i*8] = new Color(1,1,1,0);
						if (ele.allowFilling)
						{
							fillColors[j+i*8] = new Color(1,1,1,0.5f);
						}
						else
						{
							fillColors[j+i*8] = new Color(1,1,1,0f);
						}
					}
				}
			}
			else
			{
				for ( int j= 0; j < 8; j++)
				{
					digColors[j+i*8] = new Color(1,1,1,0);
					fillColors[j+i*8] = new Color(1,1,1,0);
				}
			}

		}
		// Assigning the whole arrays pushes the colours into the per-instance meshes made in init.
		digMesh.colors = digColors;
		wallpaperMesh.colors = wallpaperColors;
		floorMesh.colors = floorColors;
		fillMesh.colors = fillColors;
	}
}
