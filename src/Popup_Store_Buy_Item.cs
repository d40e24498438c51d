using UnityEngine;

/// <summary>
/// The page of one store item: its name and price; Buy buys it, or in sell mode sells one. The
/// first purchase completes its quest.
/// </summary>
public class Popup_Store_Buy_Item : Popup
{
	public const string FirstPurchaseQuestID = "252";

	public InventoryItemDef itemDef;
	public InventoryItem sellItem;
	public bool sellMode;
	public bool levelUpMode;
	public TextMesh labelName;
	public Button buttonBuy;
	public Button buttonClose;

	public bool isActive
	{
		get { return shown; }
	}

	public override void Show()
	{
		base.Show();
		UpdateUI();
	}

	public override void UpdateUI()
	{
		if (labelName != null && itemDef != null)
			labelName.text = itemDef.inGameName;
	}

	public override void ButtonRelease(string inAction)
	{
		if (inAction == "Buy" && sellMode)
		{
			PlayerData.instance.SellItem(itemDef);
			InstantHide();
		}
		else if (inAction == "Buy")
			PlayerData.instance.BuyItem(itemDef, bought =>
			{
				if (!bought)
					return;
				MonoSingleton<QuestData>.instance.IncrementQuestWithID(FirstPurchaseQuestID);
				InstantHide();
			});
		base.ButtonRelease(inAction);
	}
}
