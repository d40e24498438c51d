/*
 * Shows one bunny species in the bunny collection list. UpdateUI needs both itemDef and speciesDef
 * and a non-empty store name, and reads the owned count from CountData by the item's species ID.
 * It shows the name as ??? while the count is zero, toggles the rare icon, and when active loads
 * the item icon and reapplies the scroller's clipping.
 */
using UnityEngine;



public class Button_BunnyCollection : Button_RubberBandBase 

{

	[HideInInspector]

	public InventoryItemDef itemDef;

	

	[HideInInspector]

	public BreedSpeciesDef speciesDef;



	public TextMesh labelName;

	public TextMesh labelDescription;

	public TextMesh labelOwnedNumber;

	public TextMesh labelDescription2;

	public GameObject iconRare;

	public GameObject iconUnknown;

	public GameObject normalBunny;

	public TextureLoader iconLoader;





	//update the info display

	public override void UpdateUI()

	{

		if (itemDef == null || speciesDef == null || speciesDef.storeName == string.Empty)

			return;



		// The count is a float and is shown with default float formatting, so 3 appears as 3.
		float ownedCount = CountData.instance.GetCount(itemDef.bunnySpeciesID, CountType.BunnyOwned);

		

		labelOwnedNumber.text = string.Empty + ownedCount;

		if (ownedCount == 0)

		{

			labelName.text = "???";

			iconUnknown.SetActive(true);

			normalBunny.SetActive(false);

		}

		else

		{

			labelName.text = speciesDef.storeName;

			iconUnknown.SetActive(false);

			normalBunny.SetActive(true);

		}

			

		if (speciesDef.isRare)

		{

			iconRare.SetActive(true);

		}

		else

		{

			iconRare.SetActive(false);

		}

		

		if(gameObject.activeInHierarchy)

		{

			iconLoader.SetTextureAndReload(itemDef.iconName, string.Empty);

			Popup_Bunny_Collection.instance.scroller.spriteClipper.SetClipRecursively(transform);

		}

	}

}
