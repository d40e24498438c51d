/// <summary>
/// Pages shown in the game's web view.
/// </summary>
public static class HTMLManager
{
	/// <summary>
	/// The newspaper changes every month; it opens once a month.
	/// </summary>
	public static void showNewspaperIfNew()
	{
		string month = MonthlyChartCycleModel.GetCurrMonth();
		if (PlayerData.instance.newsVersionSeen == month)
			return;

		PlayerData.instance.newsVersionSeen = month;
		Popup_HTML popup = (Popup_HTML)HUDManager.instance.GetPopupPrefabWithName("HTML");
		if (popup == null)
			return;
		popup.type = HTML_Popup_Type.Newspaper;
		HUDManager.instance.ShowPopup("HTML");
	}
}
