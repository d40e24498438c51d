using System;
using UnityEngine;

/// <summary>
/// What a seated bunny plays on its node: a still animation, and the mesh nodes (found by name) it
/// follows.
/// </summary>
[Serializable]
public class FurnitureInteractNodeAnim
{
	public string staticAnim = string.Empty;
	public string animNodeName = string.Empty;
	public Transform animNode;
	public string rotatorNodeName = string.Empty;
	public Transform rotatorNode;
}
