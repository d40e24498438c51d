// Stand-in of the Unity engine (no Unity on this machine): YieldInstruction.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
