/// <summary>
/// Shown over a dance floor while its bunnies breed: Finish Now asks to pay the stars that end the
/// breeding at once, when the player has them.
/// </summary>
public class Popup_Breeding : Popup
{
	public Button buttonFinishNow;
	public DanceFloor danceFloor;

	public override void ButtonRelease(string inAction)
	{
		if (inAction == "FinishNow" && PlayerData.instance.stars >= danceFloor.finishNowStarCost)
		{
			Popup_YesNo_Dialog confirm = (Popup_YesNo_Dialog)HUDManager.instance.GetPopupPrefabWithName("YesNo_Dialog");
			confirm.dialogText = "Finish the dance now for " + danceFloor.finishNowStarCost + " stars?";
			confirm.yesNoOption = "FinishNow";
			confirm.yesNoResponder = this;
			HUDManager.instance.ShowPopup("YesNo_Dialog", false, true);
		}
		else if (inAction == "YesFinishNow")
		{
			danceFloor.FinishNow();
			InstantHide();
		}
		base.ButtonRelease(inAction);
	}
}
