/// <summary>
/// A popup about one of the player's social accounts; a subscriber hears when it closes.
/// </summary>
public class SocialPopup_Base : Popup
{
	public string socialAccountType;
	public string socialAccountId;

	private delegatePopupClose _closeCallBack;

	public void subscribeToPopupClose(FacebookControl inOwner, delegatePopupClose inCallBack)
	{
		_closeCallBack = inCallBack;
	}

	public string getFaceBookSocialId()
	{
		return MonoSingletonNoCreate<FacebookControl>.instance.socialId;
	}

	public string getGameCenterSocialId()
	{
		SocialProfile profile = MonoSingletonNoCreate<GameCenterControl>.instance.profile;
		return profile != null ? profile.socialId : string.Empty;
	}

	public override void Exit_Popup()
	{
		base.Exit_Popup();
		delegatePopupClose callBack = _closeCallBack;
		_closeCallBack = null;
		if (callBack != null)
			callBack();
	}
}
