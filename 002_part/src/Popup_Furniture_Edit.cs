using System;
using UnityEngine;

/// <summary>
/// Furniture edit panel for put-away, selling with confirmation, and dance floor speed upgrades.
/// </summary>
public class Popup_Furniture_Edit : Popup
{
	public Slider_Rotation sliderRotation;

	public Button ReturnToInventoryButton;

	public GameObject[] upgradeSpeedFills;

	public Button upgradeSpeedButton;

	public override void ButtonRelease(string inAction)
	{
		string text = inAction;
		switch (text)
		{
		case "ReturnToInventory":
		{
			Furniture component = Zone.instance.selectedFurniture.GetComponent<Furniture>();
			AnalyticsControl.trackEvent("/furniture#putAway/" + component.itemDef.description);
			Zone.instance.selectedFurniture.GetComponent<Furniture>().ReturnToInventory(false);
			break;
		}
		case "Sell":
		{
			Furniture component2 = Zone.instance.selectedFurniture.GetComponent<Furniture>();
			// The confirmation comes back to this popup as "Yes" or "No", which close the modal
			// opened for analytics.
			SequentialPopupItem popupItem = new SequentialPopupItem
			{
				seqType = SequentialPopupType.YesNoDialog,
				dialogText = LocalizationData.Format("4476", new object[]
				{
					component2.itemDef.storeSellValue.ToString("N0")
				}),
				targetResponder = this
			};
			MonoSingleton<SequentialPopupManager>.instance.QueuePopupItem(popupItem, false);
			AnalyticsControl.pushModal();
			AnalyticsControl.trackModal("/furniture#sellYesNo", false);
			break;
		}
		case "Yes":
		{
			AudioManager.PlaySound("Buy");
			AnalyticsControl.trackEvent("/furniture#sellYes");
			AnalyticsControl.popModal();
			Furniture component3 = Zone.instance.selectedFurniture.GetComponent<Furniture>();
			if (component3 != null)
			{
				component3.Sell();
			}
			break;
		}
		case "No":
			AnalyticsControl.trackEvent("/furniture#sellNo");
			AnalyticsControl.popModal();
			break;
		case "UpgradeSpeedConfirmation":
			if (Zone.instance.selectedFurniture != null)
			{
				DanceFloor component4 = Zone.instance.selectedFurniture.GetComponent<DanceFloor>();
				if (component4 != null)
				{
					// Speed level 3 is the maximum, and the cost table only covers levels 0 to 2.
					if (component4.upgradeSpeedLevel >= 3)
					{
						Debug.Log("*** NOT CHARGING FOR UPGRADE dancefloor speed because it's already at 3!");
						return;
					}
					int[] array = new int[]
					{
						1,
						50,
						1000
					};
					// The cost comes from the current level: 1, 50, then 1000. A cost of 1 uses
					// the singular text.
					int num = array[component4.upgradeSpeedLevel];
					SequentialPopupItem popupItem2 = new SequentialPopupItem
					{
						seqType = SequentialPopupType.YesNoDialog,
						dialogText = LocalizationData.Format((num <= 1) ? "4478" : "4477", new object[]
						{
							num
						}),
						yesNoOption = "UpgradeSpeed",
						targetResponder = this
					};
					MonoSingleton<SequentialPopupManager>.instance.QueuePopupItem(popupItem2, false);
				}
			}
			break;
		case "YesUpgradeSpeed":
			if (Zone.instance.selectedFurniture != null)
			{
				DanceFloor component5 = Zone.instance.selectedFurniture.GetComponent<DanceFloor>();
				if (component5 != null)
				{
					if (component5.upgradeSpeedLevel >= 3)
					{
						Debug.Log("*** NOT CHARGING FOR UPGRADE dancefloor speed because it's already at 3!");
						return;
					}
					int[] array2 = new int[]
					{
						1,
						50,
						1000
					};
					int num2 = array2[component5.upgradeSpeedLevel];
					// If the player can't afford it, CanAfford may call back
					// ShowUpgradeSpeedConfirmation, which asks again.
					if (PlayerData.instance.CanAfford(null, true, 0, num2, new Action(this.ShowUpgradeSpeedConfirmation)))
					{
						AudioManager.PlaySound("Star Used");
						component5.UpgradeSpeed(num2);
						this.UpdateUI();
					}
				}
			}
			break;
		case "NoUpgradeSpeed":
			if (Zone.instance.selectedFurniture != null)
			{
				DanceFloor component6 = Zone.instance.selectedFurniture.GetComponent<DanceFloor>();
				if (component6 != null)
				{
					Zone.instance.SelectTouchable(component6.gameObject.GetComponent<DanceFloor>());
				}
			}
			break;
		case "Upgrade_Rarity":
			break;
		}
		base.ButtonRelease(inAction);
	}

	public override void UpdateUI()
	{
		// This reads selectedFurniture before the null check below, so a selected furniture is
		// required.
		DanceFloor danceFloor = Zone.instance.selectedFurniture.GetComponent<Furniture>() as DanceFloor;
		if (danceFloor != null && danceFloor.hasEgg)
		{
			// A dance floor holding an egg cannot be returned to inventory.
			this.ReturnToInventoryButton.Disable(false);
		}
		else
		{
			this.ReturnToInventoryButton.Enable(false);
		}
		if (Zone.instance.selectedFurniture != null)
		{
			DanceFloor component = Zone.instance.selectedFurniture.GetComponent<DanceFloor>();
			if (component != null)
			{
				for (int i = 0; i < this.upgradeSpeedFills.Length; i++)
				{
					// One fill is shown per level reached, e.g. level 2 lights fills 0 and 1.
					this.upgradeSpeedFills[i].SetActive(i + 1 <= component.upgradeSpeedLevel);
				}
				if (component.upgradeSpeedLevel >= 3)
				{
					this.upgradeSpeedButton.Disable(true);
				}
				else
				{
					this.upgradeSpeedButton.Enable(false);
				}
			}
		}
	}

	public void ShowUpgradeSpeedConfirmation()
	{
		this.ButtonRelease("UpgradeSpeedConfirmation");
	}

	public override void Show()
	{
		// The return button is set before base.Show so the popup never appears with a stale state.
		DanceFloor danceFloor = Zone.instance.selectedFurniture.GetComponent<Furniture>() as DanceFloor;
		if (danceFloor != null && danceFloor.hasEgg)
		{
			this.ReturnToInventoryButton.Disable(false);
		}
		else
		{
			this.ReturnToInventoryButton.Enable(false);
		}
		if (this.sliderRotation != null)
		{
			this.sliderRotation.InitSliderOnSelect();
		}
		base.Show();
		this.UpdateUI();
	}
}
