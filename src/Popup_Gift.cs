/*
 * Shows a received gift. Show ducks the music and resolves the gift's ID to an inventory item def.
 * UpdateUI then writes the description and loads the icon: a tinted item icon when a def was
 * found, otherwise a stars or gems icon.
 */
using UnityEngine;

public class Popup_Gift : Popup 
{
	public TextureLoader iconLoader;
	public GiftDef giftDef;
	public TextMesh labelGiftDescription;
	private InventoryItemDef itemDef;
	
	public override void Start()
	{
		base.Start();
	}

	public override void Show()
	{		
		base.Show();
		
		MonoSingletonNoCreate<AudioManager>.instance.SetMusicDuckTime(4.5f);
		
		string itemID = giftDef.GetGiftID();
		// An ID of "-1" means the gift carries no item, so itemDef stays null and UpdateUI falls
		// back to the currency icons.
		if(itemID != "-1")
		{
			itemDef = ItemData.instance.GetItemDefWithDefID(itemID);
		} else {
			itemDef = null;
		}

		UpdateUI();
	}

	public override void UpdateUI()
	{		
		labelGiftDescription.text = giftDef.description;
		
		if(itemDef != null){
			// Setup Icon Tinting
			if(itemDef.furnitureColorDef != null)
			{
				iconLoader.useColor = itemDef.furnitureColorDef.color;
			} else {
				iconLoader.useColor = Color.white;
			}
		
			iconLoader.useShader = Shader.Find("FENSANOR Mobile/Transparent/Diffuse (Alpha) (Mask Color Tint)");
			iconLoader.SetTextureAndReload(itemDef.iconName, itemDef.iconName + "_alpha");
		} else {
			if(giftDef.giveStars > 0){
				iconLoader.SetTextureAndReload("icn_shop_item_stars", string.Empty);
			} else if(giftDef.giveGems > 0){
				iconLoader.SetTextureAndReload("icn_shop_item_gems", string.Empty);
			}
			
			iconLoader.useShader = Shader.Find("ex2D/Alpha Blended");
		}
	}
}
