using System;
using BVModels;
using UnityEngine;

/// <summary>
/// A patch of the garden where a seed grows into food, in growthTime seconds unless paused. A tap
/// (while it may be touched) selects an empty patch and opens the seed bar, shows a growing one's
/// popup, and picks a grown plant into the inventory.
/// </summary>
public class PlantPatch : Touchable
{
	public const string PickQuestID = "242";
	// The tutorial's planting lessons, each counted by one planting, in turn.
	public static readonly string[] PlantQuestIDs = { "701", "269" };

	// Set in the scene: the patch's entry in the saved state.
	public int guid;
	public PlantPatchCurrentState state = PlantPatchCurrentState.Empty;
	public bool paused;
	public int growthTime = 120;
	public float timeSincePlanted;
	public InventoryItemDef plantDef;

	private bool _touchable = true;

	private void Start()
	{
		TouchRegister("World");
	}

	private void OnDestroy()
	{
		TouchUnregister();
	}

	public void SetTouchable(bool inTouchable)
	{
		_touchable = inTouchable;
	}

	public float timeLeft
	{
		get { return Mathf.Max(0f, growthTime - timeSincePlanted); }
	}

	public void Plant(InventoryItemDef inPlantDef)
	{
		plantDef = inPlantDef;
		timeSincePlanted = 0f;
		state = PlantPatchCurrentState.GrowingPlant;
		string quest = Array.Find(PlantQuestIDs, q => !MonoSingleton<QuestData>.instance.IsQuestComplete(q));
		if (quest != null)
			MonoSingleton<QuestData>.instance.IncrementQuestWithID(quest);
	}

	public void FinishGrowing()
	{
		timeSincePlanted = growthTime;
		state = PlantPatchCurrentState.Grown;
	}

	public PlantPatchState getState()
	{
		return new PlantPatchState { guid = guid, plantDefId = plantDef != null ? plantDef.defID : null, growthTime = growthTime, timeSincePlanted = timeSincePlanted };
	}

	public void setState(PlantPatchState inState)
	{
		plantDef = MonoSingleton<ItemData>.instance.GetItemDefWithDefID(inState.plantDefId);
		growthTime = inState.growthTime;
		// A plant grows on while the game is closed, from the time the state was last saved.
		timeSincePlanted = (float)(inState.timeSincePlanted + Math.Max(0d, EpochUtils.getNowUTCSeconds() - GlobalDataControl.instance.lastStateTs));
		if (plantDef == null)
			state = PlantPatchCurrentState.Empty;
		else
			state = timeSincePlanted < growthTime ? PlantPatchCurrentState.GrowingPlant : PlantPatchCurrentState.Grown;
	}

	public override bool TouchRelease()
	{
		if (!_touchable)
			return false;
		if (state == PlantPatchCurrentState.Grown)
		{
			PlayerData.instance.AddToInventory(plantDef.defID);
			MonoSingleton<QuestData>.instance.IncrementQuestWithID(PickQuestID);
			plantDef = null;
			state = PlantPatchCurrentState.Empty;
			return true;
		}
		HUDManager.instance.ShowPopup(state == PlantPatchCurrentState.Empty ? "ModeBar_Seed" : "Object_PlantPatch");
		Zone.instance.selectedPlantPatch = this;
		return true;
	}

	private void Update()
	{
		if (state != PlantPatchCurrentState.GrowingPlant || paused)
			return;
		timeSincePlanted += Time.deltaTime;
		if (timeSincePlanted >= growthTime)
			state = PlantPatchCurrentState.Grown;
	}
}
