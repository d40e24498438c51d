// Stand-in of the Unity engine (no Unity on this machine): Application, with the log callback Debug raises.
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

		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		/// <summary>
		/// This stub only records the address in Host.openedUrls, unlike Unity, which opens it in
		/// the platform's browser.
		/// </summary>
		public static void OpenURL(string url) { Host.openedUrls.Add(url); }

		internal static void RaiseLog(string condition, LogType type)
		{
			LogCallback handler = logMessageReceived;
			if (handler != null)
				handler(condition, new System.Diagnostics.StackTrace(2).ToString(), type);
		}

		internal static void ForgetLogCallbacks() { logMessageReceived = null; }
	}
}
