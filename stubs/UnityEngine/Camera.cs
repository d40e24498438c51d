// Stand-in of the Unity engine (no Unity on this machine): Camera (orthographic, unrotated, looking down +z from its position).
namespace UnityEngine
{
	/// <summary>
	/// Maps points orthographically from size and screen aspect alone, even when orthographic is
	/// false, unlike Unity, which also applies perspective, rotation and viewport.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; } = true;
		public int cullingMask { get; set; } = -1;
		public float depth { get; set; }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			return new Vector3(
				cam.x + (position.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
				cam.y + (position.y / Screen.height * 2f - 1f) * orthographicSize,
				cam.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			return new Vector3(
				((position.x - cam.x) / (orthographicSize * aspect) + 1f) * 0.5f * Screen.width,
				((position.y - cam.y) / orthographicSize + 1f) * 0.5f * Screen.height,
				position.z - cam.z);
		}
	}
}
