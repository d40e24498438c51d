// Stand-in of the Unity engine (no Unity on this machine): Collision (settable, so a test can hand one to a script).
namespace UnityEngine
{
	public class Collision
	{
		public Transform transform { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
		public Vector3 relativeVelocity { get; set; }
	}
}
