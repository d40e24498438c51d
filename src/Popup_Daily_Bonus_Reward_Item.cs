/*
 * Holds one day's star and gem reward and its icon, and pays the reward into PlayerData. It also
 * switches the background and group objects of its Button_Daily_Bonus_Item row to match its state.
 * Without a row, SetState still records the state, and the drawing methods do nothing.
 */
using System;
using UnityEngine;

/// <summary>
/// One day of the daily bonus: its reward (stars or gems), and its row in the calendar, drawn for
/// its state.
/// </summary>
[Serializable]
public class Popup_Daily_Bonus_Reward_Item
{
	public int giveStars;
	public int giveGems;
	public string iconName;
	public Button_Daily_Bonus_Item template;
	public Popup_Daily_Bonus_Reward_Item_State state = Popup_Daily_Bonus_Reward_Item_State.NotToday;

	public void GiveReward()
	{
		// A day may give both stars and gems; a zero or negative amount is skipped.
		if (giveStars > 0)
			PlayerData.instance.AddStars(giveStars, true);
		if (giveGems > 0)
			PlayerData.instance.AddGems(giveGems, true);
	}

	public void SetState(Popup_Daily_Bonus_Reward_Item_State inState)
	{
		state = inState;
		if (template == null)
			return;

		template.bgToday.SetActive(state == Popup_Daily_Bonus_Reward_Item_State.Today);
		template.groupToday.SetActive(state == Popup_Daily_Bonus_Reward_Item_State.Today);
		template.groupTomorrow.SetActive(state == Popup_Daily_Bonus_Reward_Item_State.Tomorrow);
		template.bgComplete.SetActive(state == Popup_Daily_Bonus_Reward_Item_State.Complete);
		template.iconCheckbox.SetActive(state == Popup_Daily_Bonus_Reward_Item_State.Complete);
		// Tomorrow shows its own group together with the not-today background, while Today and
		// Complete each have their own background.
		template.bgNotToday.SetActive(state == Popup_Daily_Bonus_Reward_Item_State.NotToday || state == Popup_Daily_Bonus_Reward_Item_State.Tomorrow);
	}

	public void UpdateUI()
	{
		if (template == null)
			return;

		template.iconStars.SetActive(giveStars > 0);
		// The icon is chosen by stars alone, so a day with no stars shows the gem icon even when
		// giveGems is 0.
		template.iconGems.SetActive(giveStars <= 0);
		UpdateCountLabel(template.labelCount);
		UpdateTextureLoader(template.iconLoader);
	}

	public void UpdateTextureLoader(TextureLoader inLoader)
	{
		if (inLoader != null)
			inLoader.SetTextureAndReload(iconName, string.Empty);
	}

	public void UpdateCountLabel(TextMesh inLabel)
	{
		if (inLabel != null)
			inLabel.text = (giveStars > 0 ? giveStars : giveGems).ToString("N0");
	}
}
