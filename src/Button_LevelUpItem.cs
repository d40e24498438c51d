using UnityEngine;

/// <summary>
/// A row of the level-up popup: something the new level unlocks, with its icon.
/// </summary>
public class Button_LevelUpItem : Button_RubberBandBase
{
	public bool isImportant;
	public TextMesh labelDescription;
	public string customIconName;
	public InventoryItemDef itemDef;
	public TextureLoader iconLoader;

	public override void UpdateUI()
	{
		if (iconLoader == null)
			return;
		if (!string.IsNullOrEmpty(customIconName))
			iconLoader.SetTextureAndReload(customIconName, string.Empty);
		else if (itemDef != null)
			iconLoader.SetTextureAndReload(itemDef.iconName, string.Empty);
	}
}
