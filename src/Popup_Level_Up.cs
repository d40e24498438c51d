/*
 * Runs the level-up popup for levelNum. Show grants that level's stars, locks the scroller and
 * calls RefreshLevelUpButtons, which builds one hidden button per thing the level unlocks and
 * queues it in addButtonList. The AddButtons coroutine then reveals a star button and the queued
 * buttons one at a time, with sounds and pauses, moving each into the scroller before enabling
 * dragging. Exit_Popup destroys temporary and still-queued buttons, stops that coroutine,
 * refreshes the quest log and asks PlayerData for the next level-up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup_Level_Up : Popup 
{
	/// <summary>
	/// Holds localization keys; Show picks one at random for the title, so the list must hold at
	/// least one entry or the index throws.
	/// </summary>
	public List<string> congratulationsList = new List<string>();
	public int levelNum = 0;
	public int addExperience = 0;
	public Transform groupTempItems;
	public GameObject buttonTemplate;
	public GameObject buttonStarTemplate;
	public Rubberband_Scroller scroller;
	/// <summary>
	/// Buttons built but not yet revealed; AddButtons takes them from the front, so they appear in
	/// the order they were added.
	/// </summary>
	private List<GameObject> addButtonList = new List<GameObject>();
	public TextMesh labelLevelNumber;
	public GameObject animSlateFade;
	public Button closeButton;

	public override void Start()
	{
		base.Start();
	}

	public override void Show()
	{		
		base.Show();

		// Hide the Buy Item/User page
		Popup buyPage = HUDManager.instance.GetPopupPrefabWithName("Store_Buy_Item");
		if(buyPage.shown){
			buyPage.Hide();
		}
		
		MonoSingletonNoCreate<AudioManager>.instance.SetMusicDuckTime(5f);
		
		// Add the proper stars
		PlayerData.instance.AddStars(PlayerData.instance.levelDefs[levelNum].giveStars, true, 2f);
		
		scroller.draggable = false;

		RefreshLevelUpButtons();

		labelLevelNumber.text = levelNum.ToString();
		
		titleLabel.text = LocalizationData.GetString(congratulationsList[UnityEngine.Random.Range(0, congratulationsList.Count)]);

		UpdateUI();
	}

	public override void Exit_Popup()
    {
		// Clean Up Scroller Children
		List<Transform> childTransformList = new List<Transform>();
		// Children are copied to a list first, so destroying them does not change the Transform
		// collection while it is being enumerated.
		foreach(Transform child in groupTempItems)
		{
			childTransformList.Add(child);
		}
		
		foreach(Transform child in childTransformList)
		{
			Button_RubberBandBase childButtonBase = child.GetComponent<Button_RubberBandBase>();
			if(childButtonBase != null){
				childButtonBase.TouchUnregisterAndDestroy();
			}
		}
		
        // Queued buttons have no parent yet, so the loop above misses them.
        foreach (GameObject objToRemove in addButtonList)
        {
			Button_RubberBandBase childButtonBase = objToRemove.GetComponent<Button_RubberBandBase>();
			if(childButtonBase != null){
				childButtonBase.TouchUnregisterAndDestroy();
			}
        }
		
		addButtonList.Clear();
		
		// Stop co-routine first of all (so we don't hit null)
		StopAllCoroutines();
				
		Popup_Quest_Items questLog = (Popup_Quest_Items)HUDManager.instance.GetPopupPrefabWithName("Quest_Log");
		questLog.UpdateUI();
		PlayerData.instance.ShowNextLevelUp();
	}

	public override void UpdateUI()
	{
	}
	
	public IEnumerator AddButtons()
	{
		// Timing from here: the star button appears at 1.75 s and joins the scroller at 3.75 s,
		// after the 1.8 s and 0.2 s waits.
		yield return new WaitForSeconds(1.75f);
		
		GameObject nItem = (GameObject)Instantiate(buttonStarTemplate);
		nItem.transform.parent = groupTempItems;
		// Named "100" so it sorts ahead of the queued buttons, which are named 099 downward.
		nItem.name = "100";
		
		Button_LevelUpItemStar nButtonComponent = nItem.GetComponent<Button_LevelUpItemStar>();
	    nButtonComponent.labelStarNum.text = PlayerData.instance.levelDefs[levelNum].giveStars.ToString();
		nButtonComponent.scroller = scroller;
		
		nItem.transform.localScale = new Vector3(1f, 1f, 1f);
		// Starts 30.25 units below the popup in groupTempItems, outside the scroller, until it is
		// moved in.
		nItem.transform.position = new Vector3(transform.position.x, transform.position.y - 30.25f, transform.position.z - 5f);
		
		nItem.SetActive(true);
		
		yield return new WaitForSeconds(1.8f);
		AudioManager.PlaySound("Items Unlock");
		yield return new WaitForSeconds(0.2f);
		
		// Move to scroller group
		nItem.transform.parent = scroller.buttonsGroup;
		nItem.transform.localPosition = new Vector3(0f, 0f, -1f);
		
		scroller.RearrangeButtons();
		
		while(addButtonList.Count > 0)
		{
			GameObject cButtonObj = addButtonList[0];
			addButtonList.RemoveAt(0);
			cButtonObj.transform.position = new Vector3(transform.position.x, transform.position.y - 30.25f, transform.position.z - 5f);
			cButtonObj.SetActive(true);
			cButtonObj.transform.parent = groupTempItems;
			
			Button_LevelUpItem cButtonComponent = cButtonObj.GetComponent<Button_LevelUpItem>();
			if(cButtonComponent != null){
				// Important buttons play their sound first and hold for 1.2 s; others wait 0.12 s
				// and then play the sound.
				if(cButtonComponent.isImportant){
					AudioManager.PlaySound("Items Unlock2");
					yield return new WaitForSeconds(1.2f);
				} else {
					yield return new WaitForSeconds(0.12f);
					AudioManager.PlaySound("Items Unlock");
				}
			}
			
			// Re-ducks the music for 3 s on each reveal.
			MonoSingletonNoCreate<AudioManager>.instance.SetMusicDuckTime(3f);
			
			cButtonObj.transform.parent = scroller.buttonsGroup;
			cButtonObj.transform.localPosition = new Vector3(0f, 0f, -1f);
			
			scroller.RearrangeButtons();
			
			// Waits one frame between buttons even when no delay was applied above.
			yield return null;
		}
		
		// Dragging, turned off in Show, comes back only after the queue is empty; if Exit_Popup
		// stops the coroutine earlier, it stays off.
		scroller.draggable = true;
		
		// make sure all of the buttons are ready to drag again
		foreach(Transform child in scroller.buttonsGroup)
		{
			Button_RubberBandBase childButtonBase = child.GetComponent<Button_RubberBandBase>();
			if(childButtonBase != null){
				childButtonBase.draggable = true;
			}
		}
	}

	public void RefreshLevelUpButtons()
	{
		addButtonList.Clear();
		
		// Clean Up Scroller Children
		List<Transform> childTransformList = new List<Transform>();
		foreach(Transform child in scroller.buttonsGroup)
		{
			childTransformList.Add(child);
		}
		
		foreach(Transform child in childTransformList)
		{
			Button_RubberBandBase childButtonBase = child.GetComponent<Button_RubberBandBase>();
			if(childButtonBase != null){
				childButtonBase.TouchUnregisterAndDestroy();
			}
		}

		scroller.ResetScrolling();
		
		LevelDef levelDef = PlayerData.instance.levelDefs[levelNum];
		LevelDef previousLevelDef = null;
		
		// Level 1 and below have no previous def, so the whole block is skipped and only the star
		// button is shown.
		if(levelNum > 1){
			previousLevelDef = PlayerData.instance.levelDefs[levelNum -1];
		}

		if(levelDef != null && previousLevelDef != null){
			// Add Gardens
			if(levelDef.patchesUnlocked.Length != previousLevelDef.patchesUnlocked.Length)
			{
				Button_LevelUpItem tButton = AddLevelUpItem();
				
				// E.g. going from 4 to 6 patches gives 2 and the plural, formatted text; a
				// difference of 1 uses the singular text.
				int numOfItemsUnlocked = levelDef.patchesUnlocked.Length - previousLevelDef.patchesUnlocked.Length;
				if(numOfItemsUnlocked > 1){
					tButton.labelDescription.text = string.Format(LocalizationData.GetString("4312"), numOfItemsUnlocked);
				} else {
					tButton.labelDescription.text = LocalizationData.GetString("4311");
				}
				tButton.isImportant = true;
				tButton.customIconName = "icn_garden_plot";
			}
			
			// Add Bunnies
			if(levelDef.bunnyCount != previousLevelDef.bunnyCount)
			{
				Button_LevelUpItem tButton = AddLevelUpItem();

				int numOfItemsUnlocked = levelDef.bunnyCount - previousLevelDef.bunnyCount;
				if(numOfItemsUnlocked > 1){
					tButton.labelDescription.text = string.Format(LocalizationData.GetString("4314"), numOfItemsUnlocked);
				} else {
					tButton.labelDescription.text = LocalizationData.GetString("4313");
				}
				
				tButton.isImportant = true;
				tButton.customIconName = "icn_quest_bunnies";
			}
			
			// Add Dig Layers
			DigLayerDef digLayerDef = null;
			// Takes the last def in array order whose requiredLevel is at most levelNum; the loop
			// below does the same for levelNum-1.
			for(int i=PlayerData.instance.digLayerDefs.Length-1; i>=0; i--)
			{
				DigLayerDef cDigLayerDef = PlayerData.instance.digLayerDefs[i];
				if(cDigLayerDef.requiredLevel <= levelNum)
				{
					digLayerDef = cDigLayerDef;
					break;
				}
			}
			
			DigLayerDef previousDigLayerDef = null;
			for(int i=PlayerData.instance.digLayerDefs.Length-1; i>=0; i--)
			{
				DigLayerDef cDigLayerDef = PlayerData.instance.digLayerDefs[i];
				if(cDigLayerDef.requiredLevel <= levelNum-1)
				{
					previousDigLayerDef = cDigLayerDef;
					break;
				}
			}
			
			// Both searches scan the same array from the end, and the higher level admits at least
			// the same defs, so if the previous search found a def this one did too; the icon line
			// below never sees a null digLayerDef. E.g. layerID 2 gives "icn_dig_layers_03".
			if(digLayerDef != previousDigLayerDef)
			{
				Button_LevelUpItem tButton = AddLevelUpItem();
				tButton.labelDescription.text = LocalizationData.GetString("4315");
				tButton.isImportant = true;
				tButton.customIconName = "icn_dig_layers_0" + (digLayerDef.layerID+1);
			}
			
			// ADD BUYABLE ITEMS
			
			// Don't do items until level is greater than 3
			if(PlayerData.instance.level > 3)
			{
				// Shared dedupe list: species IDs for bunnies, then, after the Clear, store group
				// names for furniture.
				List<string> itemHasBeenAddedList = new List<string>();
				
				// Bunny Note: Bunny defs are ordered in "storeRequiredLevelToBuy"
				foreach(InventoryItemDef cBunnyDef in ItemData.instance.bunnyDefs)
				{
					if(cBunnyDef.storeInStore && cBunnyDef.storeRequiredLevelToBuy == levelNum && !itemHasBeenAddedList.Contains(cBunnyDef.bunnySpeciesID))
					{
						itemHasBeenAddedList.Add(cBunnyDef.bunnySpeciesID);

						Button_LevelUpItem tButton = AddLevelUpItem();
						
						string speciesStoreName = BreedData.instance.GetSpeciesDefWithID(cBunnyDef.bunnySpeciesID).storeName;
						
						// hide add "Bunny" text if speciesStoreName includes the word "Bunny"
						if(!speciesStoreName.EndsWith("Bunny")){
							speciesStoreName = string.Format(LocalizationData.GetString("4316"), speciesStoreName);
						}
						
						tButton.itemDef = cBunnyDef;
						tButton.labelDescription.text = speciesStoreName;
					}
				}
				
				itemHasBeenAddedList.Clear();
	
				// Furniture Note: Furniture defs are ordered in "storeRequiredLevelToBuy"
				foreach(InventoryItemDef cFurnitureDef in ItemData.instance.furnitureDefs)
				{
					if(cFurnitureDef.storeInStore && cFurnitureDef.storeRequiredLevelToBuy == levelNum)
					{
						// A group name of "-1" marks ungrouped furniture, which gets a button per
						// def; grouped furniture gets one button, for the first def of its group.
						if(cFurnitureDef.storeGroupName == "-1")
						{
							Button_LevelUpItem tButton = AddLevelUpItem();
							tButton.itemDef = cFurnitureDef;
							
							tButton.labelDescription.text = string.Format(LocalizationData.GetString("4317"), cFurnitureDef.inGameName);
						}
						else if(!itemHasBeenAddedList.Contains(cFurnitureDef.storeGroupName))
						{
							Button_LevelUpItem tButton = AddLevelUpItem();
							
							tButton.labelDescription.text = string.Format(LocalizationData.GetString("4317"), cFurnitureDef.inGameName);
							tButton.itemDef = cFurnitureDef;
							
							itemHasBeenAddedList.Add(cFurnitureDef.storeGroupName);
						}
					}
				}
	
				// Veggie Note: Veggie defs are ordered in "storeRequiredLevelToBuy"
				foreach(InventoryItemDef cVeggieDef in ItemData.instance.veggieDefs)
				{
					if(cVeggieDef.storeInStore && cVeggieDef.storeRequiredLevelToBuy == levelNum)
					{
						Button_LevelUpItem tButton = AddLevelUpItem();
						
						tButton.itemDef = cVeggieDef;
						tButton.labelDescription.text = string.Format(LocalizationData.GetString("4318"), cVeggieDef.inGameName);
					}
				}
					
				// Decoration Note: Decoration defs are ordered in "storeRequiredLevelToBuy"
				foreach(InventoryItemDef cDecorationDef in ItemData.instance.decorationDefs)
				{
					if(cDecorationDef.storeInStore && cDecorationDef.storeRequiredLevelToBuy == levelNum && cDecorationDef.decorationType != DecorationType.Clear && cDecorationDef.decorationType != DecorationType.Fill)
					{
						Button_LevelUpItem tButton = AddLevelUpItem();
						
						tButton.itemDef = cDecorationDef;
						tButton.labelDescription.text = cDecorationDef.inGameName;
					}
				}
				
				// Seed Note: Seed defs are ordered in "storeRequiredLevelToBuy"
				foreach(InventoryItemDef cSeedDef in ItemData.instance.seedDefs)
				{
					if(cSeedDef.storeInStore && cSeedDef.storeRequiredLevelToBuy == levelNum)
					{
						Button_LevelUpItem tButton = AddLevelUpItem();
						
						tButton.itemDef = cSeedDef;
						tButton.labelDescription.text = cSeedDef.inGameName;
					}
				}
			}
		}

		// StartCoroutine runs AddButtons only up to its first wait here, so no button has entered
		// the scroller when it is rearranged.
		StartCoroutine(AddButtons());
		scroller.RearrangeButtons();
	}
	
	/// <summary>
	/// Instantiates a level-up button, links it to the scroller and appends it to addButtonList, so
	/// buttons queue in creation order.
	/// </summary>
	private Button_LevelUpItem AddLevelUpItem()
	{
		GameObject tButtonObj = (GameObject)Instantiate(buttonTemplate);
		Button_LevelUpItem tButton = tButtonObj.GetComponent<Button_LevelUpItem>();
		tButton.scroller = scroller;
		tButtonObj.transform.localScale = new Vector3(1f, 1f, 1f);
		addButtonList.Add(tButtonObj);
		
		// Name it so it sorts in desc order
		tButtonObj.name = string.Format("{0:000}", 100 - addButtonList.Count);

		return tButton;
	}
}
