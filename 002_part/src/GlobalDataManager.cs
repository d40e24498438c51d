using System.Collections.Generic;
using BVModels;

/// <summary>
/// The whole saved state of the player: who the player is, the player's data and the game state
/// parts that have a data manager.
/// </summary>
public class GlobalDataManager : BaseDataManager<GlobalState>
{
	public SeqPopUpStateDataManager seqPopUpDataManager = new SeqPopUpStateDataManager();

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
		QueueSavedPopups();
	}

	/// <summary>
	/// The popups still waiting when the state was saved wait again, in the order they were queued.
	/// </summary>
	private void QueueSavedPopups()
	{
		List<SequentialPopupItem> queue = MonoSingleton<SequentialPopupManager>.instance.itemQueue;
		List<int> guids = new List<int>(seqPopUpDataManager.voItems.serializableItems.Keys);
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
		updatePlayerInfo();
		voItems.playerData = PlayerData.instance.getData();
		if (voItems.gameData == null)
			voItems.gameData = new GameState();
		voItems.gameData.seqPopUpList = (SeqPopUpStateList)seqPopUpDataManager.getData(skipParseChildren);
		voItems.gameData.questList = MonoSingleton<QuestData>.instance.getData();
		voItems.gameData.countStateList = CountData.instance.getData();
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
		voItems.socialAccounts = new Dictionary<string, SocialAccount>(UserControl.socialAccounts);
	}
}
