/*
 * Shows one store item, or one owned item in sell mode, and opens the buy popup on release. The
 * row shows the icon, name, price or level lock, sale badges and plant energy. UpdateUI gets icon
 * and mask textures from TextureManager and builds a material for iconQuad. ReleaseMemory returns
 * those textures and destroys the material; it runs both on spawn from a pool and on disable.
 * iconSet records whether a material is currently assigned, so textures are fetched only once per
 * display. UpdateUI also writes itemDef.inGameName for star-store and bunny items, which changes
 * the shared definition.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public class Button_Store : Button_RubberBandBase
{
    /// <summary>
    /// Read throughout UpdateUI and ButtonRelease, so it must be set before the row is spawned or
    /// enabled.
    /// </summary>
    public InventoryItemDef itemDef;
    /// <summary>
    /// The owned item being sold. UpdateUI reads it only for a bunny in sell mode, for its name and
    /// experience; ButtonRelease passes it to the buy popup.
    /// </summary>
    public InventoryItem sellItem;
    public Bonus_Amount_Icon bonusAmountIcon;
    public exSpriteBorder spriteBG=null;
    public GameObject groupStarBurst = null;
    public TextMesh labelName = null;
    public TextMesh bonusAmountName;
    public TextMesh bonusAmountType;
    public TextMesh labelPrice = null;
    public GameObject iconGem = null;
    public GameObject iconCash = null;
    public GameObject iconStar = null;
    public GameObject iconSale = null;
    public GameObject iconNew = null;
    public GameObject iconClearance = null;
    public GameObject iconBonus = null;
    public TextureLoader iconHabitatLoader = null;
    public exSprite iconInteractMoney = null;
    public exSprite iconInteractEnergy = null;
    public GameObject groupOwnedNumber = null;
    public TextMesh labelOwnedNumber = null;
    public GameObject groupEnergy = null;
    public TextMesh labelEnergy = null;
    public GameObject groupLevelLock = null;
    public TextMesh labelLevelLock = null;
    public exSprite iconLevelLock = null;
    /// <summary>
    /// When true, the level lock and star pricing are skipped, the sale price is not applied, and
    /// the price shows the sell value beside the gem icon.
    /// </summary>
    public bool sellMode = false;
    public GameObject iconQuad = null;

    /// <summary>
    /// Set once iconMat is assigned to iconQuad. ReleaseMemory clears it, so the next UpdateUI
    /// loads textures again.
    /// </summary>
    private bool iconSet = false;
    /// <summary>
    /// Created in UpdateUI and destroyed in ReleaseMemory. The two textures are returned to
    /// TextureManager by name in ReleaseMemory.
    /// </summary>
    private Material iconMat;
    private Texture2D iconTexture;
    private Texture2D iconMaskTexture;

    public void OnSpawned()
    {
        //reset memory incase this is coming from the pool
        ReleaseMemory();

        // ReleaseMemory has just cleared iconSet, so this redraw fetches textures for whatever
        // itemDef the pooled row now holds.
        UpdateUI();
    }

    /// <summary>
    /// Star-priced items are checked against stars only; everything else against gems. An item on
    /// sale (status 2) costs its saleCost, the price its row shows.
    /// </summary>
    public bool CanBuy()
    {
        // Below the required level nothing is affordable. For example, level 5 against a required
        // level of 6 returns false whatever the currency.
        if( PlayerData.instance.level >= itemDef.storeRequiredLevelToBuy )
        {
            if( itemDef.storeStarCost > 0 )
            {
                // For example, with saleStatus 2, saleCost 40 and storeStarCost 60, the player
                // needs 40 stars.
                if( PlayerData.instance.stars >= ( itemDef.saleStatus == 2 ? itemDef.saleCost : itemDef.storeStarCost ) )
                {
                    return true;
                }
            }
            else
            {
                if( PlayerData.instance.gems >= ( itemDef.saleStatus == 2 ? itemDef.saleCost : itemDef.storeCost ) )
                {
                    return true;
                }
            }
        }

        return false;
    }

    public override void ButtonRelease(string inAction)
    {
        bool showPopup = true;
        // The popup is only suppressed for a bunny above the player's level. Any nonzero
        // saleStatus re-enables it, whatever the level.
        if( itemDef.itemType == InventoryType.Bunny && PlayerData.instance.level < itemDef.storeRequiredLevelToBuy )
        {
            showPopup = false;
        }

        if( itemDef.saleStatus != 0 )
        {
            showPopup = true;
        }

        if( showPopup )
        {
            // While the tutorial is teaching shopping, only defID "5218" opens the popup. For any
            // other item, this returns early and the base release is skipped too.
            if(itemDef.defID != "5218" && MonoSingleton<TutorialManager>.instance.IsLearningHowToShop())
            {
                return;
            }

            // The popup's fields are set before ShowPopup so it opens on this row's item, owned
            // item and mode. levelUpMode is always cleared from here.
            Popup_Store_Buy_Item itemPopup = (Popup_Store_Buy_Item)HUDManager.instance.GetPopupPrefabWithName( "Store_Buy_Item" );
            itemPopup.itemDef = itemDef;
            itemPopup.sellItem = sellItem;
            itemPopup.sellMode = sellMode;
            itemPopup.levelUpMode = false;
            HUDManager.instance.ShowPopup( "Store_Buy_Item" );
        }
        base.ButtonRelease( inAction );
    }

    public override void OnDisable()
    {
        // The base unregisters touches first, then the icon resources are released.
        base.OnDisable();
        ReleaseMemory();
    }

    public override void ReleaseMemory()
    {
        // Nothing is released unless a material was assigned. Clearing sharedMaterial after
        // Destroy keeps the renderer from holding the destroyed material. The texture unloads are
        // skipped when TextureManager is gone.
        if( iconSet && iconTexture != null )
        {
            Destroy( iconMat );
            iconQuad.GetComponent<Renderer>().sharedMaterial = null;

            if( MonoSingleton<TextureManager>.instance != null )
            {
                MonoSingleton<TextureManager>.instance.UnloadTextureWithID( iconTexture.name );

                if(iconMaskTexture != null)
                {
                    MonoSingleton<TextureManager>.instance.UnloadTextureWithID( iconMaskTexture.name );
                }
            }
            
        }
        // This is cleared even when nothing was released, so the next UpdateUI always retries the
        // load.
        iconSet = false;
    }

    public override void UpdateUI()
    {
        // Low quality sets the icon quad to 192 on every axis on each call; other quality levels
        // leave its scale untouched.
        if (MonoSingletonNoCreate<PlatformManager>.instance.qualityLevel == QualityLevel.Low)
        {
            iconQuad.transform.localScale = new Vector3(192, 192, 192);
        }
        //texture loading code
        if (iconSet == false && gameObject.activeInHierarchy == true)
        {
            if( itemDef == null )
            {
                Debug.LogError( "Itemdef" );
            }

            if(MonoSingleton<TextureManager>.instance!=null)
            {
                // With silhouettes on, a bunny above the player's level gets its silhouette icon.
                // The exception is a bunny with a nonzero saleStatus while showNewSaleSilhouette
                // is off, which keeps its normal icon.
                if(HUDManager.instance.useSilhouette && itemDef.itemType == InventoryType.Bunny)
                {
                    string iconName = itemDef.iconName;
                    if( PlayerData.instance.level < itemDef.storeRequiredLevelToBuy )
                    {
                        bool useNameSil = true;
                        if( !HUDManager.instance.showNewSaleSilhouette && itemDef.saleStatus != 0 )
                        {
                            useNameSil = false;
                        }

                        if(useNameSil)
                        {
                            iconName = itemDef.iconNameSil;
                        }
                        
                    }

                    iconTexture = MonoSingleton<TextureManager>.instance.GetTextureWithID( iconName );
                }
                else
                {
                    iconTexture = MonoSingleton<TextureManager>.instance.GetTextureWithID( itemDef.iconName );
                }

                //mask loading, we want to grab furniture_icon_x_xx_alpha rather than the actual image
                // A missing texture leaves iconSet false, so a later UpdateUI finds it; the rest
                // of the row is still drawn.
                if(iconTexture != null)
                {
                    iconMat = new Material( Shader.Find( "SBI Mobile/Transparent/Diffuse (Alpha) (Mask Color Tint) (Clipping)" ) );
                    // The mask name always comes from itemDef.iconName, even when a silhouette
                    // icon was chosen above. Non-furniture items reuse the main icon name as their
                    // mask.
                    string maskStr = itemDef.iconName;
                    if( itemDef.itemType == InventoryType.Furniture )
                    {
                        maskStr = itemDef.iconName + "_alpha";
                    }

                    iconMaskTexture = MonoSingleton<TextureManager>.instance.GetTextureWithID(maskStr);
                }
            }
            if(iconTexture != null)
            {
                iconMat.SetTexture( "_MainTex", iconTexture );

                // Furniture with a colour definition is tinted by it. Everything else is drawn
                // with white, so it keeps its texture colours.
                Color matColor = Color.white;
                if( itemDef.itemType == InventoryType.Furniture )
                {
                    if( itemDef.furnitureColorDef != null )
                    {
                        matColor = itemDef.furnitureColorDef.color;
                    }
                }

                iconMat.SetTexture( "_MaskTex", iconMaskTexture );
                iconMat.SetColor("_Color", matColor);

                iconQuad.GetComponent<Renderer>().sharedMaterial = iconMat;

                //this is done so that we don't constantly attempt
                //to fetch for the texture if it returns null
                iconSet = true;
            }
        }

        //icons for furnature
        if( itemDef.itemType == InventoryType.Furniture
                && itemDef.furnitureGemsGainedPerMinute != -1 )
        {
            // Gem production takes precedence. Furniture with both rates set shows only the money
            // icon, and a rate of -1 counts as unset.
            iconInteractMoney.gameObject.SetActive( true );
            iconInteractEnergy.gameObject.SetActive( false );
        }
        else if(   itemDef.itemType == InventoryType.Furniture
                && itemDef.furnitureEnergyGainedPerMinute != -1)
        {
            iconInteractMoney.gameObject.SetActive( false );
            iconInteractEnergy.gameObject.SetActive( true );
        }
        else
        {
            iconInteractMoney.gameObject.SetActive( false );
            iconInteractEnergy.gameObject.SetActive( false );
        }

        /*
         * Setting itemDef inGameNames, sells, and prices
         */
        if( itemDef.itemType == InventoryType.StarStore )
        {
            // The name is rebuilt on every call from the amount plus a localized word. For
            // example, starGiveStars 1500 gives "1,500 ..." (N0 adds group separators for the
            // current culture). When starGiveStars is -1, the gem amount is used instead.
            if ( itemDef.starGiveStars != -1)
            {
                itemDef.inGameName = itemDef.starGiveStars.ToString( "N0" ) + " " + LocalizationData.GetString( "4238" );
            }
            else
            {
                itemDef.inGameName = itemDef.starGiveGems.ToString( "N0" ) + " " + LocalizationData.GetString( "4180" );
            }
        }
            
        if(itemDef.itemType == InventoryType.Bunny)
        {
            // Bunny names come from the species' storeName, overwriting inGameName on the shared
            // definition before the label logic below reads it.
            itemDef.inGameName = BreedData.instance.GetSpeciesDefWithID(itemDef.bunnySpeciesID).storeName;
        }

        // In sell mode, a bunny shows the player's own name for it, or falls back to the species
        // name when that name is empty.
        if(itemDef.itemType == InventoryType.Bunny && sellMode)
        {
            if( sellItem.bunnyName == String.Empty )
            {
                labelName.text = itemDef.inGameName;
            }
            else
            {
                labelName.text = sellItem.bunnyName;
            }
        }
        else if(HUDManager.instance.useSilhouette)
        {
            // This mirrors the icon choice above: a locked bunny reads "??????" unless it has a
            // sale status while showNewSaleSilhouette is off.
            if(PlayerData.instance.level < itemDef.storeRequiredLevelToBuy
               && itemDef.itemType == InventoryType.Bunny)
            {
                labelName.text = "??????";

                if(!HUDManager.instance.showNewSaleSilhouette &&
                   itemDef.saleStatus != 0)
                {
                    labelName.text = itemDef.inGameName;
                }
            }
            else
            {
                labelName.text = itemDef.inGameName;
            }
        }
        else
        {
            labelName.text = itemDef.inGameName;
        }

        if( itemDef.itemType == InventoryType.Bunny )
        {
            iconHabitatLoader.gameObject.SetActive( true );
            HabitatDef habDef = BreedData.instance.GetHabitatDefWithID( BreedData.instance.GetSpeciesDefWithID( itemDef.bunnySpeciesID ).habitatID );
            iconHabitatLoader.SetTextureAndReload( habDef.iconName, string.Empty );
        }
        else
        {
            iconHabitatLoader.gameObject.SetActive( false );
        }

        // The level lock replaces every price element when buying an item above the player's
        // level. Sell mode never locks.
        if(PlayerData.instance.level < itemDef.storeRequiredLevelToBuy && sellMode == false)
        {
            iconGem.SetActive( false );
            iconStar.SetActive( false );
            iconCash.SetActive(false);

            groupLevelLock.SetActive( true );
            labelLevelLock.text = LocalizationData.GetString("4174") + " " + itemDef.storeRequiredLevelToBuy.ToString();

            // The icon and label are spread symmetrically about the origin. The total is icon
            // width + a 12-unit gap + label width. For example, 40 + 12 + 100 = 152 puts the icon
            // at -76 and the label at 76.
            float totalLength = iconLevelLock.boundingRect.width +
                       12 +
                       labelLevelLock.GetComponent<Renderer>().bounds.size.x;

            iconLevelLock.transform.localPosition = new Vector3( ( -totalLength/2 ),
                                                                    iconLevelLock.transform.localPosition.y,
                                                                    iconLevelLock.transform.localPosition.z );

            labelLevelLock.transform.localPosition = new Vector3( ( totalLength/2 ),
                                                                    labelLevelLock.transform.localPosition.y,
                                                                    labelLevelLock.transform.localPosition.z );

            labelPrice.gameObject.SetActive( false );
        }
        else
        {
            groupLevelLock.SetActive( false );
            labelPrice.gameObject.SetActive( true );

            exSprite targetIcon = null;
            // Star-store items show the cash icon with a ready-made currency-and-cost string.
            // Star-priced items show stars when buying. Everything else shows gems, including
            // every item in sell mode.
            if( itemDef.itemType == InventoryType.StarStore )
            {
                iconGem.SetActive( false );
                iconStar.SetActive( false );
                iconCash.SetActive( true );

                targetIcon = iconCash.GetComponent<exSprite>();

                labelPrice.text = itemDef.starRealMoneyCurrencyCodePlusCost;
            }
            else if( itemDef.storeStarCost > 0 && sellMode == false )
            {
                iconGem.SetActive( false );
                iconStar.SetActive( true );
                iconCash.SetActive(false);

                targetIcon = iconStar.GetComponent<exSprite>();
                labelPrice.text = itemDef.storeStarCost.ToString( "N0" );
            }
            else
            {
                iconGem.SetActive( true );
                iconStar.SetActive( false );
                iconCash.SetActive(false);

                targetIcon = iconGem.GetComponent<exSprite>();

                if( sellMode == false )
                {
                    // A storeCost of 0 or below shows "FREE".
                    labelPrice.text = itemDef.storeCost > 0 ? itemDef.storeCost.ToString( "N0" ) : "FREE";
                }
                else
                {
                    // FSMBunny converts a bunny's experience to a level, then scales
                    // storeSellValue by that level. Other items use storeSellValue unchanged.
                    int sellValue = itemDef.storeSellValue;
                    if(itemDef.itemType == InventoryType.Bunny)
                    {
                        int level = FSMBunny.GetLevelFromExperienceAmt( sellItem.bunnyExperience );
                        sellValue = FSMBunny.GetSellValueWithLevel(sellValue, level);
                    }
                    labelPrice.text = sellValue.ToString( "N0" );

                }
            }

            // The sale price replaces the normal price text before the layout is measured.
            if( itemDef.saleStatus == 2 && sellMode == false )
            {
                // This runs after every currency branch, so a star-store or star-priced item on
                // sale also shows saleCost beside its own icon.
                labelPrice.text = itemDef.saleCost.ToString( "N0" );
            }

            // This uses the same symmetric layout as the level lock. It only runs while the label
            // is active in the hierarchy, so an inactive row keeps its old positions until a later
            // call.
            if( labelPrice.gameObject.activeInHierarchy )
            {
                float totalLength = targetIcon.boundingRect.width +
                           12 +
                           labelPrice.GetComponent<Renderer>().bounds.size.x;

                targetIcon.transform.localPosition = new Vector3( ( -totalLength/2 ),
                                                                        targetIcon.transform.localPosition.y,
                                                                        targetIcon.transform.localPosition.z );

                labelPrice.transform.localPosition = new Vector3( ( totalLength/2 ),
                                                                        labelPrice.transform.localPosition.y,
                                                                        labelPrice.transform.localPosition.z );
            }
        }


        switch( itemDef.itemType )
        {
            /*

             * Item Types that needs owned numbers
             */
            case InventoryType.Plant:
            case InventoryType.Furniture:
            case InventoryType.SeedPacket:
            case InventoryType.Decoration:
            case InventoryType.Bunny:

                groupOwnedNumber.SetActive( false );

                InventoryItem ownedItem = PlayerData.instance.GetInventoryItem( itemDef.defID );

                if(ownedItem != null)
                {
                    labelOwnedNumber.text = ownedItem.ownedNumber.ToString();
                }
                else
                {
                    labelOwnedNumber.text = "0";
                }
                break;

            default:
                groupOwnedNumber.SetActive( false );
                break;
        }

        // saleStatus turns on at most one badge: 0 none, 1 new, 2 sale, 3 clearance. Any other
        // value leaves the badges as they were.
        if( itemDef.saleStatus == 0 )
        {
            iconSale.SetActive( false );
            iconNew.SetActive( false );
            iconClearance.SetActive( false );
        }
        else if( itemDef.saleStatus == 1 )
        {
            iconSale.SetActive( false );
            iconNew.SetActive( true );
            iconClearance.SetActive( false );
        }
        else if( itemDef.saleStatus == 2 )
        {
            iconSale.SetActive( true );
            iconNew.SetActive( false );
            iconClearance.SetActive( false );
        }
        else if( itemDef.saleStatus == 3 )
        {
            iconSale.SetActive( false );
            iconNew.SetActive( false );
            iconClearance.SetActive( true );
        }




        // Only plants show the energy group, filled with plantGiveEnergy.
        switch( itemDef.itemType )
        {
            case InventoryType.Plant:
                groupEnergy.SetActive( true );
                labelEnergy.text = itemDef.plantGiveEnergy.ToString();
                break;
            default:
                groupEnergy.SetActive( false );
                break;
        }

        bonusAmountIcon.BonusAmountUI();
    }

}
