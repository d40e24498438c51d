using System.Collections.Generic;

/// <summary>
/// Screens and events the player visits, recorded in the metrics batch while analytics are on. A
/// screen (a modal, or a card) is recorded when it is left, with how long it was shown.
/// </summary>
public static class AnalyticsControl
{
	public static bool recordAnalytics = true;
	// Off while the tutorial shows its own dialogs and cards.
	public static bool recordModalAndCardAnalytics = true;

	private const byte TypeEvent = 0, TypeModal = 1, TypeCard = 2;

	private static URIObj _modal;
	private static URIObj _card;
	// The modals covered by the one shown now, the latest on top.
	private static Stack<URIObj> _coveredModals = new Stack<URIObj>();

	public static void trackEvent(string inEvent)
	{
		Record(Visit(inEvent, TypeEvent));
	}

	/// <summary>
	/// The screen shown now; the modal or card shown before it is left.
	/// </summary>
	public static void trackModal(string inURI, bool inIsCard)
	{
		if (inIsCard)
		{
			flushCard();
			_card = Visit(inURI, TypeCard);
		}
		else
		{
			flushModal();
			_modal = Visit(inURI, TypeModal);
		}
	}

	/// <summary>
	/// The modal shown now stays open under the next one.
	/// </summary>
	public static void pushModal()
	{
		if (_modal != null)
			_coveredModals.Push(_modal);
		_modal = null;
	}

	/// <summary>
	/// The modal shown now is left and the one it covered is shown again.
	/// </summary>
	public static void popModal()
	{
		flushModal();
		_modal = _coveredModals.Count > 0 ? _coveredModals.Pop() : null;
	}

	public static void flushModal()
	{
		Leave(_modal);
		_modal = null;
	}

	public static void flushCard()
	{
		Leave(_card);
		_card = null;
	}

	private static URIObj Visit(string inURI, byte inType)
	{
		URIObj uri = new URIObj();
		uri.init(inURI, inType, inType == TypeCard);
		return uri;
	}

	private static void Leave(URIObj inVisit)
	{
		if (inVisit == null || !recordModalAndCardAnalytics)
			return;
		inVisit.calculateDuration();
		Record(inVisit);
	}

	private static void Record(URIObj inVisit)
	{
		if (!recordAnalytics || MonoSingletonNoCreate<NetworkControl>.instance == null)
			return;

		MonoSingletonNoCreate<NetworkControl>.instance.addActionLog(inVisit.getURIFormatted());
	}
}
