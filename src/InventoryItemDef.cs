/// <summary>
/// An item the player can own or buy, from the items chart: what it is, its store terms, and the
/// values of its kind (bunny, furniture, plant, seed, decoration, star store pack).
/// </summary>
public class InventoryItemDef : CSVReaderItemBase
{
	/// <summary>
	/// Key for ItemData.GetItemDefWithDefID; with duplicate ids, the first in level order is
	/// returned.
	/// </summary>
	public string defID;
	/// <summary>
	/// Decides which of ItemData's kind lists holds this item.
	/// </summary>
	public InventoryType itemType;
	public string inGameName;
	public string iconName;
	public string iconNameSil;
	public string bunnySpeciesID;
	public int bunnyColorID;
	/// <summary>
	/// ItemData sorts all definitions by this value.
	/// </summary>
	public int storeRequiredLevelToBuy;
	public int storeCost;
	public int storeStarCost;
	public int storeSellValue;
	public int saleStatus;
	public int saleCost;
	public bool storeInStore;
	public string storeGroupName;
	public DecorationType decorationType;
	/// <summary>
	/// Not read from the chart. ItemData.LoadCharts sets it from furnitureColorID, and it is null
	/// when no colour definition has that id.
	/// </summary>
	public FurnitureColorDef furnitureColorDef;
	public float furnitureGemsGainedPerMinute;
	public float furnitureEnergyGainedPerMinute;
	public int plantGiveEnergy;
	public int starGiveStars;
	public int starGiveGems;
	/// <summary>
	/// Key for ItemData.GetItemDefWithAppleID, which searches only StarStore items.
	/// </summary>
	public string starAppleID;
	public float starRealMoneyCost;
	public string starRealMoneyCurrencyCodePlusCost;
	public string starCurrencyCode;
	public string furnitureColorID;
	public string description;
	public string furniturePlaceQuest;
	public string furnitureInteractQuest;
	public string furnitureInteractionType;
	public string furnitureAudioDrop;
	public float furnitureGemsMax;
	public float furnitureEnergyUsedPerMinute;

	/// <summary>
	/// Reads each field from the row's column of the same name with a capital first letter, for
	/// example storeCost from StoreCost; furnitureColorDef is not read here.
	/// </summary>
	public override void LoadEntry()
	{
		defID = LoadString("DefID");
		itemType = LoadEnum<InventoryType>("ItemType");
		inGameName = LoadString("InGameName");
		iconName = LoadString("IconName");
		iconNameSil = LoadString("IconNameSil");
		bunnySpeciesID = LoadString("BunnySpeciesID");
		bunnyColorID = LoadInt("BunnyColorID");
		storeRequiredLevelToBuy = LoadInt("StoreRequiredLevelToBuy");
		storeCost = LoadInt("StoreCost");
		storeStarCost = LoadInt("StoreStarCost");
		storeSellValue = LoadInt("StoreSellValue");
		saleStatus = LoadInt("SaleStatus");
		saleCost = LoadInt("SaleCost");
		storeInStore = LoadBool("StoreInStore");
		storeGroupName = LoadString("StoreGroupName");
		decorationType = LoadEnum<DecorationType>("DecorationType");
		// Only the id is read here; the link to its colour definition is made after the whole
		// chart is loaded.
		furnitureColorID = LoadString("FurnitureColorID");
		furnitureGemsGainedPerMinute = LoadFloat("FurnitureGemsGainedPerMinute");
		furnitureEnergyGainedPerMinute = LoadFloat("FurnitureEnergyGainedPerMinute");
		plantGiveEnergy = LoadInt("PlantGiveEnergy");
		starGiveStars = LoadInt("StarGiveStars");
		starGiveGems = LoadInt("StarGiveGems");
		starAppleID = LoadString("StarAppleID");
		starRealMoneyCost = LoadFloat("StarRealMoneyCost");
		starRealMoneyCurrencyCodePlusCost = LoadString("StarRealMoneyCurrencyCodePlusCost");
		description = LoadString("Description");
		furniturePlaceQuest = LoadString("FurniturePlaceQuest");
		furnitureInteractQuest = LoadString("FurnitureInteractQuest");
		furnitureInteractionType = LoadString("FurnitureInteractionType");
		furnitureAudioDrop = LoadString("FurnitureAudioDrop");
		furnitureGemsMax = LoadFloat("FurnitureGemsMax");
		furnitureEnergyUsedPerMinute = LoadFloat("FurnitureEnergyUsedPerMinute");
	}
}
