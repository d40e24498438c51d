using UnityEngine;

/// <summary>
/// Whether the game may talk to its server now.
/// </summary>
public static class InternetConnectionControl
{
	public static bool canAttemptVolatileServerCall()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
