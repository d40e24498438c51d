/// <summary>
/// Screens and events the player visits, recorded in the metrics batch while analytics are on.
/// </summary>
public static class AnalyticsControl
{
	public static bool recordAnalytics = true;

	public static void trackEvent(string inEvent)
	{
		if (!recordAnalytics || MonoSingletonNoCreate<NetworkControl>.instance == null)
			return;

		URIObj uri = new URIObj();
		uri.init(inEvent, 0);
		MonoSingletonNoCreate<NetworkControl>.instance.addActionLog(uri.getURIFormatted());
	}
}
