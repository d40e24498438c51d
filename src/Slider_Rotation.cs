using UnityEngine;

/// <summary>
/// The rotation slider of the furniture edit popup: the knob dragged along the track turns the
/// selected piece (one that spins in edit) from 0 to its gameRotationMax degrees about the vertical;
/// letting go saves the piece.
/// </summary>
public class Slider_Rotation : Touchable
{
	public Transform knob;
	public float trackWidth = 300f;

	private Furniture selected
	{
		get { return Zone.instance.selectedFurniture != null ? Zone.instance.selectedFurniture.GetComponent<Furniture>() : null; }
	}

	public void InitSliderOnSelect()
	{
		draggable = true;
		TouchRegister("HUD");
		if (selected != null)
			PlaceKnob(selected.gameRotation / selected.gameRotationMax);
	}

	private void PlaceKnob(float inFraction)
	{
		knob.localPosition = new Vector3((inFraction - 0.5f) * trackWidth, knob.localPosition.y, knob.localPosition.z);
	}

	public override void TouchDrag()
	{
		Furniture furniture = selected;
		if (furniture == null || !furniture.editSpin)
			return;
		float fraction = Mathf.Clamp01((GetTouchPos(true).x - transform.position.x) / trackWidth + 0.5f);
		furniture.gameRotation = fraction * furniture.gameRotationMax;
		furniture.transform.rotation = Quaternion.Euler(0f, furniture.gameRotation, 0f);
		PlaceKnob(fraction);
	}

	public override void TouchDragRelease(Vector2 inPos)
	{
		if (selected != null)
			FurnitureDataControl.instance.autoSave(selected);
	}
}
