/*
 * Builds every item lookup from two chart texts. The colour chart is read first. The item chart is
 * then sorted by unlock level, each item's furniture colour id is linked to its colour definition,
 * and the sorted list is split into one list per kind. LoadCharts replaces all lists on each call
 * and must run before the lookups, which return null when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Every item definition, read from the items chart, by kind in the order of the level that
/// unlocks them; and the furniture colours.
/// </summary>
public class ItemData : MonoSingleton<ItemData>
{
	public List<InventoryItemDef> itemDefs = new List<InventoryItemDef>();
	public List<InventoryItemDef> bunnyDefs = new List<InventoryItemDef>();
	public List<InventoryItemDef> furnitureDefs = new List<InventoryItemDef>();
	public List<InventoryItemDef> veggieDefs = new List<InventoryItemDef>();
	public List<InventoryItemDef> decorationDefs = new List<InventoryItemDef>();
	public List<InventoryItemDef> seedDefs = new List<InventoryItemDef>();
	public List<InventoryItemDef> starStoreDefs = new List<InventoryItemDef>();

	private List<FurnitureColorDef> _furnitureColorDefs = new List<FurnitureColorDef>();

	public void LoadCharts(string inItemChartText, string inFurnitureColorChartText)
	{
		// Read first, because each item is linked to a colour definition below.
		_furnitureColorDefs = CSVReaderItemBase.ReadChart<FurnitureColorDef>(inFurnitureColorChartText);
		// A stable order: items of one level keep their chart order.
		itemDefs = CSVReaderItemBase.ReadChart<InventoryItemDef>(inItemChartText).OrderBy(d => d.storeRequiredLevelToBuy).ToList();

		foreach (InventoryItemDef itemDef in itemDefs)
		{
			itemDef.furnitureColorDef = GetFurnitureColorDefWithID(itemDef.furnitureColorID);
		}
		bunnyDefs = itemDefs.FindAll(d => d.itemType == InventoryType.Bunny);
		furnitureDefs = itemDefs.FindAll(d => d.itemType == InventoryType.Furniture);
		veggieDefs = itemDefs.FindAll(d => d.itemType == InventoryType.Plant);
		decorationDefs = itemDefs.FindAll(d => d.itemType == InventoryType.Decoration);
		seedDefs = itemDefs.FindAll(d => d.itemType == InventoryType.SeedPacket);
		starStoreDefs = itemDefs.FindAll(d => d.itemType == InventoryType.StarStore);
	}

	public InventoryItemDef GetItemDefWithDefID(string inDefID)
	{
		return itemDefs.Find(d => d.defID == inDefID);
	}

	public InventoryItemDef GetItemDefWithAppleID(string inAppleID)
	{
		// Searches only StarStore items, so an item of another kind with the same starAppleID is
		// never returned.
		return starStoreDefs.Find(d => d.starAppleID == inAppleID);
	}

	public FurnitureColorDef GetFurnitureColorDefWithID(string inDefID)
	{
		// With duplicate ids, the first row in chart order wins.
		return _furnitureColorDefs.Find(d => d.defID == inDefID);
	}
}
