using System.Collections.Generic;
using BVModels;
using UnityEngine;

/// <summary>
/// A bunny in the garden. A bunny gains a level every ExperiencePerLevel points, and each level
/// adds half its base value to what it sells for. Seated on furniture, it gains energy there (a
/// bed) or spends it to earn gems (a mine), and it leaves a mine when its energy runs out. Off the
/// furniture it digs out the tiles the player marked, DigEnergyPerTile each.
/// </summary>
public class FSMBunny : Touchable
{
	public const int ExperiencePerLevel = 100;
	public const float DigEnergyPerTile = 1f;

	public int guid;
	public int experience;
	public InventoryItemDef itemDef;
	public float energy;
	public float maxEnergy = 100f;
	public int interactEnergyPerMinute;
	public float interactGemsPerMinute;
	public bool allowWandering = true;
	public bool allowOnTopLevel;
	public bool ejectMe;
	public Furniture interactFurniture;
	public int interactNodeID = -1;
	// The tiles still to walk while its machine is in "Move To Point".
	public List<ZoneGridElement> goalPath = new List<ZoneGridElement>();
	public float walkSpeed = 2f;
	// Of a tile's hit points, what it digs away a second; the tile it digs, from beside it.
	public float digPerSecond = 1f;
	public ZoneGridElement digTile;

	private float _nextDigSearch;

	private Vector3 _liftedFrom;

	private void Start()
	{
		TouchRegister("World");
	}

	private void OnDestroy()
	{
		TouchUnregister();
	}

	/// <summary>
	/// A tapped bunny is selected and shows its card, when the tutorial allows it.
	/// </summary>
	public override bool TouchRelease()
	{
		if (!MonoSingleton<TutorialManager>.instance.allowBunnyCard)
			return false;
		Zone.instance.selectedBunny = this;
		HUDManager.instance.ShowPopup("Bunny_Card");
		return true;
	}

	/// <summary>
	/// Lifted by the player, the bunny leaves its seat and follows the touch.
	/// </summary>
	public override void TouchDragStart()
	{
		_liftedFrom = transform.position;
		if (interactFurniture != null)
			interactFurniture.EjectBunnyAtID(interactNodeID);
		GetComponent<SimpleStateMachine>().ForceExitCurrentState();
	}

	public override void TouchDrag()
	{
		Vector2 point = GetTouchPos(true);
		transform.position = new Vector3(point.x, point.y, transform.position.z);
	}

	/// <summary>
	/// Dropped on a piece of furniture with a free seat, the bunny takes the seat nearest the drop;
	/// dropped anywhere else, it goes back to where it was lifted.
	/// </summary>
	public override void TouchDragRelease(Vector2 inPos)
	{
		foreach (Transform trans in Zone.instance.furnitureGroup)
		{
			Furniture furniture = trans.GetComponent<Furniture>();
			if (furniture == null || !furniture.interactive || !furniture.boxCollider.enabled)
				continue;
			Bounds bounds = furniture.boxCollider.bounds;
			if (inPos.x < bounds.min.x || inPos.x > bounds.max.x || inPos.y < bounds.min.y || inPos.y > bounds.max.y)
				continue;
			int nodeID = furniture.GetFreeNodeID(new Vector3(inPos.x, inPos.y, 0f));
			if (nodeID >= 0)
			{
				StartFurnitureInteract(furniture, nodeID);
				return;
			}
		}
		transform.position = _liftedFrom;
	}

	public static int GetLevelFromExperienceAmt(int inExperience)
	{
		return Mathf.Max(0, inExperience) / ExperiencePerLevel;
	}

	public static int GetSellValueWithLevel(int inBaseValue, int inLevel)
	{
		return inBaseValue + inBaseValue * inLevel / 2;
	}

	public int level
	{
		get { return GetLevelFromExperienceAmt(experience); }
	}

	public BreedSpeciesDef breedSpeciesDef
	{
		get { return BreedData.instance.GetSpeciesDefWithID(itemDef.bunnySpeciesID); }
	}

	public void AddEnergy(float inAmount, bool inShowEffect = false, bool inPlaySound = false)
	{
		energy = Mathf.Min(maxEnergy, energy + inAmount);
	}

	public void SubEnergy(float inAmount)
	{
		energy = Mathf.Max(0f, energy - inAmount);
	}

	/// <summary>
	/// Takes the seat inNodeID of the furniture: the bunny moves to the seated group of the saved
	/// state.
	/// </summary>
	public void StartFurnitureInteract(Furniture inFurniture, int inNodeID)
	{
		interactFurniture = inFurniture;
		interactNodeID = inNodeID;
		ejectMe = false;
		allowWandering = false;
		inFurniture.interactNodesBeingUsed[inNodeID] = true;
		inFurniture.interactNodes[inNodeID].currentInteractingBunny = this;
		transform.position = inFurniture.interactNodes[inNodeID].interactNode.position;
		BunnyDataControl.instance.dataManager.removeChild(this);
		BunnyInteractingDataControl.instance.dataManager.addChild(this);
		inFurniture.AddedInteractBunny();
		SetFurnitureInteractAnim(true);
	}

	/// <summary>
	/// Plays the still animation of its seat while the seat is active, else the idle one.
	/// </summary>
	public void SetFurnitureInteractAnim(bool inRestart)
	{
		Animation anim = GetComponent<Animation>();
		if (anim == null || interactFurniture == null || interactNodeID < 0)
			return;
		FurnitureInteractNode node = interactFurniture.interactNodes[interactNodeID];
		string clip = node.isActive && node.anims.Length > 0 ? node.anims[0].staticAnim : "idle";
		if (inRestart || !anim.IsPlaying(clip))
			anim.Play(clip);
	}

