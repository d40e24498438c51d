using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shown when the player cannot afford something: how many stars (or gems) are short, and a row for
/// each of the store's currency packs. Once a pack bought covers the cost, getMore is called back.
/// </summary>
public class Popup_Upsell : Popup
{
	public TextMesh labelDialogText;
	public Rubberband_Scroller scroller;
	public Button_Upsell rowTemplate;
	public int gemsNeeded;
	public int starsNeeded;
	public Action getMore;

	private List<Button_Upsell> _rows = new List<Button_Upsell>();

	public override void Show()
	{
		base.Show();
		int starsShort = starsNeeded - PlayerData.instance.stars;
		if (starsShort > 0)
			labelDialogText.text = LocalizationData.Format("4479", starsShort, LocalizationData.GetString("4238"));
		else
			labelDialogText.text = LocalizationData.Format("4479", gemsNeeded - PlayerData.instance.gems, LocalizationData.GetString("4180"));
		RebuildRows(_rows, rowTemplate, scroller, MonoSingleton<ItemData>.instance.starStoreDefs, (row, item) => row.itemDef = item);
	}

	/// <summary>
	/// A pack's purchase closes this popup as it starts; once no purchase is under way, getMore is
	/// called back if the player can now afford it.
	/// </summary>
	public override void Exit_Popup()
	{
		base.Exit_Popup();
		if (getMore != null)
			HUDManager.instance.StartCoroutine(CallBackOnceAfforded(getMore, gemsNeeded, starsNeeded));
		getMore = null;
	}

	private IEnumerator CallBackOnceAfforded(Action inGetMore, int inGems, int inStars)
	{
		do
			yield return null;
		while (UnibillControl.isAttemptingPurchase);
		if (PlayerData.instance.CanAfford(null, false, inGems, inStars, null))
			inGetMore();
	}
}
