using UnityEngine;

/// <summary>
/// List of the active bunnies. A touch released on the list acts on the row under it.
/// </summary>
public class Popup_ActiveBunnies : Popup
{
	public void CheckCollision(Vector2 inPos)
	{
		foreach (Button button in GetComponentsInChildren<Button>())
		{
			Collider rowCollider = button.GetComponent<Collider>();
			if (rowCollider == null)
				continue;

			Bounds bounds = rowCollider.bounds;
			if (bounds.Contains(new Vector3(inPos.x, inPos.y, bounds.center.z)))
			{
				button.ReleaseAction();
				return;
			}
		}
	}
}
