/*
 * Lays out one grid button per daily reward and marks each with a state relative to
 * currentDailyItem. Show creates any missing buttons from dailyBonusItemTemplate, repositions the
 * grid, then runs UpdateUI. UpdateUI also copies today's icon and count into the shared iconLoader
 * and labelCount. Closing the popup grants the reward at currentDailyItem.
 */
using System;
using System.Collections.Generic;

public class Popup_Daily_Bonus : Popup
{
	public int currentDailyItem;

	public List<Popup_Daily_Bonus_Reward_Item> bonusRewards = new List<Popup_Daily_Bonus_Reward_Item>();

	public UnityEngine.GameObject dailyBonusItemTemplate;

	public TextureLoader iconLoader;

	public UnityEngine.TextMesh labelCount;

	public UIGrid gridDailyBonusItems;

	public override void Start()
	{
		base.Start();
	}

	public override void Show()
	{
		base.Show();
		MonoSingletonNoCreate<AudioManager>.instance.SetMusicDuckTime(4.5f);
		for (int i = 0; i < this.bonusRewards.Count; i++)
		{
			Popup_Daily_Bonus_Reward_Item popup_Daily_Bonus_Reward_Item = this.bonusRewards[i];
			// Buttons are made once per reward and kept on the reward item, so showing the popup
			// again reuses them; each is named by its list index.
			if (popup_Daily_Bonus_Reward_Item.template == null)
			{
				UnityEngine.GameObject itemObject = UnityEngine.Object.Instantiate(this.dailyBonusItemTemplate) as UnityEngine.GameObject;
				itemObject.transform.parent = this.gridDailyBonusItems.transform;
				itemObject.transform.localPosition = UnityEngine.Vector3.zero;
				itemObject.SetActive(true);
				itemObject.name = i.ToString();
				popup_Daily_Bonus_Reward_Item.template = itemObject.GetComponent<Button_Daily_Bonus_Item>();
			}
		}
		this.gridDailyBonusItems.Reposition();
		this.UpdateUI();
	}

	public override void Exit_Popup()
	{
		// currentDailyItem must be a valid index into bonusRewards here.
		this.bonusRewards[this.currentDailyItem].GiveReward();
	}

	public override void UpdateUI()
	{
		for (int i = 0; i < this.bonusRewards.Count; i++)
		{
			Popup_Daily_Bonus_Reward_Item popup_Daily_Bonus_Reward_Item = this.bonusRewards[i];
			popup_Daily_Bonus_Reward_Item.UpdateUI();
			// When today is the last reward, the cycle wraps: index 0 is Tomorrow and the Complete
			// branch is skipped, so with seven rewards and current 6, items 1 to 5 show NotToday.
			// With current 2, items 0 and 1 are Complete, 3 is Tomorrow and 4 to 6 are NotToday.
			if (i == this.currentDailyItem)
			{
				popup_Daily_Bonus_Reward_Item.UpdateTextureLoader(this.iconLoader);
				popup_Daily_Bonus_Reward_Item.UpdateCountLabel(this.labelCount);
				popup_Daily_Bonus_Reward_Item.SetState(Popup_Daily_Bonus_Reward_Item_State.Today);
			}
			else if (i == 0 && this.currentDailyItem == this.bonusRewards.Count - 1)
			{
				popup_Daily_Bonus_Reward_Item.SetState(Popup_Daily_Bonus_Reward_Item_State.Tomorrow);
			}
			else if (i < this.currentDailyItem && this.currentDailyItem != this.bonusRewards.Count - 1)
			{
				popup_Daily_Bonus_Reward_Item.SetState(Popup_Daily_Bonus_Reward_Item_State.Complete);
			}
			else if (i == this.currentDailyItem + 1)
			{
				popup_Daily_Bonus_Reward_Item.SetState(Popup_Daily_Bonus_Reward_Item_State.Tomorrow);
			}
			else
			{
				popup_Daily_Bonus_Reward_Item.SetState(Popup_Daily_Bonus_Reward_Item_State.NotToday);
			}
		}
	}
}
