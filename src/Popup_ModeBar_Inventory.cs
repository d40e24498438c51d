using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The inventory's mode bar, a slot each, left to right in the order of the items chart, for the
/// kind of item its managerOption names. Furniture: the owned pieces; a piece dragged out of its
/// slot leaves the inventory and is dragged into the den as a new piece, the bar hidden meanwhile.
/// SeedPacket: the plants to grow; a tap plants one in the selected patch. Plant: the food owned;
/// one dragged onto a bunny feeds it.
/// </summary>
public class Popup_ModeBar_Inventory : Popup
{
	public string managerOption = "Furniture";
	public float slotWidth = 120f;
	public List<string> slotDefIDs = new List<string>();
	public Rubberband_Scroller scroller;

	public const string FeedQuestID = "243";

	private Furniture _draggedPiece;
	private float _pressX;
	private string _ownOption;

	/// <summary>
	/// Shows the bar on another kind of item; once closed it is on its own again.
	/// </summary>
	public void ShowOption(string inOption)
	{
		if (_ownOption == null)
			_ownOption = managerOption;
		managerOption = inOption;
		HUDManager.instance.ShowPopup(name);
	}

	public override void Exit_Popup()
	{
		base.Exit_Popup();
		if (_ownOption != null)
			managerOption = _ownOption;
		_ownOption = null;
		if (Zone.instance != null)
			Zone.instance.selectedPlantPatch = null;
	}

	public override void Show()
	{
		UpdateSlots();
		base.Show();
		draggable = true;
		TouchRegister(usesTouchLayerName);
	}

	public void DragHide()
	{
		gameObject.SetActive(false);
	}

	public void DragShow()
	{
		UpdateSlots();
		gameObject.SetActive(true);
	}

	private void UpdateSlots()
	{
		slotDefIDs.Clear();
		ItemData items = MonoSingleton<ItemData>.instance;
		foreach (InventoryItemDef itemDef in managerOption == "Furniture" ? items.furnitureDefs : items.veggieDefs)
		{
			InventoryItem owned = PlayerData.instance.GetInventoryItem(itemDef.defID);
			if (managerOption == "SeedPacket" || (owned != null && owned.ownedNumber > 0))
				slotDefIDs.Add(itemDef.defID);
		}
		if (scroller == null)
			return;
		while (scroller.buttonsGroup.childCount > 0)
		{
			Transform slot = scroller.buttonsGroup.GetChild(0);
			slot.parent = null;
			Destroy(slot.gameObject);
		}
		foreach (string defID in slotDefIDs)
			new GameObject(defID).transform.parent = scroller.buttonsGroup;
		scroller.RearrangeButtons();
	}

	// The slot pressed: in a scroller, the slot laid out under the press.
	private string PressedSlot()
	{
		if (scroller != null)
		{
			foreach (Transform slot in scroller.buttonsGroup)
			{
				if (Mathf.Abs(slot.position.x - _pressX) <= scroller.buttonSize / 2f)
					return slot.name;
			}
			return null;
		}
		int index = Mathf.FloorToInt((_pressX - transform.position.x) / slotWidth + slotDefIDs.Count / 2f);
		return index < 0 || index >= slotDefIDs.Count ? null : slotDefIDs[index];
	}

	public override bool TouchPress()
	{
		_pressX = GetTouchPos(true).x;
		return true;
	}

	public override bool TouchRelease()
	{
		PlantPatch patch = Zone.instance.selectedPlantPatch;
		string defID = PressedSlot();
		if (managerOption != "SeedPacket" || patch == null || defID == null || patch.state != PlantPatchCurrentState.Empty)
			return false;
		patch.Plant(MonoSingleton<ItemData>.instance.GetItemDefWithDefID(defID));
		Hide();
		return true;
	}

	public override void TouchDragStart()
	{
		string defID = PressedSlot();
		if (defID == null || managerOption != "Furniture")
			return;
		PlayerData.instance.RemoveFromInventory(defID);
		_draggedPiece = FurnitureDataControl.instance.SpawnFurniture(defID, Vector3.zero);
		_draggedPiece.Init();
		_draggedPiece.TouchDragStart();
	}

	public override void TouchDrag()
	{
		if (_draggedPiece != null)
			_draggedPiece.TouchDrag();
	}

	public override void TouchDragRelease(Vector2 inPos)
	{
		if (_draggedPiece != null)
			_draggedPiece.TouchDragRelease(inPos);
		_draggedPiece = null;
		string defID = PressedSlot();
		if (managerOption == "Plant" && defID != null)
			Feed(MonoSingleton<ItemData>.instance.GetItemDefWithDefID(defID));
	}

	// The food goes to the bunny it is dropped on, giving it the food's energy.
	private void Feed(InventoryItemDef inFood)
	{
		Vector3 point = MonoSingletonNoCreate<Camera_Underground>.instance.cam.ScreenToWorldPoint(GetTouchPos(false));
		foreach (Transform bunnyTransform in Zone.instance.bunniesGroup)
		{
			Bounds bounds = bunnyTransform.GetComponent<Collider>().bounds;
			if (point.x < bounds.min.x || point.x > bounds.max.x || point.y < bounds.min.y || point.y > bounds.max.y)
				continue;
			bunnyTransform.GetComponent<FSMBunny>().AddEnergy(inFood.plantGiveEnergy, true, true);
			PlayerData.instance.RemoveFromInventory(inFood.defID);
			MonoSingleton<QuestData>.instance.IncrementQuestWithID(FeedQuestID);
			UpdateSlots();
			return;
		}
	}
}
