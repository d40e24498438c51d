// Stand-in of the Unity engine (no Unity on this machine): SceneManagement.SceneManager (scenes are host-registered builders, loaded at the end of the frame).
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode) { Host.QueueSceneLoad(sceneName, mode, false); }

		public static AsyncOperation LoadSceneAsync(string sceneName) { return Host.QueueSceneLoad(sceneName, LoadSceneMode.Single, true); }
	}
}
