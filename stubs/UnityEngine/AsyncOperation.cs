// Stand-in of the Unity engine (no Unity on this machine): AsyncOperation.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}
}
