/*
 * Popup listing the bunnies using the selected furniture, along with its gem count and a collect
 * button. Show caches the furniture and its interacting count, builds the rows and registers
 * TTUpdate with IntervalControl; Hide removes it. On each call, TTUpdate rebuilds the rows when
 * the interacting count changes and otherwise only refreshes labels and buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Popup_Furniture_Interacting : Popup
{
	public TextMesh labelAmount;

	public Furniture selectedFurniture;

	public int interactingBunnyCount;

	public GameObject prefabBunnyUI;

	public Transform groupBunnyUIList;

	public Transform groupTitleLabel;

	public GameObject groupGemEarning;

	public Button buttonCollect;

	public float bunnyUIHeight = 135f;

	public float bottomUIHeight = 50f;

	public List<Button_BunnyInteractItem> bunnyUIList = new List<Button_BunnyInteractItem>();

	public override void ButtonRelease(string inAction)
	{
		if (inAction != null)
		{
			if (inAction == "ReturnToInventory")
			{
				Zone.instance.selectedFurniture.GetComponent<Furniture>().ReturnToInventory(false);
			}
			else if (inAction == "Collect")
			{
				// Only whole gems are collected and the fraction stays on the furniture: 12.7 gems
				// pays 12 and leaves 0.7.
				int gems = (int)this.selectedFurniture.currentGems;
				PlayerData.instance.AddGems(gems, true, 0f);
				// While the gem collect tutorial is unfinished, collecting also completes the
				// quest with id "246".
				if (!MonoSingleton<TutorialManager>.instance.IsGemCollectTutorialComplete())
				{
					MonoSingleton<QuestData>.instance.GetQuestDefWithDefID("246").CompleteQuest();
				}
				this.selectedFurniture.currentGems -= gems;
				this.UpdateUI();
				// The collect button's position goes to screen space through the HUD camera and
				// back to world space through the underground camera, at a depth of minus that
				// camera's z, so the coin effect appears over the button in the underground view.
				Vector2 screenPoint = MonoSingletonNoCreate<HUDCamera>.instance.camera.WorldToScreenPoint(this.buttonCollect.transform.position);
				Vector3 position = MonoSingletonNoCreate<Camera_Underground>.instance.cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, -MonoSingletonNoCreate<Camera_Underground>.instance.cam.transform.position.z));
				MonoSingleton<FXManager>.instance.CreateDroppedEffect("Coin_Explode", 0f, 0f, 3f, position, Quaternion.identity);
				LoggingControl.logCurrencyAction(LogCurrencyType.Gems, gems, PlayerData.instance.gems, LogCurrencySourceType.GemLode, LogCurrencySourceId.None, this.selectedFurniture.itemDef.defID);
			}
		}
		base.ButtonRelease(inAction);
	}

	public override void Start()
	{
	}

	public void RearrangePopup()
	{
		// Furniture that gains energy hides the gem group, which also drops bottomUIHeight from
		// the bubble height below.
		bool gainsEnergy = this.selectedFurniture.itemDef.furnitureEnergyGainedPerMinute > 0f;
		if (gainsEnergy)
		{
			this.groupGemEarning.SetActive(false);
		}
		else
		{
			this.groupGemEarning.SetActive(true);
		}
		// Rows are rebuilt from scratch: old row objects are destroyed, and one row is made per
		// used interact node that has a bunny, stacked downward by bunnyUIHeight.
		foreach (Button_BunnyInteractItem button_BunnyInteractItem in this.bunnyUIList)
		{
			UnityEngine.Object.Destroy(button_BunnyInteractItem.gameObject);
		}
		this.bunnyUIList.Clear();
		int rowIndex = 0;
		for (int i = 0; i < this.selectedFurniture.interactNodesBeingUsed.Length; i++)
		{
			if (this.selectedFurniture.interactNodesBeingUsed[i])
			{
				FSMBunny bunny = this.selectedFurniture.interactNodes[i].currentInteractingBunny;
				if (bunny != null)
				{
					GameObject rowObject = UnityEngine.Object.Instantiate(this.prefabBunnyUI) as GameObject;
					rowObject.SetActive(true);
					rowObject.transform.parent = this.groupBunnyUIList;
					Button_BunnyInteractItem row = rowObject.GetComponent<Button_BunnyInteractItem>();
					row.parentPopup = this;
					row.bunnyInteractNodeID = i;
					row.bunnyFSM = bunny;
					row.UpdateUI();
					this.bunnyUIList.Add(row);
					rowObject.transform.localPosition = new Vector3(0f, -rowIndex * this.bunnyUIHeight, -1f);
					rowIndex++;
				}
			}
		}
		float oldHeight = this.spriteBubble.height;
		// Height counts interactingBunnyCount rows plus one for the title, plus the bottom strip
		// when gems show, then doubles: two bunnies with 135 and 50 give (3 × 135 + 50) × 2 = 910.
		this.spriteBubble.height = (this.interactingBunnyCount + 1f) * this.bunnyUIHeight + ((!gainsEnergy) ? this.bottomUIHeight : 0f);
		this.spriteBubble.height *= 2f;
		// The bubble moves up by a quarter of the height change, and the title sits a quarter of
		// the height above its centre less 30; the row list starts at the title's height.
		this.spriteBubble.transform.position = new Vector3(this.spriteBubble.transform.position.x, this.spriteBubble.transform.position.y + (this.spriteBubble.height - oldHeight) / 2f / 2f, this.spriteBubble.transform.position.z);
		this.groupTitleLabel.transform.position = new Vector3(this.spriteBubble.transform.position.x, this.spriteBubble.transform.position.y + this.spriteBubble.height / 2f / 2f - 30f, this.titleLabel.transform.position.z);
		this.groupBunnyUIList.position = new Vector3(this.groupBunnyUIList.position.x, this.groupTitleLabel.transform.position.y, this.groupBunnyUIList.position.z);
	}

	public override void UpdateUI()
	{
		if (Zone.instance.selectedFurniture == null)
		{
			return;
		}
		this.labelAmount.text = string.Concat(new object[]
		{
			(int)this.selectedFurniture.currentGems,
			"/",
			this.selectedFurniture.itemDef.furnitureGemsMax
		});
		foreach (Button_BunnyInteractItem button_BunnyInteractItem in this.bunnyUIList)
		{
			button_BunnyInteractItem.UpdateUI();
		}
		// Collect is enabled from one gem up, matching the whole-gem payout.
		if (this.selectedFurniture.currentGems >= 1.0)
		{
			this.buttonCollect.Enable(false);
		}
		else
		{
			this.buttonCollect.Disable(false);
		}
	}

	private void TTUpdate(float deltaTime)
	{
		if (this.selectedFurniture == null)
		{
			return;
		}
		if (this.selectedFurniture.InteractCount() != this.interactingBunnyCount)
		{
			this.interactingBunnyCount = this.selectedFurniture.InteractCount();
			this.RearrangePopup();
		}
		else
		{
			this.UpdateUI();
		}
	}

	public override void Show()
	{
		if (Zone.instance.selectedFurniture == null)
		{
			return;
		}
		base.Show();
		this.selectedFurniture = Zone.instance.selectedFurniture.GetComponent<Furniture>();
		this.interactingBunnyCount = this.selectedFurniture.InteractCount();
		this.RearrangePopup();
		this.UpdateUI();
		IntervalControl.registerFrameCallBack(new Action<float>(this.TTUpdate), 10, true);
	}

	public override void Hide()
	{
		IntervalControl.removeFrameCallBack(new Action<float>(this.TTUpdate));
		base.Hide();
	}
}
