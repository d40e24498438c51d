// Stand-in of the Unity engine (no Unity on this machine): SystemInfo.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string operatingSystem { get { return Host.operatingSystem; } }
		public static string deviceModel { get { return Host.deviceModel; } }
		public static int systemMemorySize { get { return Host.systemMemorySize; } }
	}
}
