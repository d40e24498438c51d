using System;
using System.Collections.Generic;
using BVModels;

/// <summary>
/// The player's progress and wallet: experience and level, stars, gems, star gifts to give, and the
/// inventory.
/// </summary>
public class PlayerData
{
	private static PlayerData _instance;

	public int experience;
	public int stars;
	public int gems;
	public int starGifts;
	public string newsVersionSeen;
	public List<LevelDef> levelDefs = new List<LevelDef>();
	public DigLayerDef[] digLayerDefs = new DigLayerDef[0];

	private List<int> _levelUpsToShow = new List<int>();
	private PlayerDataObj _data = new PlayerDataObj { inventory = new InventoryList(), bugCollectionList = new BugCollectionList() };

	public static PlayerData instance
	{
		get
		{
			if (_instance == null)
				_instance = new PlayerData();
			return _instance;
		}
	}

	/// <summary>
	/// The highest level whose required experience the player has.
	/// </summary>
	public int level
	{
		get
		{
			int reached = 0;
			foreach (LevelDef levelDef in levelDefs)
			{
				if (levelDef.requiredExperience <= experience && levelDef.level > reached)
					reached = levelDef.level;
			}
			return reached;
		}
	}

	public void LoadLevelCharts(string inLevelChartText, string inDigLayerChartText)
	{
		levelDefs = CSVReaderItemBase.ReadChart<LevelDef>(inLevelChartText);
		levelDefs.Sort((a, b) => a.level.CompareTo(b.level));
		List<DigLayerDef> digLayers = CSVReaderItemBase.ReadChart<DigLayerDef>(inDigLayerChartText);
		digLayers.Sort((a, b) => a.requiredLevel.CompareTo(b.requiredLevel));
		digLayerDefs = digLayers.ToArray();
	}

	public void setData(PlayerDataObj inData)
	{
		_data = inData ?? new PlayerDataObj();
		if (_data.inventory == null)
			_data.inventory = new InventoryList();
		experience = _data.experience;
		stars = _data.stars;
		gems = _data.gems;
		starGifts = _data.starGifts;
		newsVersionSeen = _data.newsVersionSeen;
		MonoSingleton<TutorialManager>.instance.tutorialCompleted = _data.tutorialCompleted;
		// The friend list kept from Facebook, for when it is not fetched again.
		if (MonoSingletonNoCreate<FacebookControl>.instance != null)
			MonoSingletonNoCreate<FacebookControl>.instance.cachedBuddyList = _data.cachedFacebookBuddyList;
	}

	public PlayerDataObj getData()
	{
		_data.experience = experience;
		_data.stars = stars;
		_data.gems = gems;
		_data.starGifts = starGifts;
		_data.newsVersionSeen = newsVersionSeen;
		_data.tutorialCompleted = MonoSingleton<TutorialManager>.instance.tutorialCompleted;
		if (MonoSingletonNoCreate<FacebookControl>.instance != null && MonoSingletonNoCreate<FacebookControl>.instance.cachedBuddyList != null)
			_data.cachedFacebookBuddyList = MonoSingletonNoCreate<FacebookControl>.instance.cachedBuddyList;
		return _data;
	}

	/// <summary>
	/// The experience still needed to reach inLevel.
	/// </summary>
	public int GetExperienceNeededForLevel(int inLevel)
	{
		LevelDef levelDef = levelDefs.Find(l => l.level == inLevel);
		return levelDef == null ? 0 : Math.Max(0, levelDef.requiredExperience - experience);
	}

	/// <summary>
	/// Each new level reached shows the level-up popup in turn when asked to.
	/// </summary>
	public void AddExperience(int inAmount, bool inShowLevelUp)
	{
		int oldLevel = level;
		experience += inAmount;
		if (!inShowLevelUp)
			return;
		for (int passed = oldLevel + 1; passed <= level; passed++)
			_levelUpsToShow.Add(passed);
		ShowNextLevelUp();
	}

	/// <summary>
	/// The next level passed gets its popup once no level-up popup is open.
	/// </summary>
	public void ShowNextLevelUp()
	{
		Popup_Level_Up popup = (Popup_Level_Up)HUDManager.instance.GetPopupPrefabWithName("Level_Up");
		if (popup == null || popup.shown || _levelUpsToShow.Count == 0)
			return;
		popup.levelNum = _levelUpsToShow[0];
		_levelUpsToShow.RemoveAt(0);
		HUDManager.instance.ShowPopup("Level_Up");
	}

