// Stand-in of the Unity engine (no Unity on this machine): ContactPoint.
namespace UnityEngine
{
	public struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
	}
}
