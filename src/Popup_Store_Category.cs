using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One category of the store: a row for each of its items in the store, in the order of the items
/// chart, or in sell mode for each owned one; Buy and Sell switch between buying and selling, Back
/// goes back to the categories.
/// </summary>
public class Popup_Store_Category : Popup
{
	public Button buttonBack;
	public Button buttonClose;
	public Button buttonBuy;
	public Button buttonSell;
	public GameObject backgroundBuySell;
	public Rubberband_Scroller scroller;
	public Button_Store rowTemplate;
	public InventoryType itemType = InventoryType.Furniture;
	public bool sellMode;

	private List<Button_Store> _rows = new List<Button_Store>();

	public override void Show()
	{
		base.Show();
		RefreshRows();
	}

	public void RefreshRows()
	{
		List<InventoryItemDef> items = MonoSingleton<ItemData>.instance.itemDefs.FindAll(d => d.itemType == itemType && (sellMode ? PlayerData.instance.GetInventoryItem(d.defID) != null : d.storeInStore));
		RebuildRows(_rows, rowTemplate, scroller, items, (row, item) =>
		{
			row.itemDef = item;
			row.sellMode = sellMode;
			row.sellItem = sellMode ? PlayerData.instance.GetInventoryItem(item.defID) : null;
		});
	}

	public override void ButtonRelease(string inAction)
	{
		if (inAction == "Back")
			HUDManager.instance.ShowPopup("Shop");
		else if (inAction == "BuyMode" || inAction == "SellMode")
		{
			sellMode = inAction == "SellMode";
			RefreshRows();
		}
		base.ButtonRelease(inAction);
	}
}
