/*
 * Lays out the children of buttonsGroup, sorted by name, in a single row or a grid of columns, and
 * scrolls them by touch drag with momentum and a rubber-band overshoot at either end. Drags add to
 * internalPos. LateUpdate applies friction or springs internalPos back toward its valid range,
 * then maps it onto buttonsGroup's local position, easing any overshoot through Sinerp.
 * UpdateButtonVisibility deactivates children whose edges both lie outside the collider and
 * reactivates ones that come back in. Layout happens only in RearrangeButtons, which OnEnable
 * calls, so children added later stay unplaced until it is called again.
 */
using System;
using UnityEngine;

public class Rubberband_Scroller : Touchable
{
	public bool sortAscending = true;
	public bool isVertical;
	public float rubberBandDistance = 128f;
	public float buttonSize = 64f;
	public float buttonPadding = 10f;
	public int buttonRows = 1;
	public string audioScroll = string.Empty;
	/// <summary>
	/// Scroll offset along the active axis. Its rest value is buttonPadding at the start end and
	/// -cButtonsSize + colliderSize at the far end; values beyond these count as overshoot.
	/// </summary>
	public float internalPos = 10f;
	public Transform buttonsGroup;
	public exClipping clipper;
	public SpriteClipper spriteClipper;
	private bool dragging;
	private BoxCollider boxCollider;
	private float colliderSize;
	private float velocity;
	private float lastInternalPos;
	/// <summary>
	/// Starting at -1 means UpdateButtonsWidth always computes cButtonsSize on its first call.
	/// </summary>
	private int lastChildCount = -1;
	/// <summary>
	/// Total content length along the scroll axis, cached by UpdateButtonsWidth per child count.
	/// </summary>
	private float cButtonsSize;
	private Vector2 lastFingerPos;
	public Popup_ActiveBunnies activeBunnies;

	public void OnEnable()
	{
		TouchRegister("HUD");
		boxCollider = GetComponent<Collider>() as BoxCollider;
		RearrangeButtons();
	}

	public void RearrangeButtons()
	{
		boxCollider = (GetComponent<Collider>() as BoxCollider);
		if (!isVertical)
		{
			colliderSize = boxCollider.size.x;
		}
		else
		{
			colliderSize = boxCollider.size.y;
		}
		int buttonIndex = 0;
		// Integer division: with 2 rows the column index cycles -1, 0, with 3 rows -1, 0, 1; with 1
		// row it stays 0.
		int column = -buttonRows / 2;
		System.Collections.Generic.List<Transform> buttons = new System.Collections.Generic.List<Transform>();
		foreach (Transform item in buttonsGroup)
		{
			buttons.Add(item);
		}
		if (sortAscending)
		{
			buttons.Sort((Transform a, Transform b) => a.gameObject.name.CompareTo(b.gameObject.name));
		}
		else
		{
			buttons.Sort((Transform a, Transform b) => b.gameObject.name.CompareTo(a.gameObject.name));
		}
		foreach (Transform button in buttons)
		{
			if (!isVertical)
			{
				// Horizontal slots with buttonSize 64 and padding 10 are centred at x = 32, 106,
				// 180 for indices 0, 1, 2.
				button.transform.localPosition = new Vector3(buttonSize / 2f + buttonSize * buttonIndex + buttonPadding * buttonIndex, 0f, -1f);
			}
			else
			{
				float x = 0f;
				if (buttonRows > 1)
				{
					// With buttonRows 2, size 64 and padding 10, column -1 gives x = -84 + 42 =
					// -42 and column 0 gives 42.
					x = (buttonSize + buttonPadding * 2f) * column + buttonSize / 2f + buttonPadding;
				}
				// Rows stack downward from the collider's top edge; buttonIndex / buttonRows is already
				// integer division.
				button.transform.localPosition = new Vector3(x, colliderSize / 2f - buttonSize / 2f - buttonSize * Mathf.Floor(buttonIndex / buttonRows) - buttonPadding * Mathf.Floor(buttonIndex / buttonRows), -1f);
			}
			column++;
			buttonIndex++;
			// buttonRows - buttonRows / 2 is the exclusive upper end of the column range, so
			// reaching it starts a new line of buttons.
			if (column >= buttonRows - buttonRows / 2)
			{
				column = -buttonRows / 2;
			}
		}
		// Positions have just changed, so visibility and the clip list are refreshed against the
		// new layout.
		UpdateButtonVisibility();
		UpdateClip();
	}

	public void AddToClipper(Transform inTrans, exClipping inClipper)
	{
		// Recurses depth-first, so every exPlane anywhere under inTrans is registered, not just
		// direct children.
		exPlane plane = inTrans.GetComponent<exPlane>();
		if (plane != null)
		{
			inClipper.AddPlane(plane);
		}
		foreach (Transform item in inTrans)
		{
			AddToClipper(item, inClipper);
		}
	}

