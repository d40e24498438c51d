using System.Collections.Generic;

/// <summary>
/// The bunnies the player has collected, a row for each species.
/// </summary>
public class Popup_Bunny_Collection : Popup
{
	public static Popup_Bunny_Collection instance { get; private set; }

	public Rubberband_Scroller scroller;
	public Button_BunnyCollection rowTemplate;

	private List<Button_BunnyCollection> _rows = new List<Button_BunnyCollection>();

	private void Awake()
	{
		instance = this;
	}

	public override void Show()
	{
		base.Show();
		// A row for each species that a bunny item of the items chart is of.
		List<InventoryItemDef> speciesItems = new List<InventoryItemDef>();
		foreach (InventoryItemDef itemDef in MonoSingleton<ItemData>.instance.bunnyDefs)
		{
			if (BreedData.instance.GetSpeciesDefWithID(itemDef.bunnySpeciesID) != null && !speciesItems.Exists(d => d.bunnySpeciesID == itemDef.bunnySpeciesID))
				speciesItems.Add(itemDef);
		}
		RebuildRows(_rows, rowTemplate, scroller, speciesItems, (row, itemDef) =>
		{
			row.itemDef = itemDef;
			row.speciesDef = BreedData.instance.GetSpeciesDefWithID(itemDef.bunnySpeciesID);
		});
		UpdateUI();
	}

	public override void UpdateUI()
	{
		foreach (Button_BunnyCollection row in _rows)
		{
			row.UpdateUI();
		}
	}
}
