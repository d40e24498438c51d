/*
 * Serializable settings record for one mode bar option, with no behaviour; defaults give a
 * half-scale icon and fixed show and hide positions.
 */
using UnityEngine;
using System;

[Serializable]
public class Popup_ModeBar_Option
{
	public string name;
	public string title;
	public InventoryType inventoryType;
	public DecorationType decorationType;
	public string emptyStoreCategory;
	public bool isDrilldown = false;
	public InteractMode interactMode;
	public float iconScale = 0.5f;
	public Vector3 iconOffset = Vector3.zero;
	public Vector2 showPosition = new Vector2(0, 82f);
	public Vector2 hidePosition = new Vector2(0, -75f);
}
