using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Furniture where two bunnies dance to breed: while breeding it counts the time since breeding
/// started, at a speed the player can upgrade three times, until breedingSeconds have passed or
/// the player finishes it with stars; the egg it makes waits on its egg locator until it is tapped
/// and hatches.
/// </summary>
public class DanceFloor : Furniture
{
	public const string StartBreedingQuestID = "261";
	public const string FinishBreedingQuestID = "572";

	public float breedingSeconds = 1800f;
	public Transform eggLocator;
	public DanceFloorStateEnum state = DanceFloorStateEnum.Idle;
	public double timeSinceStartedBreeding;
	public int musicTrackID;
	public BreedSpeciesDef nSpeciesDef;
	public int reservedEggGuid;
	public int upgradeSpeedLevel;

	public bool hasEgg
	{
		get { return eggLocator != null && eggLocator.childCount > 0; }
	}

	/// <summary>
	/// Each speed level adds the normal speed once more. A negative time is the time since the
	/// state was last saved.
	/// </summary>
	public void applyDeltaTime(double inDeltaTime)
	{
		if (inDeltaTime < 0)
			inDeltaTime = EpochUtils.getNowUTCSeconds() - GlobalDataControl.instance.lastStateTs;
		if (inDeltaTime > 0)
			timeSinceStartedBreeding += inDeltaTime * (1 + upgradeSpeedLevel);
	}

	/// <summary>
	/// Paid in stars: the player's afford check comes first.
	/// </summary>
	public void UpgradeSpeed(int inCost)
	{
		PlayerData.instance.stars -= inCost;
		upgradeSpeedLevel++;
		FurnitureDataControl.instance.autoSave(this);
	}

	/// <summary>
	/// A star for each ten minutes of breeding left, started ones included.
	/// </summary>
	public int finishNowStarCost
	{
		get { return Mathf.Max(1, Mathf.CeilToInt((breedingSeconds - (float)timeSinceStartedBreeding) / 600f)); }
	}

	/// <summary>
	/// Tapped, its egg hatches. With two bunnies on it, or while they breed, it shows the popup that
	/// starts or finishes the breeding, when the tutorial allows; else it is selected as any piece.
	/// </summary>
	public override bool TouchRelease()
	{
		if (hasEgg)
		{
			Hatch();
			return true;
		}
		if (state != DanceFloorStateEnum.Breeding && InteractCount() < interactNodes.Length)
			return base.TouchRelease();
		if (!MonoSingleton<TutorialManager>.instance.allowUseDancefloor)
			return true;
		string popupName = state == DanceFloorStateEnum.Breeding ? "Object_Breeding" : "Object_BreedStart";
		Popup popup = HUDManager.instance.GetPopupPrefabWithName(popupName);
		if (popup is Popup_Breeding)
			((Popup_Breeding)popup).danceFloor = this;
		else
			((Popup_Breed_Start)popup).danceFloor = this;
		HUDManager.instance.ShowPopup(popupName);
		return true;
	}

	/// <summary>
	/// The baby takes the species of one of its parents, chosen at random; its guid is reserved now.
	/// </summary>
	public void StartBreeding()
	{
		List<FSMBunny> parents = new List<FSMBunny>();
		foreach (FurnitureInteractNode node in interactNodes)
		{
			if (node.currentInteractingBunny != null)
				parents.Add(node.currentInteractingBunny);
		}
		nSpeciesDef = parents[Random.Range(0, parents.Count)].breedSpeciesDef;
		reservedEggGuid = NetworkControl.instance.guidControl.requestGUID("normal");
		timeSinceStartedBreeding = 0;
		state = DanceFloorStateEnum.Breeding;
		MonoSingleton<QuestData>.instance.IncrementQuestWithID(StartBreedingQuestID);
		FurnitureDataControl.instance.autoSave(this);
	}

	private void Update()
	{
		if (state != DanceFloorStateEnum.Breeding)
			return;
		applyDeltaTime(Time.deltaTime);
		if (timeSinceStartedBreeding >= breedingSeconds)
			LayEgg();
	}

	/// <summary>
	/// Paid in stars: the player's afford check comes first.
	/// </summary>
	public void FinishNow()
	{
		PlayerData.instance.stars -= finishNowStarCost;
		LayEgg();
	}

	public void LayEgg()
	{
		state = DanceFloorStateEnum.Idle;
		timeSinceStartedBreeding = 0;
		PlaceEgg(reservedEggGuid);
		MonoSingleton<QuestData>.instance.IncrementQuestWithID(FinishBreedingQuestID);
		FurnitureDataControl.instance.autoSave(this);
	}

	public void PlaceEgg(int inGuid)
	{
		Egg egg = new GameObject("Egg").AddComponent<Egg>();
		egg.guid = inGuid;
		egg.danceFloorGuid = guid;
		egg.transform.parent = eggLocator;
		egg.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// The egg gives a baby bunny of the floor's species, whose birth is announced.
	/// </summary>
	public void Hatch()
	{
		Transform egg = eggLocator.GetChild(0);
		InventoryItemDef bunnyDef = MonoSingleton<ItemData>.instance.itemDefs.Find(d => d.itemType == InventoryType.Bunny && d.bunnySpeciesID == nSpeciesDef.defID);
		MonoSingleton<BunnySpawner>.instance.SpawnBunny(new BunnySpawnProps { guid = egg.GetComponent<Egg>().guid, tilePos = transform.position, bunnyDefID = bunnyDef.defID });
		EggDataControl.instance.dataManager.removeChild(egg.GetComponent<Egg>());
		egg.parent = null;
		Destroy(egg.gameObject);
		HUDManager.instance.ShowPopup("Bunny_Birth");
	}
}
