using System;
using UnityEngine;

/// <summary>
/// A mesh node (found by name) that spins at speed degrees a second.
/// </summary>
[Serializable]
public class FurnitureInteractRotator
{
	public string objName = string.Empty;
	public Transform trans;
	public bool rotateOnlyWhenInteract;
	public Vector3 speed;
}
