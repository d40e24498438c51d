using System;
using UnityEngine;

/// <summary>
/// Starts the game for the current player in the Main scene: the session, the asset versions and
/// charts (from the server, else from the device's cache), the data read from the charts, then the
/// player's saved state.
/// </summary>
public class InitControl : MonoSingleton<InitControl>
{
	// Shown when the charts, and with them the game's texts, are missing.
	private const string NoChartsText = "The game's data could not be loaded: connect to the internet and try again.";

	private static bool _storeInitialized;

	private Action _callBack;
	private bool _chartsLoaded;
	private int _assetCallBacksToWait;
	private bool _triedCachedCharts;

	public void Initialize(Action inCallBack)
	{
		_callBack = inCallBack;
		_chartsLoaded = false;
		SceneControl.GenerateSessionId();

		AssetBundleControl assets = MonoSingleton<AssetBundleControl>.instance;
		bool offline = !InternetConnectionControl.canAttemptServerCall();
		_triedCachedCharts = offline;
		_assetCallBacksToWait = 1;
		assets.init(OnAssetsLoaded, OnAssetsFailed, offline);

		// Assets loaded earlier in this session are handed back at once by init.
		if (_chartsLoaded)
			return;

		if (!offline)
		{
			// Online, the charts and the bundles load side by side and each calls back when done.
			_assetCallBacksToWait = 2;
			assets.updateAssetVersionNumbersFromServer();
		}
		else if (!assets.loadLastUsedVersions())
			OnAssetsFailed();
	}

	/// <summary>
	/// The asset control calls back once the charts are in, and online again once the bundles are:
	/// the data is read when all of them are.
	/// </summary>
	private void OnAssetsLoaded()
	{
		if (_chartsLoaded || --_assetCallBacksToWait > 0)
			return;
		_chartsLoaded = true;

		AssetBundleControl assets = MonoSingleton<AssetBundleControl>.instance;
		LocalizationData.instance.LoadChart(assets.GetCSVData("Localization"));
		MonoSingleton<ItemData>.instance.LoadCharts(assets.GetCSVData("Items"), assets.GetCSVData("FurnitureColors"));
		MonoSingleton<QuestData>.instance.LoadCharts(assets.GetCSVData("Quests"), assets.GetCSVData("Gifts"));
		PlayerData.instance.LoadLevelCharts(assets.GetCSVData("Levels"), assets.GetCSVData("DigLayers"));
		BreedData.instance.LoadCharts(assets.GetCSVData("BreedSpecies"), assets.GetCSVData("Habitats"));
		BugData.instance.LoadChart(assets.GetCSVData("Bugs"));

		// The store's products need the star store packs of the items chart; the store stays up for
		// the whole session.
		if (_storeInitialized)
		{
			OnStoreReady();
			return;
		}
		_storeInitialized = true;
		MonoSingleton<UnibillControl>.instance.Initialize(OnStoreReady);
	}

	private void OnStoreReady()
	{
		MonoSingleton<DataStateControl>.instance.LoadCurrentUserState(OnStateLoaded);
	}

	private void OnStateLoaded(bool inLoaded)
	{
		TimeKeeperControl.checkTimeInfractions(OnTimeChecked, OnClockSetBack);
	}

	/// <summary>
	/// The device clock is behind the last save: the infraction is kept in the state, and the player
	/// is told.
	/// </summary>
	private void OnClockSetBack(double inSecondsBack)
	{
		if (MonoSingletonNoCreate<DebugManager>.instance.showCheaterPopups)
			SocialControl.ShowWarningPopup(LocalizationData.GetString("4440"));
		OnTimeChecked();
	}

	private void OnTimeChecked()
	{
		SceneControl.gameFullyLoaded = true;
		MonoSingletonNoCreate<SplashScreen>.instance.Hide();
		// The player's own den logs in, which brings the messages the server holds for the player, and
		// asks for the friend list (the day's cache, else Facebook).
		if (UserControl.IsMyDen)
		{
			if (UserControl.isCurrentPlayerLocalOnly)
				MonoSingletonNoCreate<NetworkControl>.instance.anonymousLogin();
			else
				MonoSingletonNoCreate<NetworkControl>.instance.login();
			MonoSingletonNoCreate<FacebookControl>.instance.RequestBuddyList();
		}
		_callBack();
	}

	private void OnAssetsFailed()
	{
		// The server did not answer: the boot goes on as it does offline, from the charts kept on the device.
		if (!_triedCachedCharts)
		{
			_triedCachedCharts = true;
			_assetCallBacksToWait = 1;
			if (MonoSingleton<AssetBundleControl>.instance.loadLastUsedVersions())
				return;
		}
		Debug.LogError("The game's charts could not be loaded: no server and none kept on this device.");
		string text = LocalizationData.GetString("4447");
		MonoSingletonNoCreate<SplashScreen>.instance.SetText(text != "4447" ? text : NoChartsText);
	}
}
