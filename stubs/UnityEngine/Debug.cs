// Stand-in of the Unity engine (no Unity on this machine): Debug (writes to the console).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(Text(message)); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + Text(message)); }
		public static void LogError(object message) { Console.WriteLine("Error: " + Text(message)); }

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
