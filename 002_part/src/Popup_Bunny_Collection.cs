using System.Collections.Generic;
using UnityEngine;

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
		foreach (Button_BunnyCollection row in _rows)
		{
			row.transform.parent = null;
			Destroy(row.gameObject);
		}
		_rows.Clear();

		// A row for each species that a bunny item of the items chart is of.
		foreach (InventoryItemDef itemDef in MonoSingleton<ItemData>.instance.bunnyDefs)
		{
			BreedSpeciesDef speciesDef = BreedData.instance.GetSpeciesDefWithID(itemDef.bunnySpeciesID);
			if (speciesDef == null || _rows.Exists(r => r.speciesDef == speciesDef))
				continue;

			GameObject rowObject = (GameObject)Instantiate(rowTemplate.gameObject);
			rowObject.name = "Row" + _rows.Count.ToString("00");
			rowObject.transform.parent = scroller.buttonsGroup;
			Button_BunnyCollection row = rowObject.GetComponent<Button_BunnyCollection>();
			row.itemDef = itemDef;
			row.speciesDef = speciesDef;
			row.scroller = scroller;
			rowObject.SetActive(true);
			_rows.Add(row);
		}
		scroller.RearrangeButtons();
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
