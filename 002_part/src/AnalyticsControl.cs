/// <summary>
/// Screens and events the player visits, recorded in the metrics batch while analytics are on.
/// </summary>
public static class AnalyticsControl
{
	public static bool recordAnalytics = true;
	// Off while the tutorial shows its own dialogs and cards.
	public static bool recordModalAndCardAnalytics = true;

	private static int _openModals;

	/// <summary>
	/// A modal dialog opened over the screen; trackModal records the page it shows.
	/// </summary>
	public static void pushModal()
	{
		_openModals++;
	}

	public static void popModal()
	{
		_openModals = System.Math.Max(0, _openModals - 1);
	}

	/// <summary>
	/// Forgets the modals counted while they were not recorded.
	/// </summary>
	public static void flushModal()
	{
		_openModals = 0;
	}

	public static void flushCard()
	{
	}

	public static void trackModal(string inPage, bool inIsScreen)
	{
		if (!recordModalAndCardAnalytics)
			return;
		trackEvent(inPage + "#modal" + _openModals);
	}

	public static void trackEvent(string inEvent)
	{
		if (!recordAnalytics || MonoSingletonNoCreate<NetworkControl>.instance == null)
			return;

		URIObj uri = new URIObj();
		uri.init(inEvent, 0);
		MonoSingletonNoCreate<NetworkControl>.instance.addActionLog(uri.getURIFormatted());
	}
}
