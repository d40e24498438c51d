using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mode bar of the owned pieces of furniture, a slot each, left to right in the order of the
/// items chart. A piece dragged out of its slot leaves the inventory and is dragged into the den as
/// a new piece; the bar hides while a piece is dragged.
/// </summary>
public class Popup_ModeBar_Inventory : Popup
{
	public string managerOption = "Furniture";
	public float slotWidth = 120f;
	public List<string> slotDefIDs = new List<string>();
	public Rubberband_Scroller scroller;

	private Furniture _draggedPiece;
	private float _pressX;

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
		foreach (InventoryItemDef itemDef in MonoSingleton<ItemData>.instance.furnitureDefs)
		{
			InventoryItem owned = PlayerData.instance.GetInventoryItem(itemDef.defID);
			if (owned != null && owned.ownedNumber > 0)
				slotDefIDs.Add(itemDef.defID);
		}
	}

	// The slot is the one pressed, before the touch moved.
	public override bool TouchPress()
	{
		_pressX = GetTouchPos(true).x;
		return true;
	}

	public override void TouchDragStart()
	{
		int slot = Mathf.FloorToInt((_pressX - transform.position.x) / slotWidth + slotDefIDs.Count / 2f);
		if (slot < 0 || slot >= slotDefIDs.Count)
			return;
		PlayerData.instance.RemoveFromInventory(slotDefIDs[slot]);
		_draggedPiece = FurnitureDataControl.instance.SpawnFurniture(slotDefIDs[slot], Vector3.zero);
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
	}
}
