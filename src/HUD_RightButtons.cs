/// <summary>
/// The HUD's buttons on the right: food, decorate, dig and two more; each can be enabled or
/// disabled. The food button (action Food) opens the seed bar on the food the player has. The
/// store model in the den opens the store through them too, while the tutorial allows it.
/// </summary>
public class HUD_RightButtons : HUD_ButtonGroup
{
	public Button foodBtn;
	public Button decorateBtn;
	public Button digBtn;

	public void SetEnable(bool inFood, bool inDecorate, bool inDig, bool inFourth, bool inFifth)
	{
		SetEnableAt(inFood, inDecorate, inDig, inFourth, inFifth);
	}

	public override void ButtonRelease(string inAction)
	{
		if (inAction == "Shop" && !MonoSingleton<TutorialManager>.instance.allowOpenStore)
			return;
		if (inAction == "Food")
			((Popup_ModeBar_Inventory)HUDManager.instance.GetPopupPrefabWithName("ModeBar_Seed")).ShowOption("Plant");
		else
			base.ButtonRelease(inAction);
	}
}
