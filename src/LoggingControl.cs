/*
 * Builds pipe-separated log lines for errors, currency changes, inventory actions and in-app
 * purchases, tagged ERR, CUR, INV or IAP. Every line goes to the Unity console and also, while
 * recordMetrics is true and a NetworkControl instance exists, to that instance's action log.
 */
using UnityEngine;

/// <summary>
/// Error and metric records, sent in the metrics batch while metrics are on.
/// </summary>
public static class LoggingControl
{
	/// <summary>
	/// Setting this to false keeps entries out of the action log only; they still reach the
	/// console.
	/// </summary>
	public static bool recordMetrics = true;

	public static void logErrorAction(ErrorType inType, object inSource, string inMessage, string inStackTrace)
	{
		Record("ERR|" + inType + "|" + (inSource != null ? inSource.GetType().Name : string.Empty) + "|" + inMessage);
	}

	public static void logCurrencyAction(LogCurrencyType inCurrency, int inAmount, int inBalance, LogCurrencySourceType inSourceType, LogCurrencySourceId inSourceId, string inDefID)
	{
		Record("CUR|" + inCurrency + "|" + inAmount + "|" + inBalance + "|" + inSourceType + "|" + inSourceId + "|" + inDefID);
	}

	public static void logInventoryAction(int inGuid, LogInvItemType inType, string inDefID, LogInvAction inAction, int inAmount = 1, int inValue = -1)
	{
		// Both defaults are always written, so a sale logs as INV|7|Furniture|<defID>|Sell|1|-1.
		Record("INV|" + inGuid + "|" + inType + "|" + inDefID + "|" + inAction + "|" + inAmount + "|" + inValue);
	}

	public static void logInAppPurchases(string inItemID, string inProductID)
	{
		Record("IAP|" + inItemID + "|" + inProductID);
	}

	private static void Record(string inEntry)
	{
		Debug.Log(inEntry);

		if (recordMetrics && MonoSingletonNoCreate<NetworkControl>.instance != null)
			MonoSingletonNoCreate<NetworkControl>.instance.addActionLog(inEntry);
	}
}
