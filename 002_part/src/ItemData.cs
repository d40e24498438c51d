using System.Collections.Generic;

/// <summary>
/// Every item definition, read from the items chart.
/// </summary>
public class ItemData : MonoSingleton<ItemData>
{
	public List<InventoryItemDef> itemDefs = new List<InventoryItemDef>();

	public void LoadChart(string inChartText)
	{
		itemDefs = CSVReaderItemBase.ReadChart<InventoryItemDef>(inChartText);
	}
}
