using System;
using System.Collections;
using BVModels;
using UnityEngine;

/// <summary>
/// Loads the current player's saved state (from this device, else from the server, else a new one)
/// and writes it back: to the device, and in the state batch for the server.
/// </summary>
public class DataStateControl : MonoSingleton<DataStateControl>
{
	public static bool applicationClosing;
	public static bool applicationPausing;

	public int consecOnlineSaves;
	public bool forceChooseServerState;
	public int diskIntervalSec = 30;

	private int _stateId;
	private bool _stateLoaded;

	public void LoadCurrentUserState(Action<bool> inCallBack)
	{
		_stateLoaded = false;
		GlobalDataControl.instance.dataManager = new GlobalDataManager();
		MonoSingletonNoCreate<BatchManagerControl>.instance.switchBvId(UserControl.bvIdOfCurrentPlayer);

		GlobalStateSaveData save = UserControl.isLoadingExistingSocialAccountFromServer ? null : MonoSingletonNoCreate<SaveLoadManager>.instance.LoadGlobalState(UserControl.bvIdOfCurrentPlayer);
		if (save != null)
		{
			ApplyState(save.globalState);
			inCallBack(true);
			return;
		}

		// A friend's den comes from the server's save of the friend ("vb").
		if (UserControl.IsVisitingBuddy)
		{
			MonoSingletonNoCreate<NetworkControl>.instance.login(
				(dataObj, binary) => { ApplyState(StateFromServer(dataObj, binary) ?? NewState()); inCallBack(true); },
				(dataObj, binary) => { ApplyState(NewState()); inCallBack(false); });
			return;
		}

		if (UserControl.isCurrentPlayerLocalOnly || !InternetConnectionControl.canAttemptServerCall())
		{
			ApplyState(NewState());
			inCallBack(true);
			return;
		}

		MonoSingletonNoCreate<NetworkControl>.instance.sendData("ld", new Hashtable(),
			(dataObj, binary) =>
			{
				ApplyState(StateFromServer(dataObj, binary) ?? NewState());
				inCallBack(true);
			},
			(dataObj, binary) =>
			{
				ApplyState(NewState());
				inCallBack(false);
			});
	}

	private static GlobalState StateFromServer(object inDataObj, string inBinary)
	{
		System.Collections.Generic.Dictionary<string, object> reply = inDataObj as System.Collections.Generic.Dictionary<string, object>;
		if (reply == null || !reply.ContainsKey("s") || !(bool)reply["s"] || string.IsNullOrEmpty(inBinary))
			return null;

		string state = WWW.UnEscapeURL(inBinary);
		if (!MonoSingletonNoCreate<DebugManager>.instance.dontProcessLocalData)
			state = skCollisionDetectors.LocalState.DeProcess(state, UserControl.SaveAliasOfDenBeingViewed);
		return SerializerUtil.deserializeGlobalState(state);
	}

	private static GlobalState NewState()
	{
		GlobalState state = new GlobalState();
		state.playerData = new PlayerDataObj { inventory = new InventoryList(), bugCollectionList = new BugCollectionList() };
		state.gameData = new GameState { guidControl = new GuidControl(), seqPopUpList = new SeqPopUpStateList() };
		state.devices = new DeviceList();
		state.devices.deviceList.Add(SystemInfo.deviceModel);
		return state;
	}

	private void ApplyState(GlobalState inState)
	{
		// A friend's den, and the player's game loaded from the server for a social account (whose ids
		// the player signed in with), leave the current player's ids as they are.
		bool keepIds = UserControl.isLoadingExistingSocialAccountFromServer || UserControl.IsVisitingBuddy;
		UserControl.isLoadingExistingSocialAccountFromServer = false;
		if (!keepIds && !string.IsNullOrEmpty(inState.bvId) && inState.bvId != UserControl.bvIdOfCurrentPlayer)
			UserControl.SetCurrentUserDataFromSaveFile(new GlobalStateSaveData(inState));

		GlobalDataControl.instance.dataManager.setData(inState);
		GlobalDataControl.instance.lastStateTs = inState.lastSystemTime;
		_stateLoaded = true;
		IntervalControl.registerTimeCallBack(SaveOnInterval, diskIntervalSec, false);
	}

	private void SaveOnInterval(float inElapsed)
	{
		flushLatestSaveStates();
	}

	public void flushSaveStatesToDisk()
	{
		flushLatestSaveStates(true, false);
	}

	/// <summary>
	/// Writes the current state to the device and queues it for the server (not for a player who
	/// plays on this device only).
	/// </summary>
	public void flushLatestSaveStates(bool inToDisk = true, bool inToServer = true)
	{
		if (!_stateLoaded || string.IsNullOrEmpty(UserControl.bvIdOfCurrentPlayer))
			return;

		GlobalState state = (GlobalState)GlobalDataControl.instance.dataManager.getData();
		GlobalDataControl.instance.lastStateTs = state.lastSystemTime;

		if (inToDisk)
			MonoSingletonNoCreate<SaveLoadManager>.instance.SaveGlobalState(state);

		if (inToServer && !UserControl.isCurrentPlayerLocalOnly)
			MonoSingletonNoCreate<NetworkControl>.instance.saveGlobalState(state.bvId, state, ++_stateId);
	}

	/// <summary>
	/// Gives the time stored under the key; now is stored there the first time and once the stored
	/// time is inRenewAfterSec old (the friend list's day by default).
	/// </summary>
	public DateTime UpdateTimeElapsedPlayerPref(string inKey, int inRenewAfterSec = 24 * 60 * 60)
	{
		DateTime now = DateTime.UtcNow;
		DateTime last = now;
		long ticks;
		if (PlayerPrefs.HasKey(inKey) && long.TryParse(PlayerPrefs.GetString(inKey), out ticks))
			last = new DateTime(ticks, DateTimeKind.Utc);
		if (last == now || (now - last).TotalSeconds >= inRenewAfterSec)
			PlayerPrefs.SetString(inKey, now.Ticks.ToString());
		return last;
	}

	public void toggleDiskIntervalRate(int inSeconds)
	{
		if (inSeconds <= 0)
			return;
		diskIntervalSec = inSeconds;
		if (_stateLoaded)
			IntervalControl.registerTimeCallBack(SaveOnInterval, diskIntervalSec, false);
	}

	public void toggleNetworkIntervalRate(int inSeconds)
	{
		MonoSingletonNoCreate<BatchManagerControl>.instance.globalStateBatchControl.changeMyIntervalRate(inSeconds);
	}

	public void toggleMetricAnalyticIntervalRate(int inSeconds)
	{
		MonoSingletonNoCreate<BatchManagerControl>.instance.metricsBatchControl.changeMyIntervalRate(inSeconds);
	}
}
