/// <summary>
/// Kinds of queued popup; each one picks a HUD popup, and some pay a reward on closing.
/// </summary>
public enum SequentialPopupType
{
	TutorialDialog,
	TutorialDialogNoOk,
	Gift,
	NoMoney,
	YesNoDialog,
	StarGiftFromFriend,
	StarGiftToShare,
	SplashSingleButton,
	SplashAlertNoCloseButton,
	DailyBonus,
	StarRewardFromFacebookLike
}
