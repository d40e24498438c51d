// Stand-in of the Unity engine (no Unity on this machine): Debug (writes to the console and raises Application.logMessageReceived).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write(Text(message), "", LogType.Log); }
		public static void LogWarning(object message) { Write(Text(message), "Warning: ", LogType.Warning); }
		public static void LogError(object message) { Write(Text(message), "Error: ", LogType.Error); }

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		static void Write(string text, string prefix, LogType type)
		{
			Console.WriteLine(prefix + text);
			Application.RaiseLog(text, type);
		}
	}
}
