using System;
using System.Collections.Generic;
using BVModels;
using UnityEngine;

/// <summary>
/// The main menu: shows the save of the player who played last on this device (a new one on the
/// first run); Play opens the Main scene with it. Coming back from a friend's den, or going to one,
/// it opens the Main scene at once.
/// </summary>
public class MainMenuSceneControl : BaseSceneControl
{
	private const string LastPlayerKey = "LastPlayedBvId";

	public TextMesh labelUser;
	public GlobalStateSaveData shownUserSaveFile;

	protected override void Start()
	{
		_dependencies = new TTScene[] { TTScene.Core };
		base.Start();
		InitScene();
	}

	public override void InitScene()
	{
		base.InitScene();
		StartCoroutine(LoadDependencies());
	}

	protected override void OnDependenciesLoaded()
	{
		SceneControl.SetSceneState(_scene, TTSceneState.InitFinished);

		if (SceneControl.isVisitingBuddy)
		{
			LoadMainScene();
			return;
		}

		if (!string.IsNullOrEmpty(UserControl.bvIdOfUserWhoIsVisitingBuddy))
		{
			GlobalStateSaveData home = MonoSingletonNoCreate<SaveLoadManager>.instance.LoadGlobalState(UserControl.bvIdOfUserWhoIsVisitingBuddy);
			UserControl.bvIdOfUserWhoIsVisitingBuddy = string.Empty;
			if (home != null)
			{
				UserControl.SetCurrentUserDataFromSaveFile(home);
				LoadMainScene();
				return;
			}
		}

		StartCoroutine(LocalizationData.instance.LoadChartIfMissing());
		ShowSaveOfLastPlayer();
		MonoSingletonNoCreate<SplashScreen>.instance.Hide();
	}

	private void ShowSaveOfLastPlayer()
	{
		List<GlobalStateSaveData> saves = MonoSingletonNoCreate<SaveLoadManager>.instance.LoadAllGlobalStates();
		string lastPlayer = PlayerPrefs.GetString(LastPlayerKey, string.Empty);

		shownUserSaveFile = saves.Find(s => s.globalState.bvId == lastPlayer);
		if (shownUserSaveFile == null && saves.Count > 0)
			shownUserSaveFile = saves[0];
		if (shownUserSaveFile == null)
			shownUserSaveFile = new GlobalStateSaveData(new GlobalState { bvId = Guid.NewGuid().ToString("N"), saveAlias = string.Empty });

		if (labelUser != null)
			labelUser.text = SocialControl.GetAdjustedSocialAlias(shownUserSaveFile.globalState.saveAlias, HUDManager.instance.maxNameLength);
	}

	public void LoadMainScene()
	{
		if (UserControl.IsMyDen)
			PlayerPrefs.SetString(LastPlayerKey, UserControl.bvIdOfCurrentPlayer);
		MonoSingletonNoCreate<SplashScreen>.instance.Show(true);
		SceneControl.LoadScene(TTScene.Main, false, true);
	}

	/// <summary>
	/// The player's game is on the server, not on this device: the existing-user popup it was chosen
	/// from, and the switch-user popup under it, close before the load.
	/// </summary>
	public void LoadMainSceneFromAlreadyExistingAccount()
	{
		UserControl.cachedSaveFileOfCurrPlayer = null;
		HUDManager.instance.GetPopupPrefabWithName("MM_Existing_User").InstantHide();
		HUDManager.instance.GetPopupPrefabWithName("MM_Switch_User").InstantHide();
		LoadMainScene();
	}
}
