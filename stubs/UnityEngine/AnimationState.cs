// Stand-in of the Unity engine (no Unity on this machine): AnimationState.
namespace UnityEngine
{
	public class AnimationState
	{
		internal bool playing;

		internal AnimationState(string name, AnimationClip clip)
		{
			this.name = name;
			this.clip = clip;
		}

		public string name { get; private set; }
		public AnimationClip clip { get; private set; }
		public float time { get; set; }
		public float length { get { return clip.length; } }
	}
}
