// Stand-in of the Unity engine (no Unity on this machine): Time (a fixed frame step set by the host).
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return Host.deltaTime * Host.timeScale; } }
		public static float time { get { return (float)Host.time; } }
		public static int frameCount { get { return Host.frameCount; } }
		public static float realtimeSinceStartup { get { return (float)Host.clock.Elapsed.TotalSeconds; } }

		public static float timeScale
		{
			get { return Host.timeScale; }
			set { Host.timeScale = value; }
		}
	}
}
