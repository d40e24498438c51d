// Stand-in of the Unity engine (no Unity on this machine): AudioClip.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}
}
