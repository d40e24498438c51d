using System;
using UnityEngine;

/// <summary>
/// A seat of a piece of furniture and the bunny on it.
/// </summary>
[Serializable]
public class FurnitureInteractNode
{
	public Transform interactNode;
	public FurnitureInteractNodeAnim[] anims = new FurnitureInteractNodeAnim[0];
	public bool requiredForInteract;
	public bool isActive;
	[NonSerialized]
	public FSMBunny currentInteractingBunny;
}
