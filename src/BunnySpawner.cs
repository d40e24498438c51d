using System.Collections.Generic;
using BVModels;
using UnityEngine;

/// <summary>
/// Puts new bunnies in the den, from the prefab Bunnies/Bunny, as saved bunnies of the player.
/// </summary>
public class BunnySpawner : MonoSingleton<BunnySpawner>
{
	public FSMBunny SpawnBunny(BunnySpawnProps inProps)
	{
		GameObject bunnyObject = (GameObject)Instantiate((GameObject)Resources.Load("Bunnies/Bunny"));
		bunnyObject.transform.parent = Zone.instance.bunniesGroup;
		bunnyObject.transform.position = new Vector3(inProps.tilePos.x, inProps.tilePos.y, 0f);
		FSMBunny bunny = bunnyObject.GetComponent<FSMBunny>();
		bunny.guid = inProps.guid;
		bunny.itemDef = MonoSingleton<ItemData>.instance.GetItemDefWithDefID(inProps.bunnyDefID);
		bunny.name = bunny.itemDef.inGameName;
		bunny.experience = inProps.experience;
		bunny.energy = inProps.energy;
		BunnyDataControl.instance.dataManager.addChild(bunny);
		return bunny;
	}

	/// <summary>
	/// The saved bunnies come back: the wandering ones where they stood, the seated ones on their
	/// seat.
	/// </summary>
	public void LoadBunnies(BunnyStateList inWandering, BunnyInteractingList inSeated)
	{
		List<BunnyState> states = new List<BunnyState>();
		if (inWandering != null)
			states.AddRange(inWandering.serializableItems.Values);
		if (inSeated != null)
			states.AddRange(inSeated.serializableItems.Values);
		foreach (BunnyState state in states)
		{
			FSMBunny bunny = SpawnBunny(new BunnySpawnProps { guid = state.guid, tilePos = new Vector2(state.position.x, state.position.y), bunnyDefID = state.bunnyDefID, experience = state.experience });
			bunny.energy = state.energy;
			if (!string.IsNullOrEmpty(state.name))
				bunny.name = state.name;
			Furniture furniture;
			if (FurnitureDataControl.furnitureLookUpCache.TryGetValue(state.interactFurnitureGuid, out furniture))
				bunny.StartFurnitureInteract(furniture, state.interactiveNodeIdx);
		}
	}
}
