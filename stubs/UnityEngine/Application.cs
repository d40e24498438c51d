// Stand-in of the Unity engine (no Unity on this machine): Application.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static SystemLanguage systemLanguage { get { return Host.systemLanguage; } }
		public static NetworkReachability internetReachability { get { return Host.internetReachability; } }

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(Host.persistentDataPath);
				return Host.persistentDataPath;
			}
		}

		public static void OpenURL(string url) { Host.openedUrls.Add(url); }
	}
}
