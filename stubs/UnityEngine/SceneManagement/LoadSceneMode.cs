// Stand-in of the Unity engine (no Unity on this machine): SceneManagement.LoadSceneMode.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}
}
