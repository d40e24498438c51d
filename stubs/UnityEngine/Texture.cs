// Stand-in of the Unity engine (no Unity on this machine): Texture.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}
}
