using UnityEngine;

/// <summary>
/// Whether the game may talk to its server now. A failed request puts the game offline until the
/// connection is evaluated again.
/// </summary>
public static class InternetConnectionControl
{
	private static bool _offline;

	public static bool canAttemptServerCall()
	{
		return !_offline && Application.internetReachability != NetworkReachability.NotReachable;
	}

	public static bool canAttemptVolatileServerCall()
	{
		return canAttemptServerCall();
	}

	public static void forceOfflineMode()
	{
		_offline = true;
	}

	/// <summary>
	/// Online again when the device has a network; inCheckServer then pings the server, whose
	/// failure puts the game back offline.
	/// </summary>
	public static void reevaluateConnection(bool inCheckServer)
	{
		_offline = Application.internetReachability == NetworkReachability.NotReachable;

		if (!_offline && inCheckServer && MonoSingletonNoCreate<NetworkControl>.instance != null)
			MonoSingletonNoCreate<NetworkControl>.instance.anonymousPing();
	}
}
