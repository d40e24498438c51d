/*
 * Runs one piece of furniture placed in the zone: placing it by drag, counting it on the grid
 * tiles it covers, seating bunnies on its interact nodes, and removing it by selling or returning
 * it to inventory. Init must run first, because it sets up the guid, collider, mesh, shadow, the
 * mine corner tiles and the interactNodesBeingUsed array that most other methods index alongside
 * interactNodes. While dragging, TouchDrag checks each candidate position against tiles and nearby
 * furniture, and TouchDragRelease either commits the placement with quest credit or rolls it back.
 * Mines build up gems through UpdateMineAlways and, for time the app was closed,
 * doAppClosedLogicForMine, using calculateGemMultiplier over the seated bunnies. Movers drive
 * themselves with wheel physics in UpdateMover or UpdateMoverUnity5.
 */
using BVModels;
using MathHelper;
using System.Collections.Generic;
using UnityEngine;

public class Furniture : DragObject
{
	public GameObject furnitureMesh;

	/// <summary>
	/// Set once a real return has started, so a second ReturnToInventory call does nothing. Eggs
	/// and mines leave before it is set.
	/// </summary>
	private bool returningToInventory;

	/// <summary>
	/// Looping dig sound for a mine. UpdateMineOnCamera creates it while a bunny works an unfilled
	/// mine and removes it when either condition ends.
	/// </summary>
	[System.NonSerialized]
	public AudioManager.FadeMusicItem fadeItemInst;

	/// <summary>
	/// Worked out in Init from the platform quality level. When false, UpdateShadow only hides the
	/// shadow.
	/// </summary>
	[System.NonSerialized]
	public bool useShadow = false;

	// Furniture that operate differently
	public bool isAMine;
	public bool isAnEgg;

	public int minLevel;
	public int maxLevel = 100;

	// parameters for isAMine
	public GameObject mineSparkly;
	/// <summary>
	/// Instance of mineSparkly made in Init. It is shown while the mine is not fully dug out and
	/// parented to the HUD group, not to this object.
	/// </summary>
	private GameObject mineSparklyInst;

	/// <summary>
	/// Child pieces of mineSparklyInst, one per corner tile. Each stays visible until its tile
	/// reaches DigStateEnum.Rough.
	/// </summary>
	private GameObject leftTopSparkly;
	private GameObject leftBottomSparkly;
	private GameObject rightTopSparkly;
	private GameObject rightBottomSparkly;

	/// <summary>
	/// The four grid tiles around a mine's centre, looked up once in Init. They stay null for
	/// furniture that is not a mine, and the mine checks return false in that case.
	/// </summary>
	private ZoneGridElement leftTop;
	private ZoneGridElement leftBottom;
	private ZoneGridElement rightTop;
	private ZoneGridElement rightBottom;

	private int idlePlayNum;

	public GameObject mineGemSpawns;
	private MineGemSpawns mineGemSpawnsInst;
	private GameObject mineGemSpawnsInstObj;
	public Transform mineGemSpawnsLocator;
	
	public bool lastWasInteracting;
	private bool lastWasMaxedOut;

	public bool didSetPlaceQuest;
	public bool didSetInteractQuest;

	public bool ignorePlacementLimit;

	public bool allowPlacementInFront;

	/// <summary>
	/// Grid elements this furniture has counted itself on. Every entry has had furnitureCount
	/// raised exactly once, so each path that clears the list lowers the count once per entry
	/// first. Without that, tiles would keep a stale count.
	/// </summary>
	private List<ZoneGridElement> affectedElements = new List<ZoneGridElement>();

	//drag stuff
	private bool startedInDragBorder;

	//other
	[HideInInspector]
	public GameObject mesh;
	/// <summary>
	/// Renderer of the loaded mesh. It is null when no mesh was loaded or after UnloadMesh.
	/// </summary>
	private Renderer meshRenderer;

	/// <summary>
	/// Depth used for an invalid drag position, so a rejected item is drawn in front at z =
	/// -liftZOffset rather than at zDepth.
	/// </summary>
	private float liftZOffset = 1f;

	private bool isDragging;
	private bool modeBarOpen;

	public float zDepth;

	public bool allowOnTopLevel;

	public bool boxColliderIsTrigger;
	
	public double lastUpdateTime;
	/// <summary>
	/// Fractional gem total of a mine. It grows every frame while a bunny works the mine and is
	/// capped at itemDef.furnitureGemsMax.
	/// </summary>
	public double currentGems;
	/// <summary>
	/// Whole-gem value last shown, so the gem icons are rebuilt only when the integer part changes.
	/// </summary>
	private int lastIntGems;

	/// <summary>
	/// Position when the drag began, restored if an already placed item is released somewhere
	/// invalid.
	/// </summary>
	private Vector3 lastGoodDragPosition;
	private bool validDragPosition;

	/// <summary>
	/// One flag per entry of interactNodes, same length and order, allocated in Init. A true flag
	/// means that node's slot is taken.
	/// </summary>
	[HideInInspector]
	public bool[] interactNodesBeingUsed;
	
	public bool ejectBunniesOnCollide = true;
	
	public bool editSpin = true;
	public float gameRotation;
	public float gameRotationMax = 180f;
	[HideInInspector]
	public float gameHue;

	/// <summary>
	/// When true, the item is counted in the zone furniture total, parented under the zone
	/// furniture group (which TouchDrag scans for overlaps) and saved through FurnitureDataControl.
	/// </summary>
	protected bool parentsToFurnitureGroup = true;

    public GameObject shadowObject;
    /// <summary>
    /// Longest distance down the shadow ray looks for a floor. It also sets the scale falloff in
    /// UpdateShadow.
    /// </summary>
    private float shadowHeight = 3f;
    private RaycastHit floorCollideHit;

    //mover
    public bool mover;
    public float moverSpeedMax;
	public float moverAccel;
	public float moverWheelSpeedMax;
	private float moverWheelSpeed;
	public WheelCollider[] moverWheels;
    private Transform[] moverWheelMeshes;
	public string[] moverWheelMeshNames;
    /// <summary>
    /// Target yaw of a mover, either -90 or 90. Collisions and stuck detection flip its sign to
    /// turn the mover around.
    /// </summary>
    private float moverRotateTo = -90f;
    private bool moverFinishedRotate;
	/// <summary>
	/// Number of grounded frames the mover has pushed since its last turn. After 10 such frames at
	/// almost zero speed, the mover counts itself as blocked.
	/// </summary>
	private int moverDidAddForce;
	public float motorTorque;

	private AnimationEventSound animSoundComponent;

	public bool interactive;
	public bool interactSequence; //Go from one to the other in the order of the array
	public FurnitureInteractNode[] interactNodes;
	public bool rotator;
	public FurnitureInteractRotator[] rotatorNodes;

	 //Objects
	 public GameObject objectActivateOnInteract;
	public string objectActivateOnInteractName = string.Empty;

	// Animations
	public string animOnIdle = string.Empty;
	public string animOnInteract = string.Empty;

	// Audio
	public string audioInteractStart;
	public string audioInteractStop;
	public string audioInteract;
	public bool audioInteractUsesAnimForLoop;
	private AudioObject audioInteractInst;
	
	/// <summary>
	/// Index of the one node left active when interactSequence is set. Turning nodes off resets it
	/// to 0.
	/// </summary>
	private int interactSequenceID;


	public string audioIdle;
	public bool audioIdleUsesAnimForLoop;
	private AudioObject audioIdleInst;

	public string furnitureMeshResource = string.Empty;

	//non editable
	public bool isInteracting;
	public Transform trans;
	public bool isOnCamera = true;
	private Camera_Underground mainCamComp;
	public BoxCollider boxCollider;
	public Bounds colliderBounds;
	public Vector3 lastPos;
	public Vector3 lastPosOptimized;
	private Vector3 lastCamPos;
	/// <summary>
	/// Rigidbody settings read in Init. Drag release and PausePhysics(false) restore them after
	/// temporary changes.
	/// </summary>
	private bool isKinematic;
	private bool useGravity;

	public DeltaRemoteSerializable<FurnitureState> serializer = null;
	
	/// <summary>
	/// Makes Init a one-time call even if it runs more than once.
	/// </summary>
	protected bool initted = false;
	
	//Bunnies that have bene ejected at least once
	private List<FSMBunny> bunniesEjected;

	private Vector3 oldColliderSize;
	private double bunnyEjected = -1;
	
	/// <summary>
	/// Objects this furniture is touching right now. An empty list marks the first contact, which
	/// is the only contact that plays drop effects and gives placement quest credit, so stacked
	/// pieces are not counted twice.
	/// </summary>
	private List<GameObject> currentCollideObjects = new List<GameObject>();

	//Sell is just a special Return to Inventory that returns no items and goes straight to trash
	public void Sell()
	{
		// Credits and logs the sell value first. The cleanup that follows matches
		// ReturnToInventory, but it ends by destroying the object instead of handing it back to
		// inventory.
		PlayerData.instance.AddGems(itemDef.storeSellValue);
		LoggingControl.logCurrencyAction(LogCurrencyType.Gems, itemDef.storeSellValue, PlayerData.instance.gems, LogCurrencySourceType.Store, LogCurrencySourceId.Furniture, itemDef.defID);
		LoggingControl.logInventoryAction(guid, LogInvItemType.Furniture, "-1", LogInvAction.Sell, 0, -1);
		CountData.instance.IncrementCount(itemDef.defID, CountType.FurnitureSold);

		zone.SelectTouchable(null);
		
		if(didSetPlaceQuest)
		{
			if(itemDef.furniturePlaceQuest != "-1")
			{
				MonoSingleton<QuestData>.instance.DecrementQuestWithID(itemDef.furniturePlaceQuest, guid);
			}
		}
		// Removes this object from the touch lists of furniture it rests on or under. Otherwise
		// their list would never empty, and later drops onto them would skip effects and quest
		// credit.
		foreach(GameObject collideObject in currentCollideObjects)
		{
			if (collideObject != null)
			{
				Furniture furnitureObj = collideObject.GetComponent<Furniture>();
				if (furnitureObj != null)
				{
					furnitureObj.OnCollisionExit(gameObject);
				}
			}
		}
		// Gives back every grid count this item holds. A row is redrawn only when a tile's count
		// falls to zero.
		foreach(ZoneGridElement element in affectedElements)
		{
			element.furnitureCount--;
			if(element.furnitureCount == 0)
			{
				MonoSingleton<GridSelectManager>.instance.UpdateRow((int)element.position.y);
			}
		}
		affectedElements.Clear();
		EjectBunnies();
		Destroy(shadowObject);
		// Only decrements the zone-wide total when a zone is assigned, then refreshes the player
		// UI that shows it.
		if(zone != null)
		{
			Zone.instance.furnitureCount--;
			PlayerData.instance.UpdatePlayerUI();
		}

		if(parentsToFurnitureGroup)
        {
			FurnitureDataControl.instance.dataManager.removeChild(this);
		}
		
		Destroy(gameObject);
	}

