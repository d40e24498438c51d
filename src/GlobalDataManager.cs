/*
 * Turns the saved player state into live game objects and back again. setData hands the player
 * data, popup queue, quests and counts to their owners, requeues saved popups, and then rebuilds
 * the den. getData collects the same parts back into voItems and stamps the save time. Den parts
 * are read or written only while a Zone exists.
 */
using System.Collections.Generic;
using BVModels;

/// <summary>
/// The whole saved state of the player: who the player is, the player's data and the game state
/// parts that have a data manager.
/// </summary>
public class GlobalDataManager : BaseDataManager<GlobalState>
{
	public SeqPopUpStateDataManager seqPopUpDataManager = new SeqPopUpStateDataManager();
	public ZoneGridTaggedDataManager zoneTaggedDataManager = new ZoneGridTaggedDataManager();
	public ZoneGridDataManager zoneDataManager = new ZoneGridDataManager();
	/// <summary>
	/// Created only in LoadDen, so it stays null until a den has been loaded.
	/// </summary>
	public PlantPatchDataManager plantPatchDataManager;

	public GlobalDataManager() : base(null)
	{
	}

	public override void setData(object data)
	{
		base.setData(data);
		PlayerData.instance.setData(voItems.playerData);
		if (voItems.gameData != null && voItems.gameData.seqPopUpList != null)
			seqPopUpDataManager.setData(voItems.gameData.seqPopUpList);
		MonoSingleton<QuestData>.instance.setData(voItems.gameData != null ? voItems.gameData.questList : null);
		CountData.instance.setData(voItems.gameData != null ? voItems.gameData.countStateList : null);
		// Must follow the popup manager's setData, since it reads the items that call stored.
		QueueSavedPopups();
		LoadDen(voItems.gameData ?? new GameState());
	}

	/// <summary>
	/// In the Main scene, the den's tiles, plant patches, furniture, eggs and dig marks come from the
	/// state.
	/// </summary>
	private void LoadDen(GameState inGame)
	{
		// The guid state and tagged zones are restored even outside the Main scene; a missing guid
		// state starts a new GuidControl.
		MonoSingletonNoCreate<NetworkControl>.instance.guidControl.state = inGame.guidControl ?? new GuidControl();
		zoneTaggedDataManager.setData(inGame.zoneTaggedList);
		if (Zone.instance == null)
			return;
		// The save time stamped by getData becomes lastStateTs here.
		GlobalDataControl.instance.lastStateTs = voItems.lastSystemTime;
		// The zone is initialized before any tiles, patches or furniture are applied to it.
		Zone.instance.Init();
		zoneDataManager.setData(inGame.zoneList);
		zoneDataManager.applyTiles();
		plantPatchDataManager = new PlantPatchDataManager(Zone.instance.plantPatchesGroup);
		plantPatchDataManager.setData(inGame.plantPatchList);
		plantPatchDataManager.applyPatches();
		FurnitureDataControl.instance.LoadDen(inGame.furnitureList, inGame.danceFloorList);
		EggDataControl.instance.dataManager.setData(inGame.eggList);
		EggDataControl.instance.dataManager.applyEggs();
		MonoSingleton<BunnySpawner>.instance.LoadBunnies(inGame.bunnyList, inGame.bunnyInteractingList);
		// The bunnies left on furniture while the game was closed are credited once they are back.
		foreach (Furniture furniture in FurnitureDataControl.furnitureLookUpCache.Values)
			furniture.giveCreditForBunniesOnFurnitureWhileAppClosed();
		zoneTaggedDataManager.applyDigZones(MonoSingleton<GridSelectManager>.instance.UpdateAllRows);
	}

	/// <summary>
	/// The popups still waiting when the state was saved wait again, in the order they were queued.
	/// </summary>
	private void QueueSavedPopups()
	{
		List<SequentialPopupItem> queue = MonoSingleton<SequentialPopupManager>.instance.itemQueue;
		List<int> guids = new List<int>(seqPopUpDataManager.voItems.serializableItems.Keys);
		// Ascending guid order. A guid already waiting in the manager's queue is skipped, so
		// running setData again adds no duplicates. Example: saved guids 7, 3 and 5, with 5
		// already queued, queue 3 and then 7.
		guids.Sort();
		foreach (int guid in guids)
		{
			if (queue.Exists(item => item.guid == guid))
				continue;
			SequentialPopupItem saved = new SequentialPopupItem(seqPopUpDataManager.voItems.serializableItems[guid]);
			seqPopUpDataManager.addChild(saved);
			MonoSingleton<SequentialPopupManager>.instance.QueuePopupItem(saved);
		}
	}

	public override object getData(bool skipParseChildren = false)
	{
		// Refreshes the identity fields first, so the save carries the current player.
		updatePlayerInfo();
		voItems.playerData = PlayerData.instance.getData();
		// A state loaded without game data gets one here, so the parts below have somewhere to go.
		if (voItems.gameData == null)
			voItems.gameData = new GameState();
		voItems.gameData.seqPopUpList = (SeqPopUpStateList)seqPopUpDataManager.getData(skipParseChildren);
		voItems.gameData.questList = MonoSingleton<QuestData>.instance.getData();
		voItems.gameData.countStateList = CountData.instance.getData();
		voItems.gameData.guidControl = MonoSingletonNoCreate<NetworkControl>.instance.guidControl.state;
		// Outside the Main scene the den lists are not touched, so they keep the values last
		// loaded or saved.
		if (Zone.instance != null)
		{
			FurnitureDataManager furnitureData = FurnitureDataControl.instance.dataManager;
			voItems.gameData.furnitureList = (FurnitureStateList)furnitureData.getData(skipParseChildren);
			voItems.gameData.danceFloorList = (DanceFloorStateList)furnitureData.getDanceFloorData();
			voItems.gameData.eggList = (EggStateList)EggDataControl.instance.dataManager.getData(skipParseChildren);
			voItems.gameData.zoneList = (ZoneGridStateList)zoneDataManager.getData(skipParseChildren);
			voItems.gameData.plantPatchList = (PlantPatchStateList)plantPatchDataManager.getData(skipParseChildren);
			voItems.gameData.zoneTaggedList = (ZoneGridTaggedList)zoneTaggedDataManager.getData(skipParseChildren);
			voItems.gameData.bunnyList = (BunnyStateList)BunnyDataControl.instance.dataManager.getData(skipParseChildren);
			voItems.gameData.bunnyInteractingList = (BunnyInteractingList)BunnyInteractingDataControl.instance.dataManager.getData(skipParseChildren);
		}
		// Seconds since the epoch in UTC; LoadDen later copies this into lastStateTs.
		voItems.lastSystemTime = EpochUtils.getNowUTCSeconds();
		return voItems;
	}

	/// <summary>
	/// Copies who the player is into the state.
	/// </summary>
	public void updatePlayerInfo()
	{
		voItems.bvId = UserControl.bvIdOfCurrentPlayer;
		voItems.saveAlias = UserControl.saveAliasOfCurrentPlayer;
		voItems.socialId = UserControl.socialIdOfCurrentPlayer;
		// A new dictionary, so later additions or removals in UserControl.socialAccounts do not
		// change the saved state.
		voItems.socialAccounts = new Dictionary<string, SocialAccount>(UserControl.socialAccounts);
	}
}
