/*
 * Edit menu for the selected furniture, read from Zone.instance.selectedFurniture on each action.
 * Selling and dance-floor speed upgrades each go through a yes/no dialog queued on
 * SequentialPopupManager with this popup as responder, so the answer comes back into
 * ButtonRelease. UpdateUI disables returning to inventory while a dance floor holds an egg and
 * lights one fill per speed level.
 */
using System;
using UnityEngine;

public class Popup_Furniture_Edit : Popup
{
	public Slider_Rotation sliderRotation;

	public Button ReturnToInventoryButton;

	public GameObject[] upgradeSpeedFills;

	public Button upgradeSpeedButton;

	public override void ButtonRelease(string inAction)
	{
		switch (inAction)
		{
		case "ReturnToInventory":
		{
			Furniture furniture = Zone.instance.selectedFurniture.GetComponent<Furniture>();
			AnalyticsControl.trackEvent("/furniture#putAway/" + furniture.itemDef.description);
			Zone.instance.selectedFurniture.GetComponent<Furniture>().ReturnToInventory(false);
			break;
		}
		case "Sell":
		{
			Furniture furniture = Zone.instance.selectedFurniture.GetComponent<Furniture>();
			// The sell dialog's plain Yes and No answers are handled below; both pop the analytics
			// modal pushed here.
			SequentialPopupItem popupItem = new SequentialPopupItem
			{
				seqType = SequentialPopupType.YesNoDialog,
				dialogText = LocalizationData.Format("4476", new object[]
				{
					furniture.itemDef.storeSellValue.ToString("N0")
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
			Furniture furniture = Zone.instance.selectedFurniture.GetComponent<Furniture>();
			if (furniture != null)
			{
				furniture.Sell();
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
				DanceFloor danceFloor = Zone.instance.selectedFurniture.GetComponent<DanceFloor>();
				if (danceFloor != null)
				{
					// Speed upgrades stop at level 3; returning here also skips
					// base.ButtonRelease.
					if (danceFloor.upgradeSpeedLevel >= 3)
					{
						Debug.Log("*** NOT CHARGING FOR UPGRADE dancefloor speed because it's already at 3!");
						return;
					}
					// Cost is indexed by the current level: level 0 costs 1, level 1 costs 50 and
					// level 2 costs 1000. The same table is repeated in YesUpgradeSpeed and must
					// stay in step.
					int[] upgradeCosts = new int[]
					{
						1,
						50,
						1000
					};
					int cost = upgradeCosts[danceFloor.upgradeSpeedLevel];
					// A cost of 1 or less picks a different message string than larger costs. The
					// UpgradeSpeed option sets this dialog's answers apart from the sell dialog's
					// plain Yes and No.
					SequentialPopupItem popupItem = new SequentialPopupItem
					{
						seqType = SequentialPopupType.YesNoDialog,
						dialogText = LocalizationData.Format((cost <= 1) ? "4478" : "4477", new object[]
						{
							cost
						}),
						yesNoOption = "UpgradeSpeed",
						targetResponder = this
					};
					MonoSingleton<SequentialPopupManager>.instance.QueuePopupItem(popupItem, false);
				}
			}
			break;
		case "YesUpgradeSpeed":
			if (Zone.instance.selectedFurniture != null)
			{
				DanceFloor danceFloor = Zone.instance.selectedFurniture.GetComponent<DanceFloor>();
				if (danceFloor != null)
				{
					if (danceFloor.upgradeSpeedLevel >= 3)
					{
						Debug.Log("*** NOT CHARGING FOR UPGRADE dancefloor speed because it's already at 3!");
						return;
					}
					int[] upgradeCosts = new int[]
					{
						1,
						50,
						1000
					};
					int cost = upgradeCosts[danceFloor.upgradeSpeedLevel];
					// CanAfford receives ShowUpgradeSpeedConfirmation as its callback, which
					// reruns the confirmation case through ButtonRelease; the upgrade and refresh
					// happen only when it returns true.
					if (PlayerData.instance.CanAfford(null, true, 0, cost, new Action(this.ShowUpgradeSpeedConfirmation)))
					{
						AudioManager.PlaySound("Star Used");
						danceFloor.UpgradeSpeed(cost);
						this.UpdateUI();
					}
				}
			}
			break;
		case "NoUpgradeSpeed":
			if (Zone.instance.selectedFurniture != null)
			{
				DanceFloor danceFloor = Zone.instance.selectedFurniture.GetComponent<DanceFloor>();
				if (danceFloor != null)
				{
					// Declining reselects the dance floor in the zone.
					Zone.instance.SelectTouchable(danceFloor.gameObject.GetComponent<DanceFloor>());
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
		DanceFloor danceFloor = Zone.instance.selectedFurniture.GetComponent<Furniture>() as DanceFloor;
		if (danceFloor != null && danceFloor.hasEgg)
		{
			this.ReturnToInventoryButton.Disable(false);
		}
		else
		{
			this.ReturnToInventoryButton.Enable(false);
		}
		if (Zone.instance.selectedFurniture != null)
		{
			DanceFloor floor = Zone.instance.selectedFurniture.GetComponent<DanceFloor>();
			if (floor != null)
			{
				for (int i = 0; i < this.upgradeSpeedFills.Length; i++)
				{
					// Fill i shows when i + 1 is at most the level, so level 2 lights fills 0 and
					// 1.
					this.upgradeSpeedFills[i].SetActive(i + 1 <= floor.upgradeSpeedLevel);
				}
				if (floor.upgradeSpeedLevel >= 3)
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
		// The return button's state is set before base.Show, and the rotation slider is
		// initialised for the new selection.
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
