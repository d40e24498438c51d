/*
 * Represents an item the player can buy directly from this row. Buy calls PlayerData.BuyItem with
 * onPurchaseComplete as the callback, which redraws the row and plays a sound only on success.
 * UpdateUI builds the name from the star or gem amount for star-store items and uses inGameName
 * for everything else; the price always shows the real-money string.
 */
using UnityEngine;

public class Button_Upsell : Button_RubberBandBase
{
    public InventoryItemDef itemDef;
    public exSpriteBorder spriteBG;
    public TextureLoader iconLoader;
    public TextMesh labelName;
    public TextMesh labelPrice;

    public override void ButtonRelease(string inAction)
    {
        switch( inAction )
        {
            case "Buy":
                PlayerData.instance.BuyItem(itemDef, onPurchaseComplete);
                break;
        }

        base.ButtonRelease( inAction );
    }

    public void onPurchaseComplete(bool success)
    {
        // A failed purchase leaves the row unchanged and plays no sound.
        if (success)
        {
            UpdateUI();
            AudioManager.PlaySound( "Buy" );
        }
    }

    public override void UpdateUI()
    {
        if( itemDef.itemType == InventoryType.StarStore )
        {
            string amountStr;
            // A starGiveStars of -1 switches the name to the gem amount with its own localized
            // word.
            if ( itemDef.starGiveStars != -1)
            {
                amountStr = itemDef.starGiveStars.ToString( "N0" );
                labelName.text = amountStr + " " + LocalizationData.GetString( "4238" );
            }
            else
            {
                amountStr = itemDef.starGiveGems.ToString( "N0" );
                labelName.text = amountStr + " " + LocalizationData.GetString( "4180" );
            }
        }
        else
        {
            labelName.text = itemDef.inGameName;
        }

        labelPrice.text = itemDef.starRealMoneyCurrencyCodePlusCost;
        iconLoader.SetTextureAndReload( itemDef.iconName, string.Empty );
    }
}
