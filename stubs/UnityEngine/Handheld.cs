// Stand-in of the Unity engine (no Unity on this machine): Handheld (the game calls ClearShaderCache; nothing to clear here).
namespace UnityEngine
{
	public static class Handheld
	{
		public static void ClearShaderCache()
		{
		}
	}
}
