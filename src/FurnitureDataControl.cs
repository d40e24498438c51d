using System.Collections.Generic;
using BVModels;
using UnityEngine;

/// <summary>
/// The den's furniture in the saved state: spawns the player's pieces from it when the den loads,
/// and saves a piece when it changes. A piece is made from its prefab under Resources, at
/// Furniture/ and its item id.
/// </summary>
public class FurnitureDataControl
{
	private static FurnitureDataControl _instance;

	public static Dictionary<int, Furniture> furnitureLookUpCache = new Dictionary<int, Furniture>();

	public FurnitureDataManager dataManager = new FurnitureDataManager(null);

	public static FurnitureDataControl instance
	{
		get
		{
			if (_instance == null)
				_instance = new FurnitureDataControl();
			return _instance;
		}
	}

	/// <summary>
	/// Pieces left on the furniture group (a den loaded before) are let go first; after a time away
	/// the dance floors move on by it. A den never saved gets the zone's starting pieces.
	/// </summary>
	public void LoadDen(FurnitureStateList inFurniture, DanceFloorStateList inDanceFloors)
	{
		furnitureLookUpCache.Clear();
		dataManager = new FurnitureDataManager(Zone.instance.furnitureGroup);
		dataManager.setData(inFurniture ?? new FurnitureStateList());
		dataManager.setDanceFloorData(inDanceFloors);
		foreach (FurnitureState state in new List<FurnitureState>(dataManager.voItems.serializableItems.Values))
		{
			Furniture furniture = SpawnFurniture(state.furnitureDefID, new Vector3(state.tilePos.x, state.tilePos.y, state.tilePos.z));
			if (furniture == null)
				continue;
			furniture.gameRotation = state.gameRotation;
			furniture.transform.rotation = new Quaternion(state.rotation.x, state.rotation.y, state.rotation.z, state.rotation.w);
			furniture.currentGems = state.currentGems;
			furniture.didSetPlaceQuest = state.didSetPlaceQuest;
			furniture.didSetInteractQuest = state.didSetInteractQuest;
			furniture.wasReleasedFromInventory = true;
			DanceFloor danceFloor = furniture as DanceFloor;
			DanceFloorState floorState;
			if (danceFloor != null && dataManager.danceFloorVoItems.serializableItems.TryGetValue(state.guid, out floorState))
				ApplyDanceFloorState(danceFloor, floorState);
			furniture.Init(state.guid);
			dataManager.addChild(furniture);
		}
		dataManager.applyDanceFloorDeltaTime();
		if (inFurniture != null)
			return;
		foreach (FurnitureSpawn spawn in Zone.instance.furnitureSpawns)
		{
			Furniture furniture = SpawnFurniture(spawn.furnitureID, spawn.tilePos);
			furniture.wasReleasedFromInventory = true;
			furniture.Init();
			dataManager.addChild(furniture);
		}
	}

	/// <summary>
	/// The dance floor's state as FurnitureDataManager packs it: breeding seconds in bits 0-18, the
	/// speed level in bits 19-26, the music track in bits 27-30, breeding in bit 31.
	/// </summary>
	private static void ApplyDanceFloorState(DanceFloor inFloor, DanceFloorState inState)
	{
		inFloor.timeSinceStartedBreeding = inState.state & 0x7FFFF;
		inFloor.upgradeSpeedLevel = (inState.state >> 19) & 0xFF;
		inFloor.musicTrackID = (inState.state >> 27) & 0xF;
		inFloor.state = inState.state < 0 ? DanceFloorStateEnum.Breeding : DanceFloorStateEnum.Idle;
		inFloor.nSpeciesDef = BreedData.instance.GetSpeciesDefWithID(inState.speciesId);
		inFloor.reservedEggGuid = inState.eggReservedGuid;
	}

	/// <summary>
	/// A new piece, not yet initialised: its item is set and it stands at inPosition.
	/// </summary>
	public Furniture SpawnFurniture(string inDefID, Vector3 inPosition)
	{
		GameObject prefab = (GameObject)Resources.Load("Furniture/" + inDefID);
		if (prefab == null)
		{
			Debug.LogError("Furniture prefab " + inDefID + " not found");
			return null;
		}
		Furniture furniture = ((GameObject)Object.Instantiate(prefab, inPosition, Quaternion.identity)).GetComponent<Furniture>();
		furniture.itemDef = MonoSingleton<ItemData>.instance.GetItemDefWithDefID(inDefID);
		return furniture;
	}

	/// <summary>
	/// The piece's state is written into the saved state, which goes to the device.
	/// </summary>
	public void autoSave(Furniture inFurniture)
	{
		dataManager.saveChild(inFurniture);
		MonoSingleton<DataStateControl>.instance.flushSaveStatesToDisk();
	}
}
