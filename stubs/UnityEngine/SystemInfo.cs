// Stand-in of the Unity engine (no Unity on this machine): SystemInfo.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string operatingSystem { get { return Host.operatingSystem; } }
	}
}
