using UnityEngine;

/// <summary>
/// A patch of the garden where a seed grows into food.
/// </summary>
public class PlantPatch : Touchable
{
	public PlantPatchCurrentState state = PlantPatchCurrentState.Empty;
	public bool paused;
	public int growthTime;

	public void SetTouchable(bool inTouchable)
	{
	}
}
