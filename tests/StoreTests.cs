/*
 * Drives store, sell, upsell and paint rows through the running game. Each test boots to the main
 * menu, waits for the main scene, then builds a row under the HUD and shows it. It taps the row
 * and checks what it displays, which popup it opens and how the player's gems, stars and inventory
 * change. AddRow builds an inactive list holding a row, the builders wire the row's parts, and
 * Show only then activates the list and runs a frame, so the row starts with every field already
 * set. Shown reads the visible parts back as one string, and every test ends by asserting the host
 * recorded no exceptions.
 */
using System;
using System.Collections.Generic;
using BVModels;
using UnityEngine;
using Xunit;

public class StoreTests
{
	/// <summary>
	/// Records each release action instead of acting on it, so a test can see exactly which actions
	/// a row sent.
	/// </summary>
	private class RecordingResponder : ButtonResponder
	{
		public List<string> actions = new List<string>();

		public override void ButtonRelease(string inAction)
		{
			actions.Add(inAction);
		}
	}

	/// <summary>
	/// xUnit makes a new instance per test, so every test starts from a restarted game that has
	/// booted, tapped Play and finished initialising the main scene within 30 seconds; either
	/// assert fails the test early if booting stalls.
	/// </summary>
	public StoreTests()
	{
		GameStart.Restart();
		Assert.True(GameStart.BootToMainMenu());
		GameStart.Tap(GameObject.Find("MainMenu/MainMenuButtons/Play").transform);
		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.Main), 30f));
	}

	/// <summary>
	/// Returns the item data's definition for the ID; a null result is treated as an unknown ID by
	/// the tutorial test.
	/// </summary>
	private static InventoryItemDef Def(string defID)
	{
		return MonoSingleton<ItemData>.instance.GetItemDefWithDefID(defID);
	}

	/// <summary>
	/// A row of a list under the HUD that answers its own release action; built inactive, as a prefab
	/// before it is shown.
	/// </summary>
	private static T AddRow<T>() where T : Button_RubberBandBase
	{
		// The list stays inactive until Show, so neither the scroller nor the row starts before
		// the caller has assigned the row's fields.
		var list = new GameObject("List");
		list.SetActive(false);
		list.transform.parent = HUDManager.instance.transform;
		// These colliders are the touch areas: a 300 by 80 list window and, below, a 64 square
		// row.
		list.AddComponent<BoxCollider>().size = new Vector3(300f, 80f, 1f);
		var scroller = list.AddComponent<Rubberband_Scroller>();
		scroller.buttonsGroup = GameScenes.Add<Transform>(scroller, "Rows");
		T row = GameScenes.Add<T>(scroller.buttonsGroup, "Row");
		row.gameObject.AddComponent<BoxCollider>().size = new Vector3(64f, 64f, 1f);
		// The row targets itself, so its "Buy" release runs the row's own handler rather than a
		// separate responder.
		row.targetResponder = row;
		row.pressAction = string.Empty;
		row.releaseAction = "Buy";
		return row;
	}

	private static T Show<T>(T row) where T : Component
	{
		// Activates the list two levels up (row, then Rows, then List) and runs one frame so the
		// row's start-up code lays out its parts; the row is returned so calls can chain.
		row.transform.parent.parent.gameObject.SetActive(true);
		Host.RunFrame();
		return row;
	}

	private static GameObject Part(Component parent, string name)
	{
		// A part is a GameObject carrying a sprite; its name is what Shown reports when it holds
		// no label.
		return GameScenes.Add<exSprite>(parent, name).gameObject;
	}

	private static TextMesh Label(Component parent, string name)
	{
		TextMesh label = GameScenes.Add<TextMesh>(parent, name);
		label.gameObject.AddComponent<MeshRenderer>();
		return label;
	}

	private static Button_Store StoreRow(InventoryItemDef itemDef, InventoryItem sellItem = null)
	{
		// Passing a sellItem switches the row to sell mode; every display field the row uses is
		// assigned here so that showing it throws nothing.
		Button_Store row = AddRow<Button_Store>();
		row.itemDef = itemDef;
		row.sellItem = sellItem;
		row.sellMode = sellItem != null;
		row.iconQuad = GameScenes.Add<MeshRenderer>(row, "Icon").gameObject;
		row.iconHabitatLoader = GameScenes.Add<TextureLoader>(row, "Habitat");
		row.labelName = Label(row, "Name");
		row.iconGem = Part(row, "Gem");
		row.iconStar = Part(row, "Star");
		row.iconCash = Part(row, "Cash");
		row.labelPrice = Label(row, "Price");
		row.groupLevelLock = Part(row, "LevelLock");
		row.labelLevelLock = Label(row.groupLevelLock.transform, "Level");
		// The level-lock icon is the sprite on the lock group itself, so hiding the group hides
		// the icon with it.
		row.iconLevelLock = row.groupLevelLock.GetComponent<exSprite>();
		row.iconSale = Part(row, "Sale");
		row.iconNew = Part(row, "New");
		row.iconClearance = Part(row, "Clearance");
		row.iconBonus = Part(row, "Bonus");
		row.bonusAmountName = Label(row.iconBonus.transform, "Amount");
		row.bonusAmountType = Label(row.iconBonus.transform, "Type");
		row.iconInteractMoney = GameScenes.Add<exSprite>(row, "Money");
		row.iconInteractEnergy = GameScenes.Add<exSprite>(row, "EnergyIcon");
		row.groupOwnedNumber = Part(row, "Owned");
		row.labelOwnedNumber = Label(row.groupOwnedNumber.transform, "Number");
		row.groupEnergy = Part(row, "Energy");
		row.labelEnergy = Label(row.groupEnergy.transform, "Amount");
		row.bonusAmountIcon = row.gameObject.AddComponent<Bonus_Amount_Icon>();
		// The bonus icon gets a back reference to the row it belongs to.
		row.bonusAmountIcon.buttonStore = row;
		return row;
	}

	/// <summary>
	/// The parts shown, each by its labels' text, or by its name when it has none.
	/// </summary>
	private static string Shown(params GameObject[] parts)
	{
		var shown = new List<string>();
		// Only parts active in themselves are listed, in argument order; each contributes its
		// labels' text in hierarchy order, or its name if it has no labels. For example an active
		// Star part, a price label reading 8 and an active Sale part give "Star 8 Sale".
		foreach (GameObject part in Array.FindAll(parts, part => part.activeSelf))
		{
			TextMesh[] labels = part.GetComponentsInChildren<TextMesh>();
			shown.Add(labels.Length == 0 ? part.name : string.Join(" ", Array.ConvertAll(labels, label => label.text)));
		}
		return string.Join(" ", shown);
	}

	private static string Shown(Button_Store row)
	{
		// The fixed order (currency icon, price, level lock, then tags) is the order the expected
		// strings are written in, such as "Gem 150 New".
		return Shown(row.iconGem, row.iconStar, row.iconCash, row.labelPrice.gameObject, row.groupLevelLock, row.iconSale, row.iconNew, row.iconClearance, row.iconBonus);
	}

	/// <summary>
	/// At experience 0, item 1001 shows only its level lock, "Level 1", with no currency or price.
	/// The packs 960 and 965 show a cash price followed by the bonus label's amount and type.
	/// </summary>
	[Theory]
	[InlineData("2001", 900, "furniture_chair", "Gem 50")]
	[InlineData("4001", 900, "icn_clear", "Gem FREE")]
	[InlineData("1003", 900, "icn_bunny_rex_01", "Star 8 Sale")]
	[InlineData("1002", 900, "icn_bunny_lop_02", "Gem 150 New")]
	[InlineData("2003", 900, "furniture_bed_big", "Gem 120 Clearance")]
	[InlineData("1001", 0, "icn_bunny_lop_sil", "Level 1")]
	[InlineData("960", 0, "icn_shop_item_stars", "Cash 4.99 +20% Stars")]
	[InlineData("965", 0, "icn_shop_item_gems", "Cash 1.99 +20% Gems")]
	public void StoreRowShowsTheItemsIconPriceOrLevelLockAndTags(string defID, int experience, string icon, string shown)
	{
		PlayerData.instance.experience = experience;

		Button_Store row = Show(StoreRow(Def(defID)));

		// The icon is checked by the name of the main texture on the icon quad's shared material.
		Assert.Equal(icon, row.iconQuad.GetComponent<Renderer>().sharedMaterial.GetTexture("_MainTex").name);
		Assert.Equal(shown, Shown(row));
		Assert.Empty(Host.exceptions);
	}

	[Theory]
	[InlineData("2001", 0, "Gem 20")]
	[InlineData("1001", 250, "Gem 80")]
	public void SellRowShowsTheSellValueEvenBelowTheLevelAndABunnysByItsLevel(string defID, int bunnyExperience, string shown)
	{
		// The sold item is built from its saved form: the def ID plus the bunny's own experience,
		// which decides a bunny's sell value.
		var sold = new InventoryItem(new InventoryItemObj { defID = defID, bunnyExperience = bunnyExperience });

		Button_Store row = Show(StoreRow(Def(defID), sold));

		Assert.Equal(shown, Shown(row));
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// Item 1001 never opens the popup; during the "HowToShop" lesson only 5218 opens it unless the
	/// tutorial is marked completed.
	/// </summary>
	[Theory]
	[InlineData("2001", "", false, true)]
	[InlineData("1001", "", false, false)]
	[InlineData("1002", "", false, true)]
	[InlineData("2001", "HowToShop", false, false)]
	[InlineData("5218", "HowToShop", false, true)]
	[InlineData("2001", "HowToShop", true, true)]
	public void PressedStoreRowOpensTheBuyPopupButNotForALockedBunnyNorDuringTheShopLessonSaveItsItem(string defID, string lesson, bool tutorialCompleted, bool opens)
	{
		// If the ID is not in the item data, a decoration definition with that ID is built here
		// instead.
		InventoryItemDef itemDef = Def(defID) ?? new InventoryItemDef { defID = defID, itemType = InventoryType.Decoration, iconName = "icn_shop" };
		MonoSingleton<TutorialManager>.instance.currentLesson = lesson;
		MonoSingleton<TutorialManager>.instance.tutorialCompleted = tutorialCompleted;
		Button_Store row = Show(StoreRow(itemDef));

		GameStart.Tap(row);

		// The popup is fetched from the HUD by name; its shown flag and itemDef tell whether the
		// tap opened it and for which item, itemDef staying null when it did not.
		var popup = (Popup_Store_Buy_Item)HUDManager.instance.GetPopupPrefabWithName("Store_Buy_Item");
		Assert.Equal(opens, popup.shown);
		Assert.Equal(opens ? itemDef : null, popup.itemDef);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void BuyPopupBuysAnItemAndInSellModeSellsOneForItsSellValue()
	{
		// 500 gems and experience 100 are enough to buy item 2001 twice at 50 gems each.
		PlayerData.instance.gems = 500;
		PlayerData.instance.experience = 100;
		var popup = (Popup_Store_Buy_Item)HUDManager.instance.GetPopupPrefabWithName("Store_Buy_Item");
		// Each call builds a new list under the HUD, so the row's list is hidden again after the
		// tap to keep it from sitting under later taps.
		void TapRowThenBuy(Button_Store row)
		{
			GameStart.Tap(Show(row));
			row.transform.parent.parent.gameObject.SetActive(false);
			GameStart.Tap(popup.transform.Find("Buy"));
		}
		TapRowThenBuy(StoreRow(Def("2001")));
		TapRowThenBuy(StoreRow(Def("2001")));
		// Two buys at 50: 500 - 2 × 50 = 400 gems, and two owned.
		Assert.Equal(new[] { 400, 2 }, new[] { PlayerData.instance.gems, PlayerData.instance.GetInventoryItem("2001").ownedNumber });

		// Passing the owned item opens the popup in sell mode; selling one adds the 20-gem sell
		// value, 400 + 20 = 420, leaves one owned and closes the popup.
		TapRowThenBuy(StoreRow(Def("2001"), PlayerData.instance.GetInventoryItem("2001")));

		Assert.True(popup.sellMode);
		Assert.Equal(new[] { 420, 1 }, new[] { PlayerData.instance.gems, PlayerData.instance.GetInventoryItem("2001").ownedNumber });
		Assert.False(popup.shown);

		// On sale, the Rex costs the 8 stars its row shows, not its 10.
		PlayerData.instance.experience = 900;
		// Experience 900 clears the Rex's level lock; 9 stars cover the 8-star sale price and
		// leave 1.
		PlayerData.instance.stars = 9;
		TapRowThenBuy(StoreRow(Def("1003")));
		Assert.Equal(new[] { 1, 1 }, new[] { PlayerData.instance.stars, PlayerData.instance.GetInventoryItem("1003").ownedNumber });
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void StoreTakesThePackPricesFromTheLocalizedPricesOfItsProducts()
	{
		// The cost string holds only the number, while the currency code is kept separately,
		// leading space included.
		InventoryItemDef chest = Def("961");

		Assert.Equal(9.49f, chest.starRealMoneyCost);
		Assert.Equal("9.49", chest.starRealMoneyCurrencyCodePlusCost);
		Assert.Equal(" €", chest.starCurrencyCode);
		Assert.Equal("$", Def("960").starCurrencyCode);
	}

	[Theory]
	[InlineData("960", "stars_pack_500", 500, 0)]
	[InlineData("965", "gems_pack_100", 0, 100)]
	public void UpsellBuyAsksTheStoreAndCreditsThePackOnlyOncePaid(string defID, string productID, int stars, int gems)
	{
		// An upsell row needs only its name and price labels and an icon loader on top of the
		// common row.
		Button_Upsell row = AddRow<Button_Upsell>();
		row.itemDef = Def(defID);
		row.labelName = Label(row, "Name");
		row.labelPrice = Label(row, "Price");
		row.iconLoader = GameScenes.Add<TextureLoader>(row, "Icon");
		Show(row);
		int startStars = PlayerData.instance.stars;
		int startGems = PlayerData.instance.gems;
		var dialog = (Popup_Description)HUDManager.instance.GetPopupPrefabWithName("Generic_Dialog");

		// No completion is queued yet, so this purchase fails: the dialog reports it and both
		// balances stay unchanged.
		GameStart.Tap(row);
		Assert.True(dialog.shown);
		Assert.Equal("Purchase failed", dialog.titleLabel.text);
		Assert.Equal("The purchase was not completed by Google.", dialog.labelDialogText.text);
		Assert.Equal(new[] { startStars, startGems }, new[] { PlayerData.instance.stars, PlayerData.instance.gems });
		Unibill.UnibillHost.CompleteNextPurchase();
		GameStart.Tap(row);

		// Both taps asked the store for the same product, so a failed purchase is still requested.
		Assert.Equal(new[] { productID, productID }, Unibill.UnibillHost.purchasesAsked);
		Assert.Equal(new[] { startStars + stars, startGems + gems }, new[] { PlayerData.instance.stars, PlayerData.instance.gems });
		Assert.Equal("Purchase", dialog.titleLabel.text);
		Assert.Equal("Thank you! Your purchase is complete.", dialog.labelDialogText.text);

		// A product the store no longer lists is refused, and the completion let through goes with it.
		Unibill.PurchasableItem product = Unibill.UnibillHost.products.Find(p => p.Id == productID);
		// With the product removed, the queued completion is used up by the refused tap, and the
		// tap after it is re-added fails again, so the balances keep only their first credit.
		Unibill.UnibillHost.products.Remove(product);
		Unibill.UnibillHost.CompleteNextPurchase();
		GameStart.Tap(row);
		Unibill.UnibillHost.products.Add(product);
		GameStart.Tap(row);
		Assert.Equal(new[] { startStars + stars, startGems + gems }, new[] { PlayerData.instance.stars, PlayerData.instance.gems });
		Assert.Equal("Purchase failed", dialog.titleLabel.text);
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// At experience 0, item 4003 is below its level: its icon is drawn at alpha 0.3, only "Level
	/// 4" shows and the tap sends nothing. At 900 it is drawn opaque, shows price 20 and sends
	/// "Paint".
	/// </summary>
	[Theory]
	[InlineData(0, 0.3f, "Level 4", new string[0])]
	[InlineData(900, 1f, "20", new[] { "Paint" })]
	public void PaintRowBelowItsLevelIsGreyedWithItsLevelAndIgnoresTaps(int experience, float alpha, string shown, string[] actions)
	{
		PlayerData.instance.experience = experience;
		Button_PaintSelectItem row = AddRow<Button_PaintSelectItem>();
		row.itemDef = Def("4003");
		row.icon = GameScenes.Add<exSprite>(row, "Icon");
		row.groupPrice = Part(row, "Price");
		row.labelPrice = Label(row.groupPrice.transform, "Amount");
		row.groupLevel = Part(row, "Level");
		row.labelLevel = Label(row.groupLevel.transform, "Level");
		// A separate recording responder makes the row's release action visible instead of
		// handled.
		var responder = new GameObject("Responder").AddComponent<RecordingResponder>();
		row.targetResponder = responder;
		row.releaseAction = "Paint";
		Show(row);

		GameStart.Tap(row);

		Assert.Equal(alpha, row.icon.color.a);
		Assert.Equal(shown, Shown(row.groupPrice, row.groupLevel));
		Assert.Equal(actions, responder.actions);
		Assert.Empty(Host.exceptions);
	}
}
