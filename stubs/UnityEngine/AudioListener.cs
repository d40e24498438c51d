// Stand-in of the Unity engine (no Unity on this machine): AudioListener.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
