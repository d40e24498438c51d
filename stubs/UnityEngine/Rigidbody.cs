// Stand-in of the Unity engine (no Unity on this machine): Rigidbody (values only; nothing moves it).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;

		public void AddForce(Vector3 force) { velocity += force / mass; }
	}
}
