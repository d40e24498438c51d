using System;

/// <summary>
/// What the social networks share: the loading and warning popups, account popups and the social
/// names shown.
/// </summary>
public static class SocialControl
{
	/// <summary>
	/// The alias cut to inMaxLength characters with "..." (no cut for a negative length).
	/// </summary>
	public static string GetAdjustedSocialAlias(string inAlias, int inMaxLength = -1)
	{
		if (inAlias == null)
			return string.Empty;
		if (inMaxLength < 0 || inAlias.Length <= inMaxLength)
			return inAlias;
		return inAlias.Substring(0, Math.Max(0, inMaxLength - 3)) + "...";
	}

	public static void ShowLoadingPopup()
	{
		HUDManager.instance.ShowPopup("Loading", false, true);
	}

	public static void HideLoadingPopup()
	{
		Popup popup = HUDManager.instance.GetPopupPrefabWithName("Loading");
		if (popup != null && popup.shown)
			popup.InstantHide();
	}

	public static void RefreshAccountSettingsPopupUI()
	{
		RefreshPopup("Account_Settings");
	}

	public static void RefreshBuddyListPopupUI()
	{
		RefreshPopup("Buddy_List");
	}

	private static void RefreshPopup(string inName)
	{
		Popup popup = HUDManager.instance.GetPopupPrefabWithName(inName);
		if (popup != null && popup.shown)
			popup.UpdateUI();
	}

	public static void ShowWarningPopup(string inText, Action inOkCallBack = null)
	{
		Popup_OK_Dialog popup = (Popup_OK_Dialog)HUDManager.instance.GetPopupPrefabWithName("Warning");
		if (popup == null)
			return;
		popup.dialogText = inText;
		popup.okReleasedCallBack = inOkCallBack;
		HUDManager.instance.ShowPopup("Warning", false, true);
	}

	/// <summary>
	/// Looks for the player's existing game on a social network ("fb" or "gc").
	/// </summary>
	public static void LoadAlreadyExisting(string inAccountType, object inCallBack, object inFailCallBack)
	{
		if (inAccountType == "fb")
			MonoSingletonNoCreate<FacebookControl>.instance.LoadAlreadyExisting();
		else if (inAccountType == "gc")
			MonoSingletonNoCreate<GameCenterControl>.instance.LoadAlreadyExisting();
		else
			ShowWarningPopup(LocalizationData.GetString("4447"));
	}
}
