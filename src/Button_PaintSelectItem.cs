/*
 * Shows a paint item's store row according to the player's level. At or above the required level,
 * the row shows the price at full opacity. Below it, the row shows the required level beside a
 * localized word and dims the icon.
 */
using UnityEngine;

public class Button_PaintSelectItem : Button_RubberBandBase
{
    [HideInInspector]
    public InventoryItemDef itemDef;
    public GameObject groupPrice;
    public GameObject groupLevel;
    public TextMesh labelPrice;
    public TextMesh labelLevel;

    /// <summary>
    /// This returns true either way. Below the required level, neither the sound nor the base
    /// release runs.
    /// </summary>
    public override bool TouchRelease()
    {
        if (itemDef.storeRequiredLevelToBuy <= PlayerData.instance.level)
        {
            AudioManager.PlaySound("bv_buyButton");
            base.TouchRelease();
        }
        return true;
    }

    public override void UpdateUI()
    {
        if (itemDef == null)
        {
            return;
        }
        if (itemDef.storeRequiredLevelToBuy <= PlayerData.instance.level)
        {
            icon.color = new Color(1f, 1f, 1f, 1f);
            groupPrice.SetActive(true);
            groupLevel.SetActive(false);
            labelPrice.text = itemDef.storeCost.ToString();
        }
        else
        {
            // An alpha of 0.3 dims the icon of a locked item while keeping its colours.
            icon.color = new Color(1f, 1f, 1f, 0.3f);
            groupPrice.SetActive(false);
            groupLevel.SetActive(true);
            labelLevel.text = LocalizationData.GetString("4191") + " " + itemDef.storeRequiredLevelToBuy;
        }
    }

}
