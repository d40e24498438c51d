// Stand-in of the Unity engine (no Unity on this machine): WheelCollider (never grounded: no physics here).
namespace UnityEngine
{
	public class WheelCollider : Collider
	{
		public bool isGrounded { get { return false; } }
		public float motorTorque { get; set; }
	}
}
