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

	public void LoadLevelChart(string inChartText)
	{
		levelDefs = CSVReaderItemBase.ReadChart<LevelDef>(inChartText);
		levelDefs.Sort((a, b) => a.level.CompareTo(b.level));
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
	}

	public PlayerDataObj getData()
	{
		_data.experience = experience;
		_data.stars = stars;
		_data.gems = gems;
		_data.starGifts = starGifts;
		_data.newsVersionSeen = newsVersionSeen;
		_data.tutorialCompleted = MonoSingleton<TutorialManager>.instance.tutorialCompleted;
		return _data;
	}

	public void AddExperience(int inAmount, bool inShowLevelUp)
	{
		experience += inAmount;
	}

	public void AddGems(int inAmount, bool inShowEffect = false, float inDelay = 0f)
	{
		gems += inAmount;
	}

	public void AddStars(int inAmount, bool inShowEffect = false, float inDelay = 0f)
	{
		stars += inAmount;
	}

	/// <summary>
	/// One more of every item (a debug gift).
	/// </summary>
	public void GiveAllInventory()
	{
		foreach (InventoryItemDef itemDef in MonoSingleton<ItemData>.instance.itemDefs)
		{
			InventoryItemObj owned = _data.inventory.serializableItems.Find(i => i.defID == itemDef.defID);
			if (owned == null)
			{
				owned = new InventoryItemObj { defID = itemDef.defID };
				_data.inventory.serializableItems.Add(owned);
			}
			owned.ownedNumber++;
		}
	}
}
