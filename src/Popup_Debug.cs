/*
 * Debug panel whose buttons change game state directly through shared singletons. ButtonRelease
 * maps each action string to one change: the DayCycleManager time multiplier, tutorial skip,
 * player level and currency, a free-energy toggle, a month override kept in
 * MonthlyChartCycleModel, or HUDManager silhouette flags. Start and the silhouette actions write
 * On or Off labels from those flags. UpdateUI, run on Show, presses the toggle buttons that match
 * free energy and the current time multiplier.
 */
using System.Collections.Generic;
using UnityEngine;

public class Popup_Debug : Popup
{
	public static int questIdx = -1;

	public static int newName = 1;

	public Button buttonTime1X;

	public Button buttonTime15X;

	public Button buttonTime50X;

	public Button buttonTime5000X;

	public Button buttonFreeEnergy;

	public Button buttonCurrMonthPlus;

	public Button buttonCurrMonthMinus;

	public GameObject birthAnnoucementUI;

	public TextMesh newSaleSilText;

	public TextMesh allBreedingSilText;

	public TextMesh rareBreedingSilText;

	public TextMesh lastNormRareSilText;

	public TextMesh currDateLabel;

	private SponsorPaySDK ads;

	public static Dictionary<int, string> quests;

	public override void Start()
	{
		base.Start();
		// The ads component is picked up only when an object with this exact name exists in the
		// scene; otherwise ads stays null.
		GameObject fyberObject = GameObject.Find("FyberSDK");
		if (fyberObject != null)
		{
			this.ads = fyberObject.GetComponent<SponsorPaySDK>();
		}
		if (this.newSaleSilText != null)
		{
			// Each label mirrors its HUDManager flag; the last-normal-rare label starts as Off
			// because it has no flag of its own.
			this.newSaleSilText.text = ((!HUDManager.instance.showNewSaleSilhouette) ? "Off" : "On");
		}
		if (this.allBreedingSilText != null)
		{
			this.allBreedingSilText.text = ((!HUDManager.instance.showAllBreeingSilhouettes) ? "Off" : "On");
		}
		if (this.rareBreedingSilText != null)
		{
			this.rareBreedingSilText.text = ((!HUDManager.instance.showOnlyRareSilhouettes) ? "Off" : "On");
		}
		if (this.lastNormRareSilText != null)
		{
			this.lastNormRareSilText.text = "Off";
		}
		// The month labels start from the monthly version in use.
		this.UpdateMonthButtons(MonthlyChartCycleModel.GetMonthIndex(MonoSingletonNoCreate<ConfControl>.instance.GetMonthlyVersion()));
	}

	public override void Show()
	{
		base.Show();
		this.UpdateUI();
	}

