// Stand-in of the Unity engine (no Unity on this machine): Input (one touch / left mouse button, set by the host).
namespace UnityEngine
{
	public static class Input
	{
		public static int touchCount { get { return Host.mouseDown ? 1 : 0; } }
		public static Vector3 mousePosition { get { return Host.mousePosition; } }
		public static bool GetMouseButton(int button) { return button == 0 && Host.mouseDown; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Host.mouseDown && !Host.mouseWasDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !Host.mouseDown && Host.mouseWasDown; }
	}
}