	public void StopFurnitureInteract()
	{
		Animation anim = GetComponent<Animation>();
		if (anim != null)
			anim.Stop();
		interactFurniture = null;
		interactNodeID = -1;
		interactEnergyPerMinute = 0;
		interactGemsPerMinute = 0f;
	}

	/// <summary>
	/// Energy gained on the furniture for inSeconds (the furniture's rate and the species' own), or
	/// spent on it when it earns gems. True once the energy is spent.
	/// </summary>
	public bool updateBunnyEnergyFromFurnitureInteraction(float inSeconds, bool inAppClosed)
	{
		InventoryItemDef furnitureDef = interactFurniture.itemDef;
		if (furnitureDef.furnitureEnergyGainedPerMinute > 0f)
		{
			interactEnergyPerMinute = (int)(furnitureDef.furnitureEnergyGainedPerMinute + breedSpeciesDef.energyGainPerMinute);
			AddEnergy(EnergyCalculations.calculateAmountOfEnergyTransferredFromSeconds(inSeconds, interactFurniture, breedSpeciesDef.energyGainPerMinute));
			return false;
		}
		SubEnergy(EnergyCalculations.calculateAmountOfEnergyTransferredFromSeconds(inSeconds, interactFurniture, 0f));
		return energy <= 0f;
	}

	/// <summary>
	/// Resting off the furniture, a bunny regains its species' energy a minute.
	/// </summary>
	public void giveCreditForRestingWhileAppClosed(float inSeconds)
	{
		if (inSeconds > 0f)
			AddEnergy(inSeconds * MonoSingleton<DayCycleManager>.instance.timeMultiplier * breedSpeciesDef.energyGainPerMinute / 60f);
	}

	private void Update()
	{
		SimpleStateMachine machine = GetComponent<SimpleStateMachine>();
		if (machine != null && machine.currentStateName == "Move To Point")
			WalkGoalPath(machine);
		else if (interactFurniture == null && machine != null)
			Dig(machine);
		if (interactFurniture == null || ejectMe)
			return;
		if (updateBunnyEnergyFromFurnitureInteraction(Time.deltaTime, false))
		{
			ejectMe = true;
			interactFurniture.EjectBunnyAtID(interactNodeID);
		}
	}

	/// <summary>
	/// Once the player has left dig mode, an idle bunny with the energy walks beside the nearest
	/// marked tile it can reach, then digs it out; a tile whose mark is taken off is left.
	/// </summary>
	private void Dig(SimpleStateMachine inMachine)
	{
		if (digTile != null && !digTile.tag_Dig)
		{
			digTile.isBeingWorkedOn = false;
			digTile.SetFXDigging(false);
			digTile = null;
		}
		if (inMachine.currentStateName.Length > 0)
			return;
		if (digTile == null)
		{
			if (Zone.instance.interactMode != InteractMode.Dig && energy >= DigEnergyPerTile && Zone.instance.digTiles.Count > 0 && Time.time >= _nextDigSearch)
				FindDigTile(inMachine);
			return;
		}
		digTile.SetFXDigging(true);
		digTile.hp -= digPerSecond * Time.deltaTime;
		if (digTile.hp > 0f)
			return;
		digTile.isBeingWorkedOn = false;
		Zone.instance.DigOut(digTile);
		digTile = null;
		SubEnergy(DigEnergyPerTile);
	}

	private void FindDigTile(SimpleStateMachine inMachine)
	{
		Zone zone = Zone.instance;
		int x = Mathf.RoundToInt(transform.position.x), y = Mathf.RoundToInt(-transform.position.y);
		List<ZoneGridElement> nearest = null;
		_nextDigSearch = Time.time + 0.5f;
		foreach (ZoneGridElement tile in zone.digTiles)
		{
			int tileX = (int)tile.position.x, tileY = (int)tile.position.y;
			foreach (ZoneGridElement side in new ZoneGridElement[] { zone.GetTile(tileX - 1, tileY), zone.GetTile(tileX + 1, tileY), zone.GetTile(tileX, tileY - 1), zone.GetTile(tileX, tileY + 1) })
			{
				if (tile.isBeingWorkedOn || side == null || side == zone.skyGridElement || side.aStarObstacle)
					continue;
				bool here = side.position.x == x && side.position.y == y;
				List<ZoneGridElement> path = here ? new List<ZoneGridElement>() : zone.AStarSearch(x, y, (int)side.position.x, (int)side.position.y);
				if ((here || path.Count > 0) && (nearest == null || path.Count < nearest.Count))
				{
					nearest = path;
					digTile = tile;
				}
			}
		}
		if (digTile == null)
			return;
		digTile.isBeingWorkedOn = true;
		goalPath = nearest;
		inMachine.SetState("Move To Point");
	}

	private void WalkGoalPath(SimpleStateMachine inMachine)
	{
		if (goalPath == null || goalPath.Count == 0)
		{
			inMachine.ForceExitCurrentState();
			return;
		}
		Vector3 target = new Vector3(goalPath[0].position.x, -goalPath[0].position.y, transform.position.z);
		transform.position = Vector3.MoveTowards(transform.position, target, walkSpeed * Time.deltaTime);
		if (transform.position == target)
			goalPath.RemoveAt(0);
	}

	public BunnyState getState()
	{
		Vector3 position = transform.position;
		return new BunnyState { guid = guid, experience = experience, energy = energy, bunnyDefID = itemDef.defID, name = name, position = new BVVector3(position.x, position.y, position.z), interactFurnitureGuid = interactFurniture != null ? interactFurniture.guid : -1, interactiveNodeIdx = interactNodeID };
	}
}
