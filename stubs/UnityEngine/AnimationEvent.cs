// Stand-in of the Unity engine (no Unity on this machine): AnimationEvent.
namespace UnityEngine
{
	public class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
	}
}