	public void UpdateClip()
	{
		if (spriteClipper == null)
		{
			spriteClipper = GetComponent<SpriteClipper>();
		}
		if (spriteClipper != null)
		{
			spriteClipper.UpdateClipping(true);
		}
		if (clipper == null)
		{
			clipper = GetComponent<exClipping>();
		}
		if (clipper != null)
		{
			// Clearing first means planes belonging to removed children are dropped before the
			// current children are re-added.
			clipper.Clear();
			foreach (Transform item in buttonsGroup)
			{
				AddToClipper(item, clipper);
			}
		}
	}

	public void OnDisable()
	{
		TouchUnregister();
	}

	public override bool TouchPress()
	{
		// A press halts any remaining fling momentum.
		StopMovement();
		return true;
	}

	public override bool TouchRelease()
	{
		if (activeBunnies != null)
		{
			activeBunnies.CheckCollision(GetTouchPos(true));
		}
		return true;
	}

	public override void TouchDragStart()
	{
		lastFingerPos = GetTouchPos(true);
		// Starting a drag clears the zone's current selection.
		if (Zone.instance != null)
			Zone.instance.SelectTouchable(null);
	}

	public override void TouchDrag()
	{
		if (!isVertical)
		{
			Drag(GetTouchPos(true).x - lastFingerPos.x);
		}
		else
		{
			// The difference is inverted here to match the negation of internalPos when LateUpdate
			// places content on the y axis.
			Drag(lastFingerPos.y - GetTouchPos(true).y);
		}
		// Stored after applying, so each TouchDrag applies only the movement since the previous
		// one.
		lastFingerPos = GetTouchPos(true);
	}

	public override void TouchDragRelease(Vector2 inPos)
	{
		DragRelease();
	}

	public void StopMovement()
	{
		velocity = 0f;
	}

	public void Drag(float inAmount)
	{
		// Drags are ignored when the content fits inside the collider or draggable is false.
		// Otherwise the last frame's delta becomes velocity, so the release carries momentum.
		if (cButtonsSize < colliderSize || !draggable)
		{
			return;
		}
		dragging = true;
		velocity = inAmount;
		internalPos += inAmount;
	}

	public void DragRelease()
	{
		dragging = false;
	}

	public void UpdateButtonsWidth()
	{
		// cButtonsSize is recomputed only when the child count changes.
		if (buttonsGroup.childCount != lastChildCount)
		{
			int extraRow = 0;
			// A partly filled final line counts as a whole line. For example, 7 children in 2 rows
			// give 7 / 2 + 1 = 4 lines, which is 4 * (64 + 10) = 296 with default sizes.
			if (buttonRows > 1 && buttonsGroup.childCount % buttonRows != 0)
			{
				extraRow = 1;
			}
			cButtonsSize = (buttonSize + buttonPadding) * (buttonsGroup.childCount / buttonRows + extraRow);
			lastChildCount = buttonsGroup.childCount;
		}
	}

	public void ResetScrolling()
	{
		internalPos = buttonPadding;
		velocity = 0f;
	}

