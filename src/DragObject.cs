using UnityEngine;

/// <summary>
/// A world object of the den that the player taps to select and drags to move, in the world touch
/// layer. Taken back to the inventory, it is one more owned item there.
/// </summary>
public class DragObject : Touchable
{
	public InventoryItemDef itemDef;
	public int guid = -1;
	public Zone zone;
	public float timeBeforeDrag;
	public bool passThroughToWorldOnDrag;
	public TouchableType touchableType;
	// Set once the object stands in the den; a new one dragged out of the inventory has it unset.
	public bool wasReleasedFromInventory;
	public string touchLayerName = "World";

	public virtual void Init(int inGuid = -1)
	{
		zone = Zone.instance;
		EnableTouch();
	}

	public virtual void Start()
	{
	}

	public virtual void OnDestroy()
	{
		TouchUnregister();
	}

	public virtual void EnableTouch()
	{
		TouchRegister(touchLayerName);
	}

	public virtual void DisableTouch()
	{
		TouchUnregister();
	}

	public virtual void ReturnToInventory(bool inWasError = false)
	{
		PlayerData.instance.AddToInventory(itemDef.defID);
		if (Zone.instance.selectedFurniture == transform)
			Zone.instance.SelectTouchable(null);
		Destroy(gameObject);
	}

	public override bool TouchRelease()
	{
		Zone.instance.SelectTouchable(this);
		return true;
	}

	public override void TouchDragStart()
	{
		Zone.instance.SelectTouchable(null);
	}
}