	public void AddGems(int inAmount, bool inShowEffect = false, float inDelay = 0f)
	{
		gems += inAmount;
	}

	public void AddStars(int inAmount, bool inShowEffect = false, float inDelay = 0f)
	{
		stars += inAmount;
	}

	public InventoryItem GetInventoryItem(string inDefID)
	{
		InventoryItemObj owned = _data.inventory.serializableItems.Find(i => i.defID == inDefID);
		return owned != null ? new InventoryItem(owned) : null;
	}

	public int GetOwnedBugCount(int inPatternID)
	{
		if (_data.bugCollectionList == null)
			return 0;
		foreach (BugCollectableState bug in _data.bugCollectionList.serializableItems.Values)
		{
			if (bug.patternID == inPatternID)
				return bug.ownedNumber;
		}
		return 0;
	}

	/// <summary>
	/// Star store packs are bought with real money through the store; anything else with stars
	/// (when it has a star price) or gems, at its sale price while on sale (status 2), once the
	/// player's level allows it.
	/// </summary>
	public void BuyItem(InventoryItemDef inItemDef, Action<bool> inCallBack)
	{
		if (inItemDef.itemType == InventoryType.StarStore)
		{
			MonoSingleton<UnibillControl>.instance.PurchaseProduct(inItemDef.starAppleID, inCallBack);
			return;
		}

		bool withStars = inItemDef.storeStarCost > 0;
		int cost = inItemDef.saleStatus == 2 ? inItemDef.saleCost : withStars ? inItemDef.storeStarCost : inItemDef.storeCost;
		if (level < inItemDef.storeRequiredLevelToBuy || (withStars ? stars : gems) < cost)
		{
			inCallBack(false);
			return;
		}

		if (withStars)
			stars -= cost;
		else
			gems -= cost;
		AddToInventory(inItemDef.defID);
		inCallBack(true);
	}

	/// <summary>
	/// One owned item goes for its sell value; the last one leaves the inventory.
	/// </summary>
	public void SellItem(InventoryItemDef inItemDef)
	{
		InventoryItemObj owned = _data.inventory.serializableItems.Find(i => i.defID == inItemDef.defID);
		if (owned == null)
			return;
		if (--owned.ownedNumber == 0)
			_data.inventory.serializableItems.Remove(owned);
		AddGems(inItemDef.storeSellValue);
	}

	public void AddToInventory(string inDefID)
	{
		InventoryItemObj owned = _data.inventory.serializableItems.Find(i => i.defID == inDefID);
		if (owned == null)
		{
			owned = new InventoryItemObj { defID = inDefID };
			_data.inventory.serializableItems.Add(owned);
		}
		owned.ownedNumber++;
	}

	public void RemoveFromInventory(string inDefID)
	{
		InventoryItemObj owned = _data.inventory.serializableItems.Find(i => i.defID == inDefID);
		if (owned != null && --owned.ownedNumber == 0)
			_data.inventory.serializableItems.Remove(owned);
	}

	/// <summary>
	/// Whether the player has the gems and stars. If not, inShowPopup tells what is short and offers
	/// the currency packs; inGetMore is called back once a pack bought covers it.
	/// </summary>
	public bool CanAfford(object inItem, bool inShowPopup, int inGems, int inStars, Action inGetMore)
	{
		if (gems >= inGems && stars >= inStars)
			return true;
		if (inShowPopup)
		{
			Popup_Upsell popup = (Popup_Upsell)HUDManager.instance.GetPopupPrefabWithName("Upsell");
			popup.gemsNeeded = inGems;
			popup.starsNeeded = inStars;
			popup.getMore = inGetMore;
			HUDManager.instance.ShowPopup("Upsell", false, true);
		}
		return false;
	}

	/// <summary>
	/// The HUD shows the player's gems, stars and den from the data.
	/// </summary>
	public void UpdatePlayerUI()
	{
	}

	/// <summary>
	/// One more of every item (a debug gift).
	/// </summary>
	public void GiveAllInventory()
	{
		foreach (InventoryItemDef itemDef in MonoSingleton<ItemData>.instance.itemDefs)
		{
			AddToInventory(itemDef.defID);
		}
	}
}