	public void LateUpdate()
	{
		// With no children there is nothing to place, so the group is left where it is.
		if (buttonsGroup.childCount == 0)
		{
			return;
		}
		UpdateButtonsWidth();
		if (!dragging)
		{
			if (cButtonsSize <= colliderSize && internalPos != buttonPadding)
			{
				// When the content fits, the gap to buttonPadding shrinks by a fraction
				// 1/buttonPadding each frame. With padding 10 and a position of 30, it moves by -2
				// to 28.
				internalPos += (buttonPadding - internalPos) / buttonPadding;
			}
			else if (cButtonsSize > colliderSize && internalPos < -cButtonsSize + colliderSize)
			{
				// Past the far end, momentum heading back into range decays by 0.65 per frame.
				// Outward or tiny velocity is dropped, and SpringLerp with strength 13 pulls the
				// position to the end.
				if (velocity > 0.1f)
				{
					velocity *= 0.65f;
					internalPos += velocity;
				}
				else
				{
					velocity = 0f;
					internalPos = NGUIMath.SpringLerp(internalPos, -cButtonsSize + colliderSize, 13f, Time.deltaTime);
				}
			}
			else if (internalPos > buttonPadding)
			{
				// Mirror of the far-end case for overshoot past the start.
				if (velocity < -0.1f)
				{
					velocity *= 0.65f;
					internalPos += velocity;
				}
				else
				{
					velocity = 0f;
					internalPos = NGUIMath.SpringLerp(internalPos, buttonPadding, 13f, Time.deltaTime);
				}
			}
			else
			{
				// Inside the range, the content glides freely and velocity is damped by 0.9 each
				// LateUpdate.
				velocity *= 0.9f;
				internalPos += velocity;
			}
		}
		// This placement runs even while dragging, so a drag past either end already shows
		// resistance.
		if (cButtonsSize > colliderSize && internalPos < -cButtonsSize + colliderSize)
		{
			// Overshoot is a fraction of rubberBandDistance, capped at 1. For example, 64 past the
			// end with distance 128 gives 0.5, which Sinerp maps between the end and
			// rubberBandDistance beyond it.
			float overshoot = Mathf.Min(Mathf.Abs(-cButtonsSize + colliderSize - internalPos) / rubberBandDistance, 1f);
			if (!isVertical)
			{
				buttonsGroup.localPosition = new Vector3(Mathfx2.Sinerp(-cButtonsSize + colliderSize, -cButtonsSize + colliderSize - rubberBandDistance, overshoot) - colliderSize / 2f, buttonsGroup.localPosition.y, buttonsGroup.localPosition.z);
			}
			else
			{
				buttonsGroup.localPosition = new Vector3(buttonsGroup.localPosition.x, Mathfx2.Sinerp(-cButtonsSize + colliderSize, -cButtonsSize + colliderSize - rubberBandDistance, overshoot) * -1f, buttonsGroup.localPosition.z);
			}
		}
		else if (internalPos > buttonPadding)
		{
			float overshoot = Mathf.Min(Mathf.Abs(internalPos - buttonPadding) / rubberBandDistance, 1f);
			if (!isVertical)
			{
				buttonsGroup.localPosition = new Vector3(Mathfx2.Sinerp(buttonPadding, buttonPadding + rubberBandDistance, overshoot) - colliderSize / 2f, buttonsGroup.localPosition.y, buttonsGroup.localPosition.z);
			}
			else
			{
				buttonsGroup.localPosition = new Vector3(buttonsGroup.localPosition.x, Mathfx2.Sinerp(buttonPadding, buttonPadding + rubberBandDistance, overshoot) * -1f, buttonsGroup.localPosition.z);
			}
		}
		else if (!isVertical)
		{
			buttonsGroup.localPosition = new Vector3(internalPos - colliderSize / 2f, buttonsGroup.localPosition.y, buttonsGroup.localPosition.z);
		}
		else
		{
			buttonsGroup.localPosition = new Vector3(buttonsGroup.localPosition.x, internalPos * -1f, buttonsGroup.localPosition.z);
		}
		// Visibility checks run only when the scroll position actually changed.
		if (internalPos != lastInternalPos)
		{
			UpdateButtonVisibility();
			lastInternalPos = internalPos;
		}
	}

	public void UpdateButtonVisibility()
	{
		boxCollider.size = new Vector3(boxCollider.size.x, boxCollider.size.y, 100f);
		foreach (Transform item in buttonsGroup)
		{
			if (item.gameObject.activeSelf)
			{
				if (!isVertical)
				{
					// A child is hidden only when both of its edges along the axis lie outside the
					// collider.
					if (!boxCollider.bounds.Contains(item.position - new Vector3(buttonSize / 2f, 0f, 0f)) && !boxCollider.bounds.Contains(item.position + new Vector3(buttonSize / 2f, 0f, 0f)))
					{
						item.gameObject.SetActive(false);
					}
				}
				else if (!boxCollider.bounds.Contains(item.position - new Vector3(0f, (buttonSize + 48f) / 2f, 0f)) && !boxCollider.bounds.Contains(item.position + new Vector3(0f, (buttonSize + 48f) / 2f, 0f)))
				{
					item.gameObject.SetActive(false);
				}
			}
			else if (!isVertical)
			{
				if (boxCollider.bounds.Contains(item.position - new Vector3(buttonSize / 2f, 0f, 0f)) || boxCollider.bounds.Contains(item.position + new Vector3(buttonSize / 2f, 0f, 0f)))
				{
					// The scroll sound plays once for each child that becomes visible again.
					item.gameObject.SetActive(true);
					if (audioScroll != string.Empty)
					{
						AudioManager.PlaySound(audioScroll);
					}
				}
			}
			else if (boxCollider.bounds.Contains(item.position - new Vector3(0f, buttonSize / 2f, 0f)) || boxCollider.bounds.Contains(item.position + new Vector3(0f, buttonSize / 2f, 0f)))
			{
				item.gameObject.SetActive(true);
				if (audioScroll != string.Empty)
				{
					AudioManager.PlaySound(audioScroll);
				}
			}
		}
		boxCollider.size = new Vector3(boxCollider.size.x, boxCollider.size.y, 0.1f);
	}
}
