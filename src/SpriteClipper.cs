using UnityEngine;

/// <summary>
/// Hides the renderers under it that lie outside its collider.
/// </summary>
public class SpriteClipper : MonoBehaviour
{
	/// <summary>
	/// Clips the renderers of a row that has just come under this clipper.
	/// </summary>
	public void SetClipRecursively(Transform inRow)
	{
		UpdateClipping(true);
	}

	public void UpdateClipping(bool inIncludeChildren)
	{
		Collider clip = GetComponent<Collider>();
		if (clip == null)
			return;

		Bounds area = clip.bounds;
		foreach (Renderer clipped in GetComponentsInChildren<Renderer>())
		{
			if (!inIncludeChildren && clipped.transform.parent != transform)
				continue;

			Bounds bounds = clipped.bounds;
			clipped.enabled = bounds.max.x >= area.min.x && bounds.min.x <= area.max.x && bounds.max.y >= area.min.y && bounds.min.y <= area.max.y;
		}
	}
}
