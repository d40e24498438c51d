// Stand-in of the Unity engine (no Unity on this machine): Resources (prefabs come from what the host registered).
namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Host.LoadPrefab(path); }
	}
}
