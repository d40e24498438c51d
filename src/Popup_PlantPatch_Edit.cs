using UnityEngine;

/// <summary>
/// Shown over the selected plant patch while its plant grows: the seconds left, and Finish Now,
/// which grows it at once for FinishNowStarCost stars once the player says yes.
/// </summary>
public class Popup_PlantPatch_Edit : Popup
{
	public const int FinishNowStarCost = 1;

	public Button buttonFinishNow;
	public TextMesh labelTimeLeft;

	private void Update()
	{
		PlantPatch patch = Zone.instance.selectedPlantPatch;
		if (patch == null || patch.state != PlantPatchCurrentState.GrowingPlant)
		{
			Hide();
			return;
		}
		labelTimeLeft.text = Mathf.CeilToInt(patch.timeLeft).ToString();
	}

	public override void ButtonRelease(string inAction)
	{
		switch (inAction)
		{
			case "FinishNow":
				Popup_YesNo_Dialog confirm = (Popup_YesNo_Dialog)HUDManager.instance.GetPopupPrefabWithName("YesNo_Dialog");
				confirm.dialogText = LocalizationData.GetString("4349");
				confirm.yesNoOption = inAction;
				confirm.yesNoResponder = this;
				HUDManager.instance.ShowPopup("YesNo_Dialog", false, true);
				break;
			case "YesFinishNow":
				if (Zone.instance.selectedPlantPatch != null && PlayerData.instance.CanAfford(null, true, 0, FinishNowStarCost, null))
				{
					PlayerData.instance.stars -= FinishNowStarCost;
					Zone.instance.selectedPlantPatch.FinishGrowing();
				}
				break;
		}
		base.ButtonRelease(inAction);
	}

	public override void Exit_Popup()
	{
		base.Exit_Popup();
		if (Zone.instance != null)
			Zone.instance.selectedPlantPatch = null;
	}
}
