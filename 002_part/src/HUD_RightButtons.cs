/// <summary>
/// The HUD's buttons on the right: food, decorate, dig and two more; each can be enabled or
/// disabled. The food button (action Food) opens the seed bar on the food the player has.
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
		if (inAction == "Food")
			((Popup_ModeBar_Inventory)HUDManager.instance.GetPopupPrefabWithName("ModeBar_Seed")).ShowOption("Plant");
		else
			base.ButtonRelease(inAction);
	}
}
