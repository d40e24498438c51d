using System.Collections.Generic;

/// <summary>
/// The decorating mode bar: its furniture button opens the furniture mode bar, and a row for each
/// decoration item picks the item that taps on the den's tiles put on, in the interact mode of the
/// item's option while the bar is open; a drilldown option opens the bar its name gives instead.
/// </summary>
public class Popup_ModeBar_Paint : Popup
{
	public Button furnitureButton;
	public Rubberband_Scroller scroller;
	public Button_PaintSelectItem rowTemplate;
	public Popup_ModeBar_Option[] options = new Popup_ModeBar_Option[0];

	private List<Button_PaintSelectItem> _rows = new List<Button_PaintSelectItem>();

	public override void Show()
	{
		base.Show();
		// A row sends its item's id.
		RebuildRows(_rows, rowTemplate, scroller, MonoSingleton<ItemData>.instance.decorationDefs, (row, itemDef) =>
		{
			row.itemDef = itemDef;
			row.releaseAction = itemDef.defID;
		});
	}

	public override void ButtonRelease(string inAction)
	{
		InventoryItemDef itemDef = MonoSingleton<ItemData>.instance.decorationDefs.Find(d => d.defID == inAction);
		if (inAction == "Furniture")
			HUDManager.instance.ShowPopup("ModeBar_Furniture");
		else if (itemDef != null)
		{
			Popup_ModeBar_Option option = System.Array.Find(options, o => o.inventoryType == itemDef.itemType && o.decorationType == itemDef.decorationType);
			Zone.instance.selectedDecoration = itemDef;
			if (option.isDrilldown)
				HUDManager.instance.ShowPopup(option.name);
			else
				Zone.instance.SetInteractMode(option.interactMode);
		}
		base.ButtonRelease(inAction);
	}

	public override void Exit_Popup()
	{
		base.Exit_Popup();
		if (Zone.instance != null)
			Zone.instance.SetInteractMode(InteractMode.Normal);
	}
}
