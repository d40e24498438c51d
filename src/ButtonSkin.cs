using System;
using UnityEngine;

/// <summary>
/// The normal, pressed and disabled looks of a button.
/// </summary>
[Serializable]
public class ButtonSkin
{
	public string name;
	public Texture normalTex;
	public Texture pressedTex;
	public Texture disabledTex;
	public exAtlas iconAtlas;
	public Color normalLabelColor = Color.white;
	public Color pressedLabelColor = Color.white;
	public Color disabledLabelColor = Color.gray;
	public Vector3 pressedOffset = Vector3.zero;
	public string pressSound = string.Empty;
}
