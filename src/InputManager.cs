using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns the touch (or mouse) into TouchPress, TouchDragStart, TouchDrag, TouchDragRelease and
/// TouchRelease on the registered Touchable under it, among the layers of the active set. The
/// first layer of the set with a hit wins, and within a layer the collider nearest the camera.
/// </summary>
public class InputManager : MonoSingletonNoCreate<InputManager>
{
	[Serializable]
	public class TouchLayer
	{
		public string name;
		public Camera camera;
	}

	[Serializable]
	public class TouchLayerSet
	{
		public string name;
		public string[] layerNames = new string[0];
	}

	public TouchLayer[] touchLayers = new TouchLayer[0];
	public TouchLayerSet[] touchLayerSets = new TouchLayerSet[0];
	public string activeTouchLayerSetName = "Normal";
	public float dragStartDistance = 10f;

	// Kept apart from the instance so that touchables can register before the manager wakes up.
	private static Dictionary<Touchable, string> _registered = new Dictionary<Touchable, string>();
	// The layer each touchable last registered in: its touch positions stay in that layer's units
	// once it unregisters, as a row that scrolled out of its list's window does.
	private static Dictionary<Touchable, string> _layerOf = new Dictionary<Touchable, string>();

	private Touchable _touched;
	private Vector3 _pressPosition;
	private bool _dragging;

	public static void RegisterTouchable(Touchable inTouchable, string inTouchLayerName)
	{
		_registered[inTouchable] = inTouchLayerName;
		_layerOf[inTouchable] = inTouchLayerName;
	}

	public static void UnregisterTouchable(Touchable inTouchable)
	{
		_registered.Remove(inTouchable);
	}

	public static Vector2 GetTouchPos(Touchable inTouchable, bool inLayerSpace)
	{
		Vector3 screenPos = Input.mousePosition;
		string layerName;

		if (!inLayerSpace || instance == null || !_layerOf.TryGetValue(inTouchable, out layerName))
			return screenPos;

		return instance.ToLayerSpace(layerName, screenPos);
	}

	public void SetActiveTouchLayerSetWithName(string inName)
	{
		activeTouchLayerSetName = inName;
	}

	private void Update()
	{
		Vector3 screenPos = Input.mousePosition;

		if (Input.GetMouseButtonDown(0))
		{
			_touched = HitTest(screenPos);
			_pressPosition = screenPos;
			_dragging = false;

			if (_touched != null)
				_touched.TouchPress();
		}
		else if (_touched != null && Input.GetMouseButton(0))
		{
			if (!_dragging && _touched.draggable && Vector3.Distance(screenPos, _pressPosition) > dragStartDistance)
			{
				_dragging = true;
				_touched.TouchDragStart();
			}

			if (_dragging)
				_touched.TouchDrag();
		}

		if (_touched != null && Input.GetMouseButtonUp(0))
		{
			Touchable touched = _touched;
			_touched = null;

			if (_dragging)
				touched.TouchDragRelease(GetTouchPos(touched, true));
			else
				touched.TouchRelease();
		}
	}

	private Touchable HitTest(Vector3 inScreenPos)
	{
		TouchLayerSet layerSet = Array.Find(touchLayerSets, s => s.name == activeTouchLayerSetName);
		if (layerSet == null)
			return null;

		foreach (Touchable gone in new List<Touchable>(_layerOf.Keys))
		{
			if (gone == null)
			{
				_registered.Remove(gone);
				_layerOf.Remove(gone);
			}
		}

		foreach (string layerName in layerSet.layerNames)
		{
			Vector3 point = ToLayerSpace(layerName, inScreenPos);
			Touchable nearest = null;
			float nearestZ = float.MaxValue;

			foreach (KeyValuePair<Touchable, string> pair in _registered)
			{
				if (pair.Value != layerName || !pair.Key.isActiveAndEnabled)
					continue;

				Collider hitCollider = pair.Key.GetComponent<Collider>();
				if (hitCollider == null || !hitCollider.enabled)
					continue;

				Bounds bounds = hitCollider.bounds;
				if (point.x >= bounds.min.x && point.x <= bounds.max.x && point.y >= bounds.min.y && point.y <= bounds.max.y && bounds.min.z < nearestZ)
				{
					nearest = pair.Key;
					nearestZ = bounds.min.z;
				}
			}

			if (nearest != null)
				return nearest;
		}

		return null;
	}

	private Vector3 ToLayerSpace(string inLayerName, Vector3 inScreenPos)
	{
		TouchLayer layer = Array.Find(touchLayers, l => l.name == inLayerName);

		if (layer == null || layer.camera == null)
			return inScreenPos;

		return layer.camera.ScreenToWorldPoint(inScreenPos);
	}
}