	public override void ButtonRelease(string inAction)
	{
		switch (inAction)
		{
		case "Time:1X":
			MonoSingleton<DayCycleManager>.instance.timeMultiplier = 1f;
			break;
		case "Time:15X":
			MonoSingleton<DayCycleManager>.instance.timeMultiplier = 15f;
			break;
		case "Time:50X":
			MonoSingleton<DayCycleManager>.instance.timeMultiplier = 50f;
			break;
		case "Time:5000X":
			MonoSingleton<DayCycleManager>.instance.timeMultiplier = 5000f;
			break;
		case "Tutorial:Skip":
			MonoSingleton<TutorialManager>.instance.TutorialSkipped();
			break;
		case "Level:Plus":
			// Adds exactly the experience missing for the next level's threshold: at level 5 with
			// 1200 experience and a level 6 requirement of 1500 it adds 300. The button does
			// nothing at level 40 or above.
			if (PlayerData.instance.level < 40)
			{
				PlayerData.instance.AddExperience(PlayerData.instance.levelDefs[PlayerData.instance.level + 1].requiredExperience - PlayerData.instance.experience, false);
			}
			break;
		case "Level:Minus":
			if (PlayerData.instance.level > 0)
			{
				// Sets experience to the previous level's threshold, then adds zero so
				// AddExperience runs with the lowered total.
				PlayerData.instance.experience = PlayerData.instance.levelDefs[PlayerData.instance.level - 1].requiredExperience;
				PlayerData.instance.AddExperience(0, false);
			}
			break;
		case "Month:Plus":
		{
			int monthIndex = MonthlyChartCycleModel.GetMonthIndex(MonoSingletonNoCreate<ConfControl>.instance.GetMonthlyVersion());
			// The next index is taken from the configured monthly version each time and wraps from
			// 11 to 0; Month:Minus wraps from 0 to 11.
			int newMonthIndex = (monthIndex >= 11) ? 0 : (monthIndex + 1);
			this.UpdateMonthButtons(newMonthIndex);
			break;
		}
		case "Month:Minus":
		{
			int monthIndex = MonthlyChartCycleModel.GetMonthIndex(MonoSingletonNoCreate<ConfControl>.instance.GetMonthlyVersion());
			int newMonthIndex = (monthIndex <= 0) ? 11 : (monthIndex - 1);
			this.UpdateMonthButtons(newMonthIndex);
			break;
		}
		case "Debug:On":
			MonoSingletonNoCreate<DebugManager>.instance.enableDebugOptions(true);
			break;
		case "Debug:Off":
			MonoSingletonNoCreate<DebugManager>.instance.enableDebugOptions(false);
			break;
		case "Cheat:GetRichQuick":
			PlayerData.instance.AddGems(100000, true, 0f);
			PlayerData.instance.AddStars(10000, true, 0f);
			break;
		case "Give:Gems":
			PlayerData.instance.AddGems(1000, true, 0f);
			break;
		case "Give:Stars":
			PlayerData.instance.AddStars(100, true, 0f);
			break;
		case "Cheat:FreeEnergy":
			// Free energy is a toggle on DebugManager; UpdateUI shows it through buttonFreeEnergy.
			MonoSingletonNoCreate<DebugManager>.instance.freeEnergy = !MonoSingletonNoCreate<DebugManager>.instance.freeEnergy;
			break;
		case "Give:Inventory":
			PlayerData.instance.GiveAllInventory();
			break;
		case "Ads:RewardVideo":
			this.Hide();
			break;
		case "BirthAnnoucements":
			this.birthAnnoucementUI.SetActive(true);
			this.Hide();
			break;
		case "GamePause":
			break;
		case "NewSaleSil":
			// The three silhouette modes share two flags. AllBreeding toggles the all flag and
			// clears rare-only. OnlyRareBreeding forces all on and toggles rare-only.
			// LastNormRareBreeding clears both and shows only its own label as On, since no flag
			// records it.
			HUDManager.instance.showNewSaleSilhouette = !HUDManager.instance.showNewSaleSilhouette;
			this.newSaleSilText.text = ((!HUDManager.instance.showNewSaleSilhouette) ? "Off" : "On");
			break;
		case "AllBreeding":
			HUDManager.instance.showAllBreeingSilhouettes = !HUDManager.instance.showAllBreeingSilhouettes;
			HUDManager.instance.showOnlyRareSilhouettes = false;
			this.allBreedingSilText.text = ((!HUDManager.instance.showAllBreeingSilhouettes) ? "Off" : "On");
			this.rareBreedingSilText.text = ((!HUDManager.instance.showOnlyRareSilhouettes) ? "Off" : "On");
			this.lastNormRareSilText.text = "Off";
			break;
		case "OnlyRareBreeding":
			HUDManager.instance.showAllBreeingSilhouettes = true;
			HUDManager.instance.showOnlyRareSilhouettes = !HUDManager.instance.showOnlyRareSilhouettes;
			this.allBreedingSilText.text = ((!HUDManager.instance.showAllBreeingSilhouettes) ? "Off" : "On");
			this.rareBreedingSilText.text = ((!HUDManager.instance.showOnlyRareSilhouettes) ? "Off" : "On");
			this.lastNormRareSilText.text = "Off";
			break;
		case "LastNormRareBreeding":
			HUDManager.instance.showAllBreeingSilhouettes = false;
			HUDManager.instance.showOnlyRareSilhouettes = false;
			this.allBreedingSilText.text = ((!HUDManager.instance.showAllBreeingSilhouettes) ? "Off" : "On");
			this.rareBreedingSilText.text = ((!HUDManager.instance.showOnlyRareSilhouettes) ? "Off" : "On");
			this.lastNormRareSilText.text = "On";
			break;
		}
		// Every action, handled here or not, is passed on to the base popup afterwards.
		base.ButtonRelease(inAction);
	}

	public override void UpdateUI()
	{
		if (this.buttonFreeEnergy != null)
		{
			if (MonoSingletonNoCreate<DebugManager>.instance.freeEnergy)
			{
				this.buttonFreeEnergy.PressToggle();
			}
			else
			{
				this.buttonFreeEnergy.DepressToggle();
			}
		}
		if (this.buttonTime1X != null)
		{
			// The multiplier is truncated to int before matching, so only the four preset values
			// press a button; any other value presses none.
			switch ((int)MonoSingleton<DayCycleManager>.instance.timeMultiplier)
			{
			case 1:
				this.buttonTime1X.TouchPress();
				break;
			case 15:
				this.buttonTime15X.TouchPress();
				break;
			case 50:
				this.buttonTime50X.TouchPress();
				break;
			case 5000:
				this.buttonTime5000X.TouchPress();
				break;
			}
		}
	}

	/// <summary>
	/// Shows the chosen month and labels the plus and minus buttons with its neighbours, wrapping
	/// around the year: index 0 shows 1 and 11, and index 11 shows 0 and 10. An index outside 0 to
	/// 11 still updates the current label and DebugMonthIndex but leaves the button labels
	/// unchanged. The index is stored in MonthlyChartCycleModel.DebugMonthIndex.
	/// </summary>
	private void UpdateMonthButtons(int newMonthIndex)
	{
		this.currDateLabel.text = "Curr Month: " + MonthlyChartCycleModel.GetMonth(newMonthIndex);
		if (newMonthIndex > 0 && newMonthIndex < 11)
		{
			this.buttonCurrMonthPlus.GetComponentInChildren<TextMesh>().text = MonthlyChartCycleModel.GetMonth(newMonthIndex + 1);
			this.buttonCurrMonthMinus.GetComponentInChildren<TextMesh>().text = MonthlyChartCycleModel.GetMonth(newMonthIndex - 1);
		}
		else if (newMonthIndex == 0)
		{
			this.buttonCurrMonthPlus.GetComponentInChildren<TextMesh>().text = MonthlyChartCycleModel.GetMonth(1);
			this.buttonCurrMonthMinus.GetComponentInChildren<TextMesh>().text = MonthlyChartCycleModel.GetMonth(11);
		}
		else if (newMonthIndex == 11)
		{
			this.buttonCurrMonthPlus.GetComponentInChildren<TextMesh>().text = MonthlyChartCycleModel.GetMonth(0);
			this.buttonCurrMonthMinus.GetComponentInChildren<TextMesh>().text = MonthlyChartCycleModel.GetMonth(10);
		}
		MonthlyChartCycleModel.DebugMonthIndex = newMonthIndex;
	}
}