	//Returns true if the mine is done (or no mine, though you shouldn't use this for that)
	public bool IsMineDugOut()
	{
		// Dug out means all four corner tiles are Rough. One unresolved corner, or a missing tile
		// such as on non-mine furniture, gives false.
		if(leftTop == null || leftBottom == null || rightTop == null || rightBottom == null)
		{
			return false;
		}

		if(leftTop.digState != DigStateEnum.Rough || leftBottom.digState != DigStateEnum.Rough || rightTop.digState != DigStateEnum.Rough || rightBottom.digState != DigStateEnum.Rough)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Unlike IsMineDugOut, one Rough corner is enough here. With three corners unfinished and one
	/// Rough, this returns true while IsMineDugOut returns false.
	/// </summary>
	public bool IsMineShowing()
	{
		if(leftTop == null || leftBottom == null || rightTop == null || rightBottom == null)
		{
			return false;
		}

		if(leftTop.digState == DigStateEnum.Rough || leftBottom.digState == DigStateEnum.Rough || rightTop.digState == DigStateEnum.Rough || rightBottom.digState == DigStateEnum.Rough)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Shows the sparkle of each corner that is not yet Rough and hides it once it is. SetActive is
	/// called only when the state must change. The corner sparkles must have been found in Init.
	/// </summary>
	private void UpdateMineSparkly()
	{
		if(leftTop == null || leftBottom == null || rightTop == null || rightBottom == null)
		{
			return;
		}
		
		if(leftTop.digState == DigStateEnum.Rough)
		{
			if(leftTopSparkly.activeInHierarchy)
			{
				leftTopSparkly.SetActive(false);
			}
		}
		else if(!leftTopSparkly.activeInHierarchy)
		{
			leftTopSparkly.SetActive(true);
		}
		if(leftBottom.digState == DigStateEnum.Rough)
		{
			if(leftBottomSparkly.activeInHierarchy)
			{
				leftBottomSparkly.SetActive(false);
			}
		}
		else if(!leftBottomSparkly.activeInHierarchy)
		{
			leftBottomSparkly.SetActive(true);
		}
		if(rightTop.digState == DigStateEnum.Rough)
		{
			if(rightTopSparkly.activeInHierarchy)
			{
				rightTopSparkly.SetActive(false);
			}
		}
		else if(!rightTopSparkly.activeInHierarchy)
		{
			rightTopSparkly.SetActive(true);
		}
		if(rightBottom.digState == DigStateEnum.Rough)
		{
			if(rightBottomSparkly.activeInHierarchy)
			{
				rightBottomSparkly.SetActive(false);
			}
		}
		else if(!rightBottomSparkly.activeInHierarchy)
		{
			rightBottomSparkly.SetActive(true);
		}
	}
	
	/// <summary>
	/// A directly assigned prefab wins over the resource name, which is looked up with a
	/// "Furniture:" prefix in the PrefabManager. If neither is set, mesh stays null and the
	/// mesh-based setup in Init is skipped.
	/// </summary>
	private void LoadMesh()
	{
		if(furnitureMesh != null)
		{
			mesh = (GameObject)GameObject.Instantiate(furnitureMesh);
		}
		else if(furnitureMeshResource != string.Empty)
		{
			mesh = MonoSingleton<PrefabManager>.instance.GetPrefabWithID("Furniture:" + furnitureMeshResource);
		}
			
		if(mesh != null)
		{
			// The mesh sits at the furniture's origin and is turned 180 degrees about Y. Movers
			// rely on this when they push along negative forward.
			mesh.transform.parent = transform;
			mesh.transform.localPosition = Vector3.zero;
			mesh.transform.localRotation = Quaternion.identity;
			mesh.transform.Rotate(new Vector3(0,180f,0));
			mesh.name = itemDef.inGameName;
			meshRenderer = mesh.GetComponent<Renderer>();
		}
	}
	
	/// <summary>
	/// Only a mesh that came from furnitureMeshResource is destroyed here. A mesh built from the
	/// furnitureMesh prefab is left in place.
	/// </summary>
	private void UnloadMesh()
	{
		if(furnitureMesh == null)
		{
			if(furnitureMeshResource != string.Empty)
			{
				Destroy(mesh);
				mesh = null;
				meshRenderer = null;
			}
		}
	}

	/// <summary>
	/// While the application is closing, or when FurnitureControl is missing or not yet
	/// initialised, unregistering is skipped.
	/// </summary>
	public override void OnDestroy()
	{
		if(!DataStateControl.applicationClosing)
		{
			if(!MonoSingletonNoCreate<FurnitureControl>.NullOrNotInitted())
			{
				MonoSingletonNoCreate<FurnitureControl>.instance.UnregisterFurnitureObj(this);
			}
        }
        base.OnDestroy();
    }

	/// <summary>
	/// Guid priority: a passed-in guid of 1 or more, then an existing guid of 1 or more, then a new
	/// one from the guid control. Mines request theirs with the "normal" argument.
	/// </summary>
	public override void Init(int inGuid = -1) 
	{
		if(!initted)
		{
			base.Init();

			initted = true;

			MonoSingletonNoCreate<FurnitureControl>.instance.RegisterFurnitureObj(this);
			
			if(inGuid >= 1)
			{
				guid = inGuid;
			}
			else if(guid < 1)
			{
				if (isAMine)
				{
					guid = MonoSingletonNoCreate<NetworkControl>.instance.guidControl.requestGUID("normal");
				}
				else
				{
					guid = MonoSingletonNoCreate<NetworkControl>.instance.guidControl.requestGUID();
				}
			}

			//remote state handling
			serializer = new DeltaRemoteSerializable<FurnitureState>(this);

			// Shadows are used only at quality UltraLow or above. Otherwise the shadow object is
			// destroyed once here.
			useShadow = (MonoSingletonNoCreate<PlatformManager>.instance.qualityLevel >= QualityLevel.UltraLow);
			if(!useShadow)
			{
				if(shadowObject != null)
				{
					Destroy(shadowObject);
					shadowObject = null;
				}
			}
			else if(shadowObject != null)
			{
				// A kept shadow is moved under the zone shadow group, so it no longer follows this
				// transform and UpdateShadow must place it each time.
				shadowObject.transform.parent = zone.shadowGroup;
			}
			
			bunniesEjected = new List<FSMBunny>();

			trans = transform;
			// The collider is assumed to be a BoxCollider. colliderBounds is taken once here and
			// then drives the tile ranges in UpdateTiles and MineUpdateAllowDigging.
			boxCollider = GetComponent<Collider>() as BoxCollider;
			colliderBounds = boxCollider.bounds;
			mainCamComp = MonoSingletonNoCreate<Camera_Underground>.instance;
			
			// Keeps the rigidbody's own settings so that dragging and pausing can restore them
			// later.
			if(GetComponent<Rigidbody>() != null)
			{
				isKinematic = GetComponent<Rigidbody>().isKinematic;
				useGravity = GetComponent<Rigidbody>().useGravity;
			}
			
			LoadMesh();

			// Wheel transforms are found by name inside the loaded mesh, so movers need a mesh.
			if(mover)
			{
				// load the mover meshes, attach them to the object, and then provide transforms for the wheels
				moverWheelMeshes = new Transform[moverWheelMeshNames.Length];
				for(int i = 0; i < moverWheelMeshNames.Length; i++)
				{
					moverWheelMeshes[i] = mesh.transform.FindChildByName(moverWheelMeshNames[i]);
				}
			}
			
			if(isAMine)
			{
				// Grid rows grow downward while world y grows upward, hence the negation, and the
				// casts truncate toward zero. At position (5.5, -3.5): leftTop is (5, 3),
				// leftBottom (5, 4), rightTop (6, 3), rightBottom (6, 4).
				leftTop = Zone.instance.GetTile((int)(transform.position.x - 0.5f), (int)(transform.position.y + 0.5f)*-1);
				leftBottom = Zone.instance.GetTile((int)(transform.position.x - 0.5f), (int)(transform.position.y - 0.5f)*-1);
				rightTop = Zone.instance.GetTile((int)(transform.position.x + 0.5f), (int)(transform.position.y + 0.5f)*-1);
				rightBottom = Zone.instance.GetTile((int)(transform.position.x + 0.5f), (int)(transform.position.y - 0.5f)*-1);
				timeBeforeDrag = 0; //mines are not draggable anyway, but this should prevent the mine param from opening on down
				
				draggable = false;
				passThroughToWorldOnDrag = true;

				// Both the sparkle and the gem display start hidden. UpdateMineOnCamera and
				// UpdateMineAlways show them as the mine's state calls for.
				mineSparklyInst = (GameObject)GameObject.Instantiate(mineSparkly);
				mineSparklyInst.transform.position = new Vector3(transform.position.x, transform.position.y, 0f);
				mineSparklyInst.SetActive(false);
				mineSparklyInst.transform.parent = Zone.instance.hudGroup;

				mineGemSpawnsInst = ((GameObject)GameObject.Instantiate(mineGemSpawns)).GetComponent<MineGemSpawns>();
				mineGemSpawnsInst.transform.parent = transform;
				mineGemSpawnsInst.transform.position = new Vector3(transform.position.x, transform.position.y - 0.37f, 3f);
				mineGemSpawnsInstObj = mineGemSpawnsInst.gameObject;
				mineGemSpawnsInstObj.SetActive(false);
				mineGemSpawnsInst.parentFurniture = this;
				
				// The chunk names pair up with corners as given here, with Chunk4 for right top
				// and Chunk3 for right bottom.
				leftTopSparkly = mineSparklyInst.transform.FindChildByName("Chunk1").gameObject;
				leftBottomSparkly = mineSparklyInst.transform.FindChildByName("Chunk2").gameObject;
				rightTopSparkly = mineSparklyInst.transform.FindChildByName("Chunk4").gameObject;
				rightBottomSparkly = mineSparklyInst.transform.FindChildByName("Chunk3").gameObject;
			}
			else if(mover)
			{
				// Mines and movers start dragging at once. Other furniture waits 0.1 seconds after
				// touch-down.
				timeBeforeDrag = 0f;
			}
			else
			{
				timeBeforeDrag = 0.1f;
			}

			// Reversed in Sell and ReturnToInventory, which decrement the same zone counter.
			if(parentsToFurnitureGroup)
			{
				transform.parent = zone.furnitureGroup;
				Zone.instance.furnitureCount++;
			}
			
			PlayerData.instance.UpdatePlayerUI();

			//set up objects
			if(objectActivateOnInteractName != string.Empty)
			{
				objectActivateOnInteract = mesh.transform.FindChildByName(objectActivateOnInteractName).gameObject;
			}

			if(objectActivateOnInteract!=null)
			{
				objectActivateOnInteract.SetActive(false);
			}
			
			// Resolves the named animation and rotator transforms of every node animation inside
			// the mesh. With no mesh, these stay unresolved.
			foreach(FurnitureInteractNode node in interactNodes)
			{
				foreach(FurnitureInteractNodeAnim anim in node.anims)
				{
					if(mesh != null)
					{
						//if child rotators have stuff defined, make sure we grab it
						if(anim.animNodeName != string.Empty)
						{
							anim.animNode = mesh.transform.FindChildByName(anim.animNodeName);
						}
						if(anim.rotatorNodeName != string.Empty)
						{
							anim.rotatorNode = mesh.transform.FindChildByName(anim.rotatorNodeName);
						}
					}
				}
			}

			if(mesh != null)
			{
				foreach(FurnitureInteractRotator node in rotatorNodes)
				{
					//if objects have stuff defined, make sure we grab it
					if(node.objName!=string.Empty)
					{
						node.trans = mesh.transform.FindChildByName(node.objName);
					}
						
				}
			}
	
			if(mesh != null)
			{
				if(itemDef.furnitureColorDef != null)
				{
					SetAllChildColors(mesh.transform, itemDef.furnitureColorDef.color);
				}
			}
			
			gameObject.tag = "Furniture";
			touchableType = TouchableType.Furniture;

			// Sized to interactNodes, so every node starts free.
			interactNodesBeingUsed = new bool[interactNodes.Length];

			// Idle audio is either a directly played sound, or an animation event at time 0 on the
			// idle clip that has AnimationEventSound play audioIdle on each pass.
			if(!audioIdleUsesAnimForLoop)
			{
				if(!string.IsNullOrEmpty(audioIdle))
				{
					audioIdleInst = AudioManager.PlaySound(audioIdle, transform);
				}
			}
			else
			{
				if(audioIdle != string.Empty) // if we have a sound being played on animation events (IDLE)
				{
					if(animSoundComponent == null)
					{
						animSoundComponent = mesh.AddComponent<AnimationEventSound>();
					}
					
					AnimationEvent evt = new AnimationEvent();
					evt.functionName = "PlayStartSound";
					evt.time = 0f;
					animSoundComponent.soundName = audioIdle;
					if(mesh.GetComponent<Animation>() != null && mesh.GetComponent<Animation>()[animOnIdle] != null)
						mesh.GetComponent<Animation>()[animOnIdle].clip.AddEvent(evt);
				}
			}

			// Restarts the idle clip from the beginning only when it is not already playing.
			if(animOnIdle != string.Empty && mesh.GetComponent<Animation>() != null && !mesh.GetComponent<Animation>().IsPlaying(animOnIdle))
			{
				mesh.GetComponent<Animation>().Stop();
				mesh.GetComponent<Animation>().Rewind(animOnIdle);
				mesh.GetComponent<Animation>().Play(animOnIdle);
			}
		}
	}
	
	/// <summary>
	/// Recurses over the whole subtree and sets the "_Color1" shader property on every renderer it
	/// finds.
	/// </summary>
	private void SetAllChildColors(Transform inTrans, Color inColor)
	{
        if(inTrans.GetComponent<Renderer>()!=null)
        {
            inTrans.GetComponent<Renderer>().material.SetColor("_Color1", inColor);
		}
		foreach(Transform childTrans in inTrans)
		{
			SetAllChildColors(childTrans, inColor);
		}
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	//future?: used for centering bunnies on interactNodes
	public int GetFreeNodeID(Vector3 inPosition)
	{
		int freeNode = -1;
		float bestDistance = -1;

        
		// Nodes are offered only while the furniture is within 10 degrees of upright about Z (0 to
		// 10 or 350 to 360). When it is tilted, or every node is taken, the result is -1.
		if (transform.localEulerAngles.z >= 0 && transform.localEulerAngles.z <= 10
			|| transform.localEulerAngles.z >= 350 && transform.localEulerAngles.z <= 360)
		{
			for (int i = 0; i < interactNodesBeingUsed.Length; i++)
			{
				if(!interactNodesBeingUsed[i])
				{
					// Picks the free node nearest in X alone. With nodes at x 2 and 6 and a bunny
					// at x 5, node 1 is chosen (distance 1 against 3).
					float distance = Mathf.Abs(inPosition.x - interactNodes[i].interactNode.position.x);
					if(bestDistance == -1 || distance < bestDistance)
					{
						freeNode = i;
						bestDistance = distance;
					}
				}
			}
		}

		return freeNode;
	}

	/// <summary>
	/// Counts taken slots, whether or not the nodes are active.
	/// </summary>
	public int InteractCount()
	{
		int count = 0;
		for(int i=0; i < interactNodesBeingUsed.Length; i++)
		{
			if(interactNodesBeingUsed[i])
			{
				count++;
			}
		}
		return count;
	}
	
	/// <summary>
	/// Returns true when some slot is taken, but a free node marked requiredForInteract makes it
	/// false at once and turns all nodes off. With [taken, free and required] the result is false.
	/// This call also updates the active flags of the nodes.
	/// </summary>
	public bool IsInteracting()
	{
		bool isCurrentlyInteracting = false;
		
		for(int i = 0; i < interactNodes.Length; i++)
		{
			if(interactNodesBeingUsed[i])
			{
				isCurrentlyInteracting = true;
			}
			else if(!interactNodesBeingUsed[i] && interactNodes[i].requiredForInteract == true)
			{
				isCurrentlyInteracting = false;
				SetAllInteractNodesActive(false);
				return isCurrentlyInteracting;
			}
		}
		
		// Outside sequence mode, every node is switched on whether or not anyone is seated. In
		// sequence mode, only the current node is switched on, and only while someone is seated.
		if(!interactSequence)
		{
			SetAllInteractNodesActive();
		}
		else
		{
			SetAllInteractNodesActive(isCurrentlyInteracting);
		}
		
		return isCurrentlyInteracting;
	}
	
	/// <summary>
	/// Moves the sequence index forward, wrapping, to the next taken slot. With 3 nodes, index 0
	/// and slots [taken, free, taken], it lands on 2 and returns at once. Only when a full loop
	/// finds nothing does it fall through to IsInteracting to reset the node flags.
	/// </summary>
	public void IncrementInteractSequenceID()
	{
		int firstID = interactSequenceID;
		interactSequenceID++; 
		
		while(interactSequenceID != firstID)
		{
			if(interactSequenceID >= interactNodes.Length)
			{
				interactSequenceID = 0;
			}
			
			if(interactNodesBeingUsed[interactSequenceID])
			{
				return;
			}
			
			interactSequenceID = (interactSequenceID + 1) % interactNodes.Length;
		}
		IsInteracting(); // make sure everything has the right state
	}
	
	/// <summary>
	/// Turning off resets the sequence index to 0. Any node whose flag changes while a bunny sits
	/// on it asks that bunny to refresh its interaction animation.
	/// </summary>
	private void SetAllInteractNodesActive(bool inActive = true)
	{
		if(!inActive)
		{
			interactSequenceID = 0;
		}
		
		// In sequence mode, only the node at interactSequenceID is active and every other one is
		// turned off.
		if(interactSequence && inActive)
		{
			for(int i = 0; i < interactNodes.Length; i++)
			{
				if(i == interactSequenceID && !interactNodes[i].isActive)
				{
					interactNodes[i].isActive = true;
					if(interactNodesBeingUsed[i]) // make sure we update the fsmBunny
					{
						interactNodes[i].currentInteractingBunny.SetFurnitureInteractAnim(true);
					}
				}
				else if(i != interactSequenceID && interactNodes[i].isActive)
				{
					interactNodes[i].isActive = false;
					if(interactNodesBeingUsed[i]) // make sure we update the fsmBunny
					{
						interactNodes[i].currentInteractingBunny.SetFurnitureInteractAnim(true);
					}
				}
			}
		}
		else
		{
			for(int i = 0; i < interactNodes.Length; i++)
			{
				if(interactNodes[i].isActive != inActive)
				{
					interactNodes[i].isActive = inActive;
					if(interactNodesBeingUsed[i]) // make sure we update the fsmBunny
					{
						interactNodes[i].currentInteractingBunny.SetFurnitureInteractAnim(true);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// False for furniture that is not a mine, even if currentGems is set.
	/// </summary>
	public bool IsAMaxedOutMine()
	{
		return isAMine && currentGems >= itemDef.furnitureGemsMax;
	}

	public override void DisableTouch()
	{
		TouchUnregister();
		gameObject.layer = 13; //SET TO IGNORE TOUCH
	}

	/// <summary>
	/// The slot is freed first. The bunny is then forced out of its current state, stopped from
	/// interacting, kept from wandering and moved back from the interacting data group to the basic
	/// group. RemovedInteractBunny runs even when the slot was already empty.
	/// </summary>
	public void EjectBunnyAtID(int inID)
	{
		if(interactNodesBeingUsed[inID])
		{
			interactNodesBeingUsed[inID] = false;
			FSMBunny theBunny = interactNodes[inID].currentInteractingBunny;
			
			if(theBunny != null)
			{
				interactNodes[inID].currentInteractingBunny = null;

				SimpleStateMachine sm = theBunny.GetComponent<SimpleStateMachine>();
				sm.ForceExitCurrentState();

				theBunny.StopFurnitureInteract();
				theBunny.allowWandering = false;
				
				//Move from the interacting data group back to the basic group.
				BunnyInteractingDataControl.instance.dataManager.removeChild(theBunny);
				BunnyDataControl.instance.dataManager.addChild(theBunny);
			}
		}
		RemovedInteractBunny();
	}
	
	//Will remove bunnies from where they're interacting - WILL NOT destroy them, or remove them from the bunnyMgr!
	public void EjectBunnies()
	{
		// RemovedInteractBunny runs once for each bunny ejected and once more at the end.
		for(int i = 0; i < interactNodesBeingUsed.Length; i++)
		{
			if(interactNodesBeingUsed[i])
			{
				EjectBunnyAtID(i);
			}
		}
		RemovedInteractBunny();
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		// Tilt in degrees about Z from upright. A floor hit between 60 and 300 degrees counts as
		// climbing too steep a slope.
		int angleThreshold = 60; // angle that determines if we count as a fall onto floor, or slide into wall

		//are we dropping onto a wall from somewhere higher?
		if(mover && collision.transform.tag == "Walls" && collision.transform.position.y >= transform.position.y)
		{
			foreach (ContactPoint contact in collision.contacts)
			{
				Debug.DrawRay(contact.point, contact.normal, Color.white);
			}

			// A mover hitting a wall at or above its own height at speed 1 or more flips its
			// target yaw and stops to turn around.
			if(collision.relativeVelocity.magnitude >= 1f)
			{
				moverFinishedRotate = false;
				moverRotateTo *= -1;
			}
		}

		//going up a steep slope will cause automatic turnaround
		if(mover && collision.transform.tag == "Floors" && Mathf.Abs(transform.eulerAngles.z) >= angleThreshold && Mathf.Abs(transform.eulerAngles.z) <= 360-angleThreshold)
		{
			// A steep floor hit starts a new turn without flipping moverRotateTo, so the mover
			// turns back to the yaw it already had.
			if(collision.relativeVelocity.magnitude >= 1f)
			{
				MonoSingleton<FXManager>.instance.CreateDroppedEffect("Bunny_Dust_Cloud", 0f, 1f, 2f, transform.position, Quaternion.identity);
				moverFinishedRotate = false;
			}
		}

        // Counts as landing when it hits a floor or anything lower. Effects need a speed of at
        // least 3 and must be the first contact. The dust cloud is for floors only, and a
        // furnitureAudioDrop value other than small, medium or large plays no sound.
        if(collision.transform.tag == "Floors" || collision.transform.position.y < transform.position.y) // if dropping from above
        {
            if (collision.relativeVelocity.magnitude >= 3f && currentCollideObjects.Count == 0)
            {
                if(collision.transform.tag == "Floors")
				{
					MonoSingleton<FXManager>.instance.CreateDroppedEffect("Furniture_Dust_Cloud", 0f, 0.85f, 2f, transform.position, Quaternion.identity);
				}
				switch(itemDef.furnitureAudioDrop)
				{
					//switch the sound names for each drop size
					case "small":
					AudioManager.PlaySound("bv_furniFallSmall", transform.position);
					break;
					
					case "medium":
					AudioManager.PlaySound("bv_furniFallMed", transform.position);
					break;
					
					case "large":
					AudioManager.PlaySound("bv_furniFallLarge", transform.position);
					break;
				}
			}
		}

		if(SceneControl.gameFullyLoaded && currentCollideObjects.Count == 0)
		{
			//Should keep from giving quest credit for every piece of stacking furniture...
			SetPlaceQuest();
		}
		// Added after the checks above, so an empty list during those checks means this is the
		// first contact.
		currentCollideObjects.Add(collision.transform.gameObject);
	}

	public void OnCollisionExit(Collision collision)
	{
		// Only Unity calls this overload. The GameObject overload below is for other furniture
		// that is being removed.
		currentCollideObjects.Remove(collision.transform.gameObject);
	}
	//you can't do arguments between Collision and GameObject, so here's a fix
	public void OnCollisionExit(GameObject inObject)
	{
		currentCollideObjects.Remove(inObject);
	}

	//However you're removed from the zone placement, destroy yourself.
	public override void ReturnToInventory(bool inWasError = false)
	{
		// The error popup is queued before the egg or mine early return, so those items still show
		// it.
		if(returningToInventory)
		{
			return;
		}
		if(inWasError)
		{
			MonoSingleton<SequentialPopupManager>.instance.QueuePopupItem( new SequentialPopupItem() {seqType = SequentialPopupType.NoMoney, dialogText = LocalizationData.Format("4433", transform.name), titleText = LocalizationData.GetString("4432")}, false);
		}
		if(isAnEgg || isAMine)
		{
			return; //Can't return these to inventory
		}
		
		Debug.Log("Returning To Inventory: " + gameObject.name);
		// The cleanup below repeats Sell's and ends in the base return to inventory instead of a
		// destroy.
		returningToInventory = true;

		LoggingControl.logInventoryAction(guid, LogInvItemType.Furniture, itemDef.defID, LogInvAction.PlaceInInventoryOrHarvestOrRemove);
			
		if(didSetPlaceQuest)
		{
			if(itemDef.furniturePlaceQuest != "-1")
			{
				MonoSingleton<QuestData>.instance.DecrementQuestWithID(itemDef.furniturePlaceQuest, guid);
			}
		}
		foreach(GameObject collideObject in currentCollideObjects)
		{
			if (collideObject != null)
			{
				Furniture furnitureObj = collideObject.GetComponent<Furniture>();
				if (furnitureObj != null)
				{
					furnitureObj.OnCollisionExit(gameObject);
				}
			}
		}
		foreach(ZoneGridElement element in affectedElements)
		{
			element.furnitureCount--;
			if(element.furnitureCount == 0)
			{
				MonoSingleton<GridSelectManager>.instance.UpdateRow((int)element.position.y);
			}
		}
		affectedElements.Clear();
		EjectBunnies();
		Destroy(shadowObject);
		
		if(zone != null)
		{
			Zone.instance.furnitureCount--;
			PlayerData.instance.UpdatePlayerUI();
		}

		if(parentsToFurnitureGroup)
		{
			FurnitureDataControl.instance.dataManager.removeChild(this);
		}

		base.ReturnToInventory();
	}
	
	public void SetPlaceQuest()
	{
		// Logs a placement on every call. The quest counter rises only when the item has a quest
		// ID that is neither "-1" nor empty, and didSetPlaceQuest records this so Sell and
		// ReturnToInventory can take it back.
		LoggingControl.logInventoryAction(guid, LogInvItemType.Furniture, itemDef.defID, LogInvAction.PlaceInWorldOrFeed);
		
		if(itemDef.furniturePlaceQuest != "-1" && itemDef.furniturePlaceQuest != string.Empty)
		{
			MonoSingleton<QuestData>.instance.IncrementQuestWithID(itemDef.furniturePlaceQuest, 1, guid);
			didSetPlaceQuest = true;
		}
		// Only grouped furniture is saved.
		if(parentsToFurnitureGroup)
		{
			FurnitureDataControl.instance.autoSave(this);
		}
	}

	//editting the furniture
	public override void EnableTouch()
	{
		bool allow = true;

		if(allow)
		{
			base.EnableTouch();
		}
	}

	/// <summary>
	/// Pausing takes effect only when the body is almost still (speed 0.1 or less), so falling
	/// items keep falling. Unpausing restores the settings captured in Init.
	/// </summary>
	public void PausePhysics(bool inPause)
	{
		if(GetComponent<Rigidbody>() != null)
		{
			if(inPause)
			{
				if(GetComponent<Rigidbody>().velocity.magnitude <= 0.1f)
				{
					GetComponent<Rigidbody>().isKinematic = true;
					GetComponent<Rigidbody>().useGravity = false;
				}
			}
			else
			{
				GetComponent<Rigidbody>().isKinematic = isKinematic;
				GetComponent<Rigidbody>().useGravity = useGravity;
			}
		}
	}
	
	public override void TouchDragStart()
	{
		base.TouchDragStart();

		// Hides the furniture mode bar while dragging if it is showing. TouchDragRelease shows it
		// again.
		isDragging = true;
		Popup_ModeBar_Inventory modeBar = (Popup_ModeBar_Inventory) HUDManager.instance.GetPopupPrefabWithName("ModeBar_Furniture");
		modeBarOpen = modeBar.shown;
		if(modeBarOpen)
		{
			modeBar.DragHide();
		}

		// Gives back the grid counts held at the old spot. The new spot is counted again only when
		// UpdateTiles runs.
		foreach(ZoneGridElement element in affectedElements)
		{
			element.furnitureCount--;
			if(element.furnitureCount == 0)
			{
				MonoSingleton<GridSelectManager>.instance.UpdateRow((int)element.position.y);
			}
		}
		affectedElements.Clear();
		
		lastGoodDragPosition = transform.position;

		// Made kinematic and a trigger so physics neither moves the item nor is pushed by it while
		// it follows the finger. Drag release restores both.
		if(GetComponent<Rigidbody>() != null)
		{
			GetComponent<Rigidbody>().isKinematic = true;
			GetComponent<Collider>().isTrigger = true;
		}
		
		// Resets rotation to yaw only, dropping any tilt picked up from physics.
		transform.rotation = Quaternion.Euler(0, gameRotation, 0);

		Vector2 touchPos;
		
		// A drag that starts inside the camera's edge border does not scroll the camera until the
		// touch first leaves the border.
		startedInDragBorder = false;

		touchPos = GetTouchPos(false);

		if(MonoSingletonNoCreate<Camera_Underground>.instance.IsInDragBorder(touchPos))
		{
			startedInDragBorder = true;
		}
	}
	
	public override void TouchDrag()
	{
		//I think this was a 1.0 hack, but for some reason it needs to be here...
		zone = Zone.instance;

		if(boxCollider == null)
		{
			boxCollider = (BoxCollider)GetComponent<Collider>();
		}
		
		Vector2 touchPos;
		Vector3 newPos;
		Vector3 tilePos;
		Vector3 leftEdgePos;
		Vector3 rightEdgePos;
		
		touchPos = GetTouchPos(false);

		if(!startedInDragBorder)
		{
			MonoSingletonNoCreate<Camera_Underground>.instance.ProcessBorderDrag(touchPos);
		}
		else
		{
			if(!MonoSingletonNoCreate<Camera_Underground>.instance.IsInDragBorder(touchPos))
			{
				startedInDragBorder = false;
			}
		}
		
		Camera cam = MonoSingletonNoCreate<Camera_Underground>.instance.cam;
		// Both points come from the same projection. newPos is the visible drag position, and
		// tilePos is turned into grid coordinates for the tile checks.
		newPos = cam.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, cam.transform.position.z*-1+zDepth));
		newPos.y *=-1;

		tilePos = cam.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, cam.transform.position.z*-1+zDepth));
		
		tilePos.y *=-1;
		
		// The edge probes sit half the collider size plus 0.05 out from the centre. With size.x 2
		// and tilePos.x 5.3, the left probe becomes tile 4, the centre 5 and the right 6, after
		// rounding by adding 0.5 and truncating.
		leftEdgePos = new Vector3(tilePos.x - ((boxCollider.size.x / 2f + 0.05f)) , tilePos.y - ((boxCollider.size.y / 2f + 0.05f)), tilePos.z);
		
		rightEdgePos = new Vector3(tilePos.x + ((boxCollider.size.x / 2f + 0.05f)) , tilePos.y + ((boxCollider.size.y / 2f + 0.05f)), tilePos.z);
		
		tilePos.x = (int)(tilePos.x + 0.5f);
		tilePos.y = (int)(tilePos.y + 0.5f);
		
		
		leftEdgePos.x = (int)(leftEdgePos.x + 0.5f);
		leftEdgePos.y = (int)(leftEdgePos.y + 0.5f);
		
		rightEdgePos.x = (int)(rightEdgePos.x + 0.5f);
		rightEdgePos.y = (int)(rightEdgePos.y + 0.5f);
		
		ZoneGridElement centerTile = zone.GetTile((int)tilePos.x,(int)tilePos.y);
		// Both edge tiles are read on the centre's row, so only horizontal width is checked here.
		ZoneGridElement leftTile = zone.GetTile((int)leftEdgePos.x,(int)tilePos.y);
		ZoneGridElement rightTile = zone.GetTile((int)rightEdgePos.x,(int)tilePos.y);
		
		validDragPosition = true;

		// Moved to the candidate spot before the overlap tests so the bounding box built next is
		// taken at that spot.
		transform.position = new Vector3(newPos.x, newPos.y*-1, zDepth);
		
		
		BoundingBox furnitureBB = new BoundingBox(boxCollider.bounds.min, boxCollider.bounds.max);
		
		
		if(centerTile != null)
		{
			// Rejected if the centre or an edge is an obstacle or tunnel, if an edge tile is
			// missing, or if the left tile has neither a tile object nor a pretty tile object.
			if (centerTile.aStarObstacle || centerTile.collisionType == TileCollisionType.Tunnel || leftTile == null || rightTile == null || (leftTile != null && (leftTile.aStarObstacle || leftTile.collisionType == TileCollisionType.Tunnel || (leftTile.tileObject == null && leftTile.tileObjectPretty == null)) || (rightTile != null && (rightTile.aStarObstacle || rightTile.collisionType == TileCollisionType.Tunnel))))
			{
				validDragPosition = false;
			}
			// Unless allowed, rows 0 to 2 and the sky element are off limits.
			if(!allowOnTopLevel)
			{
				if(centerTile.position.y <= 2)
				{
					validDragPosition = false;
				}
				if(centerTile == zone.skyGridElement)
				{
					validDragPosition = false;
				}
			}
		}
		else
		{
			validDragPosition = false;
		}
		
		if(validDragPosition)
		{
			// Checks furniture within 10 units. An overlap is ignored only when the other item
			// allows placement in front and this item ignores the placement limit.
			foreach(Transform obj in zone.furnitureGroup)
			{
				if(obj != transform)
				{
					if(Vector3.Distance(obj.position, transform.position) <= 10)
					{
						Furniture otherFurniture = obj.GetComponent<Furniture>();
						if(!otherFurniture.allowPlacementInFront || !ignorePlacementLimit)
						{
							BoundingBox boundingBox = new BoundingBox(obj.GetComponent<Collider>().bounds.min, obj.GetComponent<Collider>().bounds.max);
						
							if (CollisionHelper.BoxIntersectsBox(ref furnitureBB, ref boundingBox))
							{
								validDragPosition = false;
								break;
							}
						}
					}
				}
			}
		}
		
		if(validDragPosition)
		{
			// Checks the "colliderObject" children of tiles within 10 units. The break leaves only
			// the inner loop, and the flag stays false after that.
			foreach(Transform obj in zone.tilesGroup)
			{
				if(Vector3.Distance(obj.position, transform.position) <= 10)
				{
					foreach(Transform childObj in obj)
					{
						if(childObj.name == "colliderObject")
						{
							BoundingBox boundingBox = new BoundingBox(childObj.GetComponent<Collider>().bounds.min, childObj.GetComponent<Collider>().bounds.max);
							if (CollisionHelper.BoxIntersectsBox(ref furnitureBB, ref boundingBox))
							{
								validDragPosition = false;
								break;
							}
						}
					}
				}
			}
		}
		
		if(validDragPosition)
		{
			HUDManager.instance.globalIconRejectDrag.SetActive(false);
			transform.position = new Vector3(newPos.x, newPos.y*-1, zDepth);
			transform.ReplaceAllChildShaders("FENSANOR Mobile/Furniture Rejected", "FENSANOR Mobile/Furniture");
		}
		else
		{
			// The invalid pose is projected to the lifted depth and kept in world Y without the
			// row flip. The reject icon is placed 100 HUD units above it.
			newPos = cam.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, cam.transform.position.z*-1-liftZOffset));
			transform.position = new Vector3(newPos.x, newPos.y, -liftZOffset);
			
			HUDManager.instance.globalIconRejectDrag.SetActive(true);
			HUDManager.instance.globalIconRejectDrag.transform.position = MonoSingletonNoCreate<PlatformManager>.instance.WorldToHUDPoint(transform.position, new Vector2(0,100));
		}
		
		if(shadowObject != null)
		{
			UpdateShadow();
		}
	}
	
	/// <summary>
	/// Empty hooks for subclasses. The eject paths above call RemovedInteractBunny.
	/// </summary>
	public virtual void AddedInteractBunny()
	{
		return;
	}
	
	public virtual void RemovedInteractBunny()
	{
		return;
	}
	
	public void giveCreditForBunniesOnFurnitureWhileAppClosed(double deltaTimeIn = -1)
	{	
		// No offline credit before the main tutorial is done. Without an explicit time, the
		// elapsed seconds run from the last saved state timestamp until now, and a negative span
		// is ignored.
		if(!MonoSingleton<TutorialManager>.instance.IsMainTutorialCompleted())
		{
			return;
		}
		
		double deltaTime = 0;
		
		if (deltaTimeIn < 0)
		{
			deltaTime = EpochUtils.getNowUTCSeconds() - GlobalDataControl.instance.lastStateTs;
		}
		else
		{
			deltaTime = deltaTimeIn;
		}
		
		if(deltaTime < 0)
		{
			return;
		}
		
		if(interactNodes != null && interactNodes.Length >= 1)
		{
			if(isAMine)
			{
				doAppClosedLogicForMine((float) deltaTime);
			}
			else
			{
				doAppClosedLogicForNormalFurniture((float) deltaTime);
			}
		}
		else
		{
			// Furniture without interact nodes only resets lastUpdateTime.
			lastUpdateTime = 0;
		}
	}
	
	private void doAppClosedLogicForMine(float deltaTimeIn)
	{
		if(!isAMine)
		{
			return;
		}
		
		Dictionary<FSMBunny, float> sortedBunnies = new Dictionary<FSMBunny, float>();
		List<FSMBunny> existingBunnies = new List<FSMBunny>();
		
		for(int i = 0; i < interactNodesBeingUsed.Length; i++)
		{
			if(!interactNodesBeingUsed[i])
			{
				continue;
			}
			
			FSMBunny curIntBunny = interactNodes[i].currentInteractingBunny;
			
			if(curIntBunny == null)
			{
				continue;
			}
			
			// Seconds left for each bunny is energy divided by energy used per minute, times 60.
			// The insertion below keeps existingBunnies sorted by this value, smallest first.
			// Example: energies 30 and 60 at 10 per minute give 180 and 360 seconds.
			sortedBunnies[curIntBunny] = (curIntBunny.energy / itemDef.furnitureEnergyUsedPerMinute) * 60.0f;
			
			bool bunnyAdded = false;
			
			for(int j = 0; j < existingBunnies.Count; ++j)
			{
				if(sortedBunnies[curIntBunny] < sortedBunnies[existingBunnies[j]])
				{
					existingBunnies.Insert(j, curIntBunny);
					bunnyAdded = true;
					break;
				}
			}
			
			if(!bunnyAdded)
			{
				existingBunnies.Add(curIntBunny);
			}
		}
		
		float maxTimeForCalc = deltaTimeIn;
		float timeStepped = 0.0f;
		for(int i = 0; i < existingBunnies.Count; ++i)
		{
			float lowestTimeLeft = sortedBunnies[existingBunnies[i]];
			float usedTime = 0.0f;
			
			if(lowestTimeLeft > maxTimeForCalc)
			{
				usedTime = maxTimeForCalc;
			}
			else
			{
				usedTime = lowestTimeLeft;
			}
			
			// Each step covers the span from the time already stepped to this bunny's run-out time
			// (or to the end), plus 0.01. With 300 seconds: step 1 is 180.01 seconds. The first
			// bunny then runs out and rests for 119.99, and step 2 is 300 - 180 = 120 seconds.
			usedTime -= (timeStepped - 0.01f);
			
			double addedGems = calculateGemsEarned(usedTime);
			double previousAmount = currentGems;

			currentGems += addedGems;
			
			if(currentGems > itemDef.furnitureGemsMax)
			{
				currentGems = itemDef.furnitureGemsMax;
			}
			
			// Once the cap is reached, every remaining bunny loses only the energy for the time it
			// took to fill the mine, and the method stops.
			if(IsAMaxedOutMine())
			{
				//on first loop, get (total gem gained amount / gems gained per sec)
				float gemsGainedThatMaxedMine = (float) (currentGems - previousAmount);
				float gemsPerSec = (itemDef.furnitureGemsGainedPerMinute / 60.0f) * calculateGemMultiplier();
				float timeITookToMaxMine = gemsGainedThatMaxedMine / gemsPerSec;
								
				foreach(FSMBunny bun in existingBunnies)
				{
					bun.SubEnergy(EnergyCalculations.calculateAmountOfEnergyTransferredFromSeconds(timeITookToMaxMine, this, 0));
				}
				return;
			}
			
			bool bunnyKilled = false;
			
			foreach(FSMBunny bun in existingBunnies)
			{
				bool didBunnyDie = bun.updateBunnyEnergyFromFurnitureInteraction(usedTime, true);
				
				if(bun.energy <= 0.0f)
				{
					bunnyKilled = true;
					float timeThatBunnyHasLeftToRest = deltaTimeIn - (timeStepped + usedTime);
					
					bun.giveCreditForRestingWhileAppClosed(timeThatBunnyHasLeftToRest);
				}
			}
			
			// The bunny that ran out is always the first in the sorted list. The index is stepped
			// back so the next bunny is handled at the same position.
			if(bunnyKilled)
			{
				FSMBunny toRemove = existingBunnies[0];
				sortedBunnies.Remove(toRemove);
				existingBunnies.Remove(toRemove);
				--i;
			}
			
			timeStepped += usedTime;
			
			//if we have stepped past the amount of time that we've been asked to calculate on,
			//break this loop so we don't run too long
			if(timeStepped >= maxTimeForCalc)
			{
				break;
			}
		}
	}
	
	private void doAppClosedLogicForNormalFurniture(float deltaTimeIn)
	{
		// Only non-mine furniture that gives energy applies here. Each seated bunny gets energy
		// for the whole span at its species gain rate.
		if(isAMine || itemDef.furnitureEnergyGainedPerMinute <= 0)
		{
			return;
		}
		
		for(int i = 0; i < interactNodesBeingUsed.Length; i++)
		{
			if(!interactNodesBeingUsed[i])
			{
				continue;
			}
			
			FSMBunny curIntBunny = interactNodes[i].currentInteractingBunny;
			
			if(curIntBunny == null)
			{
				continue;
			}
			
			curIntBunny.AddEnergy(EnergyCalculations.calculateAmountOfEnergyTransferredFromSeconds(deltaTimeIn, this, curIntBunny.breedSpeciesDef.energyGainPerMinute));
		}
	}

	/// <summary>
	/// Adds up one factor per seated bunny that is not marked for ejection: species multiplier,
	/// times 1.25 when the furniture matches the species' best interaction, times 1 + level/10
	/// above level 1. Example: 1.0, a match and level 5 give 1.25 × 1.5 = 1.875. With no bunnies
	/// the total is 0. It also writes each bunny's per-minute gem rate.
	/// </summary>
	public float calculateGemMultiplier()
	{
		float totalMult = 0.0f;
		
		for(int i = 0; i < interactNodesBeingUsed.Length; ++i)
		{
			if(interactNodesBeingUsed[i])
			{
				FSMBunny curIntBunny = interactNodes[i].currentInteractingBunny;
				
				if(curIntBunny == null || curIntBunny.ejectMe)
				{
					continue;
				}
				
				float gemMult = curIntBunny.breedSpeciesDef.gemMultiplier;
			
				if(curIntBunny.breedSpeciesDef.bestInteractionType == itemDef.furnitureInteractionType)
				{
					gemMult *= 1.25f;
				}
				
				float bunnyLevelMult = (curIntBunny.level / 10.0f);
				
				if(curIntBunny.level <= 1)
				{
					bunnyLevelMult = 0;
				}
				
				bunnyLevelMult += 1;
				
				gemMult *= bunnyLevelMult;
				
				curIntBunny.interactEnergyPerMinute = -1;
				
				curIntBunny.interactGemsPerMinute = itemDef.furnitureGemsGainedPerMinute * gemMult;
				
				totalMult += gemMult;
			}
		}
		
		return totalMult;
	}
	
	/// <summary>
	/// Time is in seconds against a per-minute rate. Example: 60 gems per minute for 10 seconds at
	/// multiplier 1.875 gives 18.75.
	/// </summary>
	public double calculateGemsEarned(double time)
	{
		return time * (itemDef.furnitureGemsGainedPerMinute / 60.0) * calculateGemMultiplier();
	}
	
	public override bool TouchRelease()
	{
		// A mine reacts to release only once fully dug out. A mover with seated bunnies ejects
		// them instead of running the base release. The result is always true.
		if(!isAMine || (isAMine && IsMineDugOut()))
		{
			if(mover && IsInteracting())
			{
				EjectBunnies();
			}
			else
			{
				base.TouchRelease();
			}
		}
		return true;
	}

	public void UpdateMineOnCamera()
	{
		// Reacts only when the maxed state changes, tracked in lastWasMaxedOut. The first
		// animation of every node switches between "read" and "gem", and the interact object is
		// hidden or shown to match.
		if(IsAMaxedOutMine() && !lastWasMaxedOut)
		{
			foreach(FurnitureInteractNode node in interactNodes)
			{
				node.anims[0].staticAnim = "read";
				if(node.currentInteractingBunny != null)
				{
					node.currentInteractingBunny.SetFurnitureInteractAnim(false);
				}
			}
			if(objectActivateOnInteract != null)
			{
				objectActivateOnInteract.SetActive(false);
			}
			lastWasMaxedOut = true;
		}
		else if(!IsAMaxedOutMine() && lastWasMaxedOut)
		{
			foreach(FurnitureInteractNode node in interactNodes)
			{
				node.anims[0].staticAnim = "gem";
				if(node.currentInteractingBunny != null)
				{
					node.currentInteractingBunny.SetFurnitureInteractAnim(false);
				}
			}
			if(objectActivateOnInteract != null)
			{
				objectActivateOnInteract.SetActive(true);
			}
			lastWasMaxedOut = false;
		}

		bool dugOut = IsMineDugOut();
		// A mine can be touched and collided with only while dug out.
		if((!interactive || !boxCollider.enabled) && dugOut)
		{
			interactive = true;
			boxCollider.enabled = true;
		}
		else if((interactive || boxCollider.enabled) && !dugOut)
		{
			interactive = false;
			boxCollider.enabled = false;
		}
		
		if(dugOut && mineSparklyInst.activeSelf)
		{
			mineSparklyInst.SetActive(false);
		}
		else if(!dugOut && !mineSparklyInst.activeSelf)
		{
			mineSparklyInst.SetActive(true);
		}

		if(mineSparklyInst.activeSelf)
		{
			UpdateMineSparkly();
		}
		
		if(fadeItemInst == null && isInteracting && !IsAMaxedOutMine())
		{
			fadeItemInst = MonoSingletonNoCreate<AudioManager>.instance.AddFadeItem("Gem Dig", transform, 3f, 1.5f, false);
		}
		else if(fadeItemInst != null)
		{
			if(!isInteracting || IsAMaxedOutMine())
			{
				MonoSingletonNoCreate<AudioManager>.instance.RemoveFadeItem(fadeItemInst);
				fadeItemInst = null;
			}
		}
	}
	
	public void UpdateMineAlways()
	{
		if(isInteracting)
		{
			// Gem time follows frame time scaled by the day cycle multiplier. Before the gem dig
			// tutorial is done, the total stops at 10.
			currentGems += calculateGemsEarned(Time.deltaTime * MonoSingleton<DayCycleManager>.instance.timeMultiplier);
			
			if(currentGems > itemDef.furnitureGemsMax)
			{
				currentGems = itemDef.furnitureGemsMax;
			}
			
			if(!MonoSingleton<TutorialManager>.instance.IsGemDigTutorialComplete() && currentGems >= 10)
			{
				currentGems = 10;
			}
		}
		
		float displayGemThreshold = 1.0f;
		
		// Gems appear at 1 before the collect tutorial is done, and at one eighth of the cap after
		// it. The display is hidden while this furniture is selected.
		if(MonoSingleton<TutorialManager>.instance.IsGemCollectTutorialComplete())
			displayGemThreshold = itemDef.furnitureGemsMax / 8f;
		
		if(currentGems >= displayGemThreshold && !mineGemSpawnsInstObj.activeInHierarchy && Zone.instance.selectedFurniture != transform)
		{
			mineGemSpawnsInstObj.SetActive(true);
		}
		else if(mineGemSpawnsInstObj.activeInHierarchy)
		{
			if(currentGems < displayGemThreshold || Zone.instance.selectedFurniture == transform)
			{
				mineGemSpawnsInstObj.SetActive(false);
			}
		}
		
		if(mineGemSpawnsInstObj.activeInHierarchy && (int)currentGems != lastIntGems)
		{
			lastIntGems = (int) currentGems;
			int numGems = 0;
			
			if(!MonoSingleton<TutorialManager>.instance.IsGemCollectTutorialComplete())
			{
				numGems = 1;
			}
			else
			{
				// Eight gem slots fill in proportion to the cap, truncated. With a cap of 80 and
				// 35 gems, 3.5 becomes 3 slots. Only slots that switch on play the sound and
				// effect, and gemSpawns must hold at least 8 entries.
				numGems = (int) ( ( ( (float)currentGems) / itemDef.furnitureGemsMax) * 8);
			}
			
			for(int i = 0; i < 8; i++)
			{
				if(i < numGems)
				{
					if(!mineGemSpawnsInst.gemSpawns[i].gameObject.activeSelf)
					{
						mineGemSpawnsInst.gemSpawns[i].gameObject.SetActive(true);
						
						AudioManager.PlaySound("Gem 1", mineGemSpawnsInst.gemSpawns[i].transform.position);
						mineGemSpawnsInst.gemSpawns[i].Play();
					}
				}
				else
				{
					mineGemSpawnsInst.gemSpawns[i].gameObject.SetActive(false);
				}
			}
		}
	}

	public void UpdateMoverUnity5()
	{
		// determine if the wheels are on the ground
		bool isGrounded = false;
		// Grounded if any one wheel touches the ground.
		for(int i = 0; i < moverWheels.Length; i++)
		{
			if(moverWheels[i].isGrounded)
			{
				isGrounded = true;
				break;
			}
		}

		// rotate all our meshes based on velocity
		moverWheelSpeed = (GetComponent<Rigidbody>().velocity.magnitude / moverSpeedMax) * moverWheelSpeedMax;
		for(int i = 0; i < moverWheelMeshes.Length; i++)
		{
			moverWheelMeshes[i].Rotate(moverWheelSpeed, 0, 0);
		}

		// increment accel until maximum velocity reached
		if(isInteracting)
		{
			// turning around animation - get him to face the right direction
			if(!moverFinishedRotate)
			{
				// override normal movement until we've rotated
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
				Quaternion rotateTarget = Quaternion.Euler(new Vector3(0f, moverRotateTo, 0f));
				transform.rotation = Quaternion.Slerp(transform.rotation, rotateTarget, Time.deltaTime * 15f);
				if(Quaternion.Angle(transform.rotation, rotateTarget) <= 10f)
				{
					transform.eulerAngles = new Vector3(0f, moverRotateTo, 0f);
					moverFinishedRotate = true;
				}

				// we are also pointed the right direction so cancel all wheel rotations
				for(int i = 0; i < moverWheels.Length; i++)
				{
					moverWheels[i].motorTorque = 0;
				}

				moverDidAddForce = 0;
			}
			else
			{
				// back to business - toddle regular here
				if(isGrounded)
				{
					// Speed is clamped to moverSpeedMax. The push goes along negative forward,
					// which fits the mesh turned 180 degrees in LoadMesh.
					if(GetComponent<Rigidbody>().velocity.magnitude > moverSpeedMax)
					{
						GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.normalized * moverSpeedMax;
					}

					// WHEEL SPIN - ENABLED
					for(int i = 0; i < moverWheels.Length; i++)
					{
						moverWheels[i].motorTorque = motorTorque;
					}

					// if we arent at max speed in the moverRotateTo
					// direction, then we must have hit an obstacle
					if(GetComponent<Rigidbody>().velocity.magnitude < 0.1f && moverDidAddForce >= 10)
					{
						moverRotateTo *= -1;
						moverFinishedRotate = false;
					}

					GetComponent<Rigidbody>().AddForce(transform.forward * moverAccel * -1);
					moverDidAddForce ++;
				}
				else
				{
					moverDidAddForce = 0;
				}
			}
		}
		else
		{
			// WHEEL SPIN - DISABLED
			for(int i = 0; i < moverWheels.Length; i++)
			{
				moverWheels[i].motorTorque = 0;
			}
		}
	}

	/// <summary>
	/// Same driving as UpdateMoverUnity5, except that it sets no wheel motor torque and also does
	/// nothing when no bunny is interacting.
	/// </summary>
	public void UpdateMover()
	{
		// determine if the wheels are on the ground
		bool isGrounded = false;
		for(int i = 0; i < moverWheels.Length; i++)
		{
			if(moverWheels[i].isGrounded)
			{
				isGrounded = true;
				break;
			}
		}
		
		// rotate all our meshes based on velocity
		moverWheelSpeed = (GetComponent<Rigidbody>().velocity.magnitude / moverSpeedMax) * moverWheelSpeedMax;

		MonoBehaviour.print("RigidBody - Velocity Magnitude: " + GetComponent<Rigidbody>().velocity.magnitude);
		MonoBehaviour.print("Mover Wheel Speed: " + moverWheelSpeed);

		for(int i = 0; i < moverWheelMeshes.Length; i++)
		{
			moverWheelMeshes[i].Rotate(moverWheelSpeed, 0, 0);
		}
		
		// increment accel until maximum velocity reached
		if(isInteracting)
		{
			// turning around animation - get him to face the right direction
			if(!moverFinishedRotate)
			{
				// override normal movement until we've rotated
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
				Quaternion rotateTarget = Quaternion.Euler(new Vector3(0f, moverRotateTo, 0f));
				transform.rotation = Quaternion.Slerp(transform.rotation, rotateTarget, Time.deltaTime * 15f);
				if(Quaternion.Angle(transform.rotation, rotateTarget) <= 10f)
				{
					transform.eulerAngles = new Vector3(0f, moverRotateTo, 0f);
					moverFinishedRotate = true;
				}

				moverDidAddForce = 0;
			}
			else
			{
				// back to business - toddle regular here
				if(isGrounded)
				{
					if(GetComponent<Rigidbody>().velocity.magnitude > moverSpeedMax)
					{
						GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.normalized * moverSpeedMax;
					}

					if(GetComponent<Rigidbody>().velocity.magnitude < 0.1f && moverDidAddForce >= 10)
					{
						UnityEngine.Debug.LogError("STUCK!!!");
						moverRotateTo *= -1;
						moverFinishedRotate = false;
					}

					GetComponent<Rigidbody>().AddForce(transform.forward * moverAccel * -1);
					moverDidAddForce ++;
				}
				else
				{
					moverDidAddForce = 0;
				}
			}
		}
	}
	
	public void InteractStart()
	{
		// For mines, tile filling is switched from the current interaction state.
		if(isAMine)
		{
			MineUpdateAllowDigging();
		}
		
		MonoSingleton<QuestData>.instance.IncrementQuestWithID(itemDef.furnitureInteractQuest, 1);
		
		if(audioInteractStart != string.Empty)
		{
			AudioManager.PlaySound(audioInteractStart, transform);
		}
		
		// Clears the animation sound name so idle clip events play nothing while interacting.
		if(animSoundComponent != null)
		{
			animSoundComponent.soundName = string.Empty;
		}

		if(!audioInteractUsesAnimForLoop && audioInteract != string.Empty)
		{
			audioInteractInst = AudioManager.PlaySound(audioInteract, transform);
		}
		
		if(audioIdleInst != null)
		{
			audioIdleInst.Pause();
		}
		
		// Particles are cleared and restarted so each interaction begins a fresh burst.
		if(objectActivateOnInteract != null)
		{
			ParticleSystem particles = objectActivateOnInteract.GetComponent<ParticleSystem>();
			if(particles != null)
			{
				particles.Clear();
				particles.Play();
			}

			objectActivateOnInteract.SetActive(true);
		}
		if(animOnInteract != string.Empty)
		{
			mesh.GetComponent<Animation>().CrossFade(animOnInteract);
			
			if(audioInteract != string.Empty && audioInteractUsesAnimForLoop) // if we have a sound being played on animation events
			{
				if(animSoundComponent == null)
				{
					animSoundComponent = mesh.AddComponent<AnimationEventSound>();
				}
				
				AnimationEvent evt = new AnimationEvent();
				evt.functionName = "PlayStartSound";
				evt.time = 0f;
				animSoundComponent.soundName = audioInteract;
				
				// The clip is shared, so the event is added only when it does not hold one yet.
				if(mesh.GetComponent<Animation>()[animOnInteract] != null && !System.Array.Exists(mesh.GetComponent<Animation>()[animOnInteract].clip.events, e => e.functionName == evt.functionName))
					mesh.GetComponent<Animation>()[animOnInteract].clip.AddEvent(evt);
			}
		}
		lastWasInteracting = true;
	}
	
	public void InteractEnd()
	{
		if(isAMine)
		{
			// For mines, tile filling is switched again from the current interaction state.
			MineUpdateAllowDigging();
		}
		
		if(audioInteractStop != string.Empty)
		{
			AudioManager.PlaySound(audioInteractStop, transform);
		}
		
		// Stops the interact loop started in InteractStart, then brings back idle audio the same
		// way Init set it up.
		if(audioInteractInst != null) // if we have a sound already playing, stop it! (either idle or interact)
		{
			audioInteractInst.Stop();
			audioInteractInst = null;
		}

		if(animSoundComponent != null)
		{
			animSoundComponent.soundName = string.Empty;
		}
		
		if(!audioIdleUsesAnimForLoop) // normal idle sound
		{
			if(audioIdleInst != null)
			{
				audioIdleInst.Play();
			}
		}
		else
		{
			if(audioIdle != string.Empty) // if we have a sound being played on animation events (IDLE)
			{
				if(animSoundComponent == null)
				{
					animSoundComponent = mesh.AddComponent<AnimationEventSound>();
				}
				
				AnimationEvent evt = new AnimationEvent();
				evt.functionName = "PlayStartSound";
				evt.time = 0f;
				animSoundComponent.soundName = audioIdle;
				if(mesh.GetComponent<Animation>()[animOnIdle] != null)
					mesh.GetComponent<Animation>()[animOnIdle].clip.AddEvent(evt);
				
			}
		}
		
		if(objectActivateOnInteract != null)
		{
			ParticleSystem particles = objectActivateOnInteract.GetComponent<ParticleSystem>();
			if(particles != null)
			{
				particles.Stop();
			}

			objectActivateOnInteract.SetActive(false);
		}
		
		// Restarts the idle clip from the beginning unless it is already playing.
		if(animOnIdle != string.Empty && mesh.GetComponent<Animation>() != null && !mesh.GetComponent<Animation>().IsPlaying(animOnIdle))
		{
			mesh.GetComponent<Animation>().Stop();
			mesh.GetComponent<Animation>().Rewind(animOnIdle);
			mesh.GetComponent<Animation>().Play(animOnIdle);
		}
		lastWasInteracting = false;
	}
	
	public void UpdateRotator() 
	{
		//update the circles that are rotating
		if(rotatorNodes != null && rotatorNodes.Length > 0)
		{
			foreach(FurnitureInteractRotator node in rotatorNodes)
			{
				// Each node spins all the time, or only while interacting when
				// rotateOnlyWhenInteract is set. Its speed is Euler degrees per second, and its
				// trans must have been resolved in Init.
				if(node.rotateOnlyWhenInteract == true && isInteracting == true || node.rotateOnlyWhenInteract == false)
				{
					node.trans.Rotate(node.speed * Time.deltaTime);
				}
			}
		}
	}
	
	public void MineUpdateAllowDigging()
	{
		int minX = (int)Mathf.Floor(colliderBounds.min.x - 0.5f);
		int maxX = (int)Mathf.Ceil(colliderBounds.max.x + 0.5f);

		int minY = (int)Mathf.Floor(Mathf.Abs(colliderBounds.max.y));
		int maxY = (int)Mathf.Ceil(Mathf.Abs(colliderBounds.min.y));
		
		int xDelta = maxX - minX;
		int yDelta = maxY - minY;
		
		// The tile range comes from colliderBounds taken in Init. Bounds x 4 to 6 and y -5 to -3
		// give tiles x 4 to 6 and rows 3 to 5, with 0.2 trimmed off the bottom edge before
		// rounding.
		Vector2 leftTilePos = new Vector2(colliderBounds.min.x + 0.5f, colliderBounds.max.y*-1 + 0.5f);
		Vector2 rightTilePos = new Vector2(colliderBounds.max.x + 0.5f, (colliderBounds.min.y+0.2f)*-1 + 0.5f);
		
		// Tiles under a working mine cannot be filled, and each touched row is redrawn.
		bool allowFilling = !IsInteracting();
		
		for(int x = (int) leftTilePos.x; x <= (int) rightTilePos.x; x++)
		{
			for(int y = (int) leftTilePos.y; y <= (int) rightTilePos.y; y++)
			{
				ZoneGridElement curElement = zone.GetTile(x,y);
				if(curElement != null)
				{
					curElement.allowFilling = allowFilling;
					MonoSingleton<GridSelectManager>.instance.UpdateRow((int)curElement.position.y);
				}
			}
		}
	}
	
	public void UpdateTiles()
	{
		int minX = (int)Mathf.Floor(colliderBounds.min.x - 0.5f);
		int maxX = (int)Mathf.Ceil(colliderBounds.max.x + 0.5f);

		int minY = (int)Mathf.Floor(Mathf.Abs(colliderBounds.max.y));
		int maxY = (int)Mathf.Ceil(Mathf.Abs(colliderBounds.min.y));
		
		int xDelta = maxX - minX;
		int yDelta = maxY - minY;
		
		Vector2 leftTilePos = new Vector2(colliderBounds.min.x + 0.5f, colliderBounds.max.y*-1 + 0.5f);
		Vector2 rightTilePos = new Vector2(colliderBounds.max.x + 0.5f, (colliderBounds.min.y+0.2f)*-1 + 0.5f);
		
		// Releases the old counts before counting the current range, so calling this again never
		// counts a tile twice.
		foreach(ZoneGridElement element in affectedElements)
		{
			element.furnitureCount--;
			if(element.furnitureCount == 0)
			{
				MonoSingleton<GridSelectManager>.instance.UpdateRow((int)element.position.y);
			}
		}
		affectedElements.Clear();
		
		for(int x = (int) leftTilePos.x; x <= (int) rightTilePos.x; x++)
		{
			for(int y = (int) leftTilePos.y; y <= (int) rightTilePos.y; y++)
			{
				ZoneGridElement curElement = zone.GetTile(x,y);
				if(curElement != null)
				{
					affectedElements.Add(curElement);
					curElement.furnitureCount++;
					// A row is redrawn only when a tile goes from empty to occupied.
					if(curElement.furnitureCount == 1)
					{
						MonoSingleton<GridSelectManager>.instance.UpdateRow((int)curElement.position.y);
					}
				}
			}
		}
		
	}

    public void UpdateShadow()
    {
        if(!useShadow)
        {
	        if(shadowObject != null && shadowObject.activeSelf == true)
	        {
	            shadowObject.SetActive(false);
	        }
	        return;
        }
        
        // Casts straight down at most shadowHeight units, hitting only colliders on layer 11.
        bool hit = Physics.Raycast(transform.position, new Vector3(0,-1,0), out floorCollideHit, shadowHeight, 1 << 11);
        
        if(hit)
        {
            if(!shadowObject.activeSelf)
            {
                shadowObject.SetActive(true);
            }
            // Raises the shadow 0.07 above the hit point and shrinks it with height. A hit 1.5
            // below with height 3 gives scale 0.5, and a hit at 0 gives full size.
            shadowObject.transform.position = floorCollideHit.point - new Vector3(0,-0.07f,0);
            float shadowScaleDownRatio = 1 - (floorCollideHit.distance / shadowHeight);
            shadowObject.transform.localScale = new Vector3(shadowScaleDownRatio, shadowScaleDownRatio, shadowScaleDownRatio);
			shadowObject.transform.rotation = Quaternion.identity;
        }
        else
        {
            if(shadowObject.activeSelf)
            {
                shadowObject.SetActive(false);
            }
        }
    }

	public override void TouchDragRelease(Vector2 inPos)
	{
		base.TouchDragRelease(inPos);
		
		isDragging = false;


		transform.ReplaceAllChildShaders("FENSANOR Mobile/Furniture Rejected", "FENSANOR Mobile/Furniture");
		HUDManager.instance.globalIconRejectDrag.SetActive(false);

		// On an invalid release, an item already placed snaps back to where the drag began, and a
		// new item from inventory goes back to inventory.
		if (!validDragPosition)
		{
			if(wasReleasedFromInventory)
			{
				transform.position = lastGoodDragPosition;
			}
			else
			{
				ReturnToInventory();
			}
		}
		else
		{
			// Marks the item as placed, so later invalid drags snap back instead of returning it.
			wasReleasedFromInventory = true;
			SetPlaceQuest();
			
			// These two fixed tutorial quests are completed on the first valid placement. The
			// second one also queues two tutorial dialogs.
			if(!MonoSingleton<QuestData>.instance.IsQuestComplete("255"))
			{
				MonoSingleton<QuestData>.instance.GetQuestDefWithDefID("255").CompleteQuest();
			}
			
			if(!MonoSingleton<QuestData>.instance.IsQuestComplete("256"))
			{
				MonoSingleton<SequentialPopupManager>.instance.QueuePopupItem( new SequentialPopupItem() {seqType = SequentialPopupType.TutorialDialog, dialogText = LocalizationData.GetString("4465")}, false);
				MonoSingleton<SequentialPopupManager>.instance.QueuePopupItem( new SequentialPopupItem() {seqType = SequentialPopupType.TutorialDialog, dialogText = LocalizationData.GetString("4466")}, false);
				MonoSingleton<QuestData>.instance.GetQuestDefWithDefID("256").CompleteQuest();
			}
		}	
		
		transform.rotation = Quaternion.Euler(0, gameRotation, 0);
		// A mover must turn to its target yaw again after being put down.
		if(mover)
			moverFinishedRotate = false;
		if(GetComponent<Rigidbody>() != null)
		{
			// Restores the body to its settings from Init and the collider to its configured
			// trigger setting.
			GetComponent<Rigidbody>().isKinematic = isKinematic;
			GetComponent<Collider>().isTrigger = boxColliderIsTrigger;
		}

		Popup_ModeBar_Inventory modeBar = (Popup_ModeBar_Inventory)HUDManager.instance.GetPopupPrefabWithName("ModeBar_Furniture");
		modeBarOpen = modeBar.shown;
		if(modeBarOpen)
		{
			modeBar.DragShow();
		}	
	}
}
