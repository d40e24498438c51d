// Stand-in of the Unity engine (no Unity on this machine): LogType, the kind of a log line.
namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}
}
