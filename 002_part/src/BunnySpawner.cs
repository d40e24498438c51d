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
}
