using UnityEngine;

/// <summary>
/// Something the player can touch. While registered in a touch layer of the active layer set,
/// InputManager sends it the press, drag and release of a touch that starts on its collider.
/// </summary>
public class Touchable : MonoBehaviour
{
	public bool draggable = false;

	public virtual bool TouchPress()
	{
		return true;
	}

	public virtual bool TouchRelease()
	{
		return true;
	}

	public virtual void TouchDragStart()
	{
	}

	public virtual void TouchDrag()
	{
	}

	public virtual void TouchDragRelease(Vector2 inPos)
	{
	}

	public void TouchRegister(string inTouchLayerName)
	{
		InputManager.RegisterTouchable(this, inTouchLayerName);
	}

	public void TouchUnregister()
	{
		InputManager.UnregisterTouchable(this);
	}

	/// <summary>
	/// The touch in the units of this touchable's layer camera, or in screen pixels.
	/// </summary>
	public Vector2 GetTouchPos(bool inLayerSpace = true)
	{
		return InputManager.GetTouchPos(this, inLayerSpace);
	}
}
