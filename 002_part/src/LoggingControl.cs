using UnityEngine;

/// <summary>
/// Error and metric records, sent in the metrics batch while metrics are on.
/// </summary>
public static class LoggingControl
{
	public static bool recordMetrics = true;

	public static void logErrorAction(ErrorType inType, object inSource, string inMessage, string inStackTrace)
	{
		string entry = "ERR|" + inType + "|" + (inSource != null ? inSource.GetType().Name : string.Empty) + "|" + inMessage;
		Debug.Log(entry);

		if (recordMetrics && MonoSingletonNoCreate<NetworkControl>.instance != null)
			MonoSingletonNoCreate<NetworkControl>.instance.addActionLog(entry);
	}
}
