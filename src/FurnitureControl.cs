using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the den's pieces of furniture each frame: a piece starts interacting when its seats are
/// taken and ends when they are freed, mines dig gems, rotators spin, and a piece that has come to
/// rest at a new place claims the tiles under it.
/// </summary>
public class FurnitureControl : MonoSingletonNoCreate<FurnitureControl>
{
	public List<Furniture> furnitureObjs = new List<Furniture>();

	public void RegisterFurnitureObj(Furniture inFurniture)
	{
		if (!furnitureObjs.Contains(inFurniture))
			furnitureObjs.Add(inFurniture);
	}

	public void UnregisterFurnitureObj(Furniture inFurniture)
	{
		furnitureObjs.Remove(inFurniture);
	}

	private void Update()
	{
		foreach (Furniture furniture in furnitureObjs.ToArray())
		{
			furniture.isInteracting = furniture.IsInteracting();
			if (furniture.isInteracting && !furniture.lastWasInteracting)
				furniture.InteractStart();
			else if (!furniture.isInteracting && furniture.lastWasInteracting)
				furniture.InteractEnd();

			if (furniture.isAMine)
			{
				furniture.UpdateMineOnCamera();
				furniture.UpdateMineAlways();
			}
			furniture.UpdateRotator();

			Vector3 position = furniture.transform.position;
			if (position != furniture.lastPos)
			{
				// Moved: its tiles are claimed again once it rests, even where they were before.
				furniture.lastPos = position;
				furniture.lastPosOptimized = new Vector3(float.NaN, float.NaN, float.NaN);
			}
			else if (position != furniture.lastPosOptimized)
			{
				furniture.lastPosOptimized = position;
				furniture.colliderBounds = furniture.boxCollider.bounds;
				furniture.UpdateTiles();
			}
		}
	}
}
