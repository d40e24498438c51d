// Stand-in of the Unity engine (no Unity on this machine): Screen.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return Host.screenWidth; } }
		public static int height { get { return Host.screenHeight; } }
	}
}
