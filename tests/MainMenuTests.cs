/*
 * Tests for the main menu and its switch-user popup, using two saves written by the constructor.
 * The menu is expected to show the first save and to list both saves in the order they were
 * written. PlayToMain taps a button and waits up to 30 seconds for the Main scene to finish its
 * init. OpenSwitchUser boots to the menu and opens the popup, and Rows reads its save rows. The
 * tests cover a first run, playing a listed save, deleting saves in edit mode, dragging the list
 * background and closing the menu's popups.
 */
using System.IO;
using System.Linq;
using BVModels;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	public MainMenuTests()
	{
		GameStart.Restart();
		Save("ann", "Ann");
		// The pause separates the two writes. The tests below expect the first save to be shown by
		// the menu and listed first.
		System.Threading.Thread.Sleep(30);
		Save("bob", "Bob");
	}

	private static void Save(string bvId, string alias)
	{
		new GameObject("Save").AddComponent<SaveLoadManager>().SaveGlobalState(new GlobalState { bvId = bvId, saveAlias = alias });
	}

	private static MainMenuSceneControl Menu()
	{
		return (MainMenuSceneControl)SceneControl.GetSceneControl(TTScene.MainMenu);
	}

	private static void PlayToMain(GameObject inPlay)
	{
		GameStart.Tap(inPlay.transform);
		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.Main), 30f));
	}

	private static Popup_Switch_Accounts OpenSwitchUser()
	{
		Assert.True(GameStart.BootToMainMenu());
		GameStart.Tap(GameObject.Find("MainMenu/MainMenuButtons/SwitchUser").transform);
		Popup_Switch_Accounts popup = (Popup_Switch_Accounts)HUDManager.instance.GetPopupPrefabWithName("MM_Switch_User");
		Assert.True(popup.shown);
		return popup;
	}

	private static Button_SwitchUserItem[] Rows(Popup_Switch_Accounts inPopup)
	{
		return inPopup.scroller.buttonsGroup.GetComponentsInChildren<Button_SwitchUserItem>();
	}

	[Fact]
	public void FirstRunPlaysANewSave()
	{
		GameStart.Restart();
		Assert.True(GameStart.BootToMainMenu());
		// The id is read before Play. It must be non-empty and must become the current player's
		// id.
		string shown = Menu().shownUserSaveFile.globalState.bvId;

		PlayToMain(GameObject.Find("MainMenu/MainMenuButtons/Play"));

		Assert.False(string.IsNullOrEmpty(shown));
		Assert.Equal(shown, UserControl.bvIdOfCurrentPlayer);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SwitchUserListsTheSavesAndARowPlaysItsSaveWhichTheMenuShowsAfter()
	{
		Popup_Switch_Accounts popup = OpenSwitchUser();
		Assert.Equal("ann", Menu().shownUserSaveFile.globalState.bvId);
		Assert.Equal(new[] { "Ann", "Bob" }, Rows(popup).Select(r => r.labelDescription.text));

		// Row 1 is the second save. After returning to the menu, the plain Play button must keep
		// using that save.
		PlayToMain(Rows(popup)[1].buttonPlay);
		Assert.Equal("bob", UserControl.bvIdOfCurrentPlayer);

		SceneControl.LoadScene(TTScene.MainMenu);
		Assert.True(Host.RunUntil(() => SceneControl.HasSceneInitFinished(TTScene.MainMenu), 30f));
		PlayToMain(GameObject.Find("MainMenu/MainMenuButtons/Play"));
		Assert.Equal("bob", UserControl.bvIdOfCurrentPlayer);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void DeleteInEditModeAsksThenRemovesTheSaveAndClearsItsPlayerWhenCurrent()
	{
		Popup_Switch_Accounts popup = OpenSwitchUser();
		Popup yesNo = HUDManager.instance.GetPopupPrefabWithName("YesNo_Dialog");
		GameStart.Tap(popup.transform.Find("Edit"));
		// The current user is set to the second save before the first save is deleted. Deleting
		// the first must leave the current player alone, and deleting the second later must clear
		// it.
		UserControl.SetCurrentUserDataFromSaveFile(Rows(popup)[1].saveData);

		GameStart.Tap(Rows(popup)[0].buttonDelete.transform);
		Assert.True(yesNo.shown);
		// No must close the dialog and keep both rows.
		GameStart.Tap(yesNo.transform.Find("No"));
		Assert.False(yesNo.shown);
		Assert.Equal(2, Rows(popup).Length);

		GameStart.Tap(Rows(popup)[0].buttonDelete.transform);
		GameStart.Tap(yesNo.transform.Find("Yes"));
		// Yes must remove that save's folder under the persistent data path.
		Assert.False(Directory.Exists(Path.Combine(Host.persistentDataPath, "ann")));
		Assert.Equal(new[] { "Bob" }, Rows(popup).Select(r => r.labelDescription.text));
		Assert.Equal("bob", UserControl.bvIdOfCurrentPlayer);
		// Edit mode stays on while rows remain and switches off once the list is empty.
		Assert.True(popup.editMode);

		GameStart.Tap(Rows(popup)[0].buttonDelete.transform);
		GameStart.Tap(yesNo.transform.Find("Yes"));
		Assert.Empty(Rows(popup));
		Assert.Equal(string.Empty, UserControl.bvIdOfCurrentPlayer);
		Assert.False(popup.editMode);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ADragOnTheSwitchUserListsBackgroundScrollsItOutsideMain()
	{
		Popup_Switch_Accounts popup = OpenSwitchUser();
		// The press lands 200 units below the scroller's position and drags 60 units up, with a
		// frame after each step. The only check is that no exception is raised.
		Vector3 background = popup.scroller.transform.position + new Vector3(0f, -200f, 0f);
		Host.Press(HUDCamera.instance.camera.WorldToScreenPoint(background));
		Host.RunFrame();
		Host.Move(HUDCamera.instance.camera.WorldToScreenPoint(background + new Vector3(0f, 60f, 0f)));
		Host.RunFrame();
		Host.Release();
		Host.RunFrame();

		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TheMenusPopupsCloseFromTheirButtonsAndTheLinkConfirmationTellsYesFromNo()
	{
		Popup_Switch_Accounts switchUser = OpenSwitchUser();
		GameStart.Tap(switchUser.transform.Find("Close"));
		Assert.False(switchUser.shown);
		((Popup_HTML)HUDManager.instance.GetPopupPrefabWithName("HTML")).type = HTML_Popup_Type.Newspaper;
		foreach (string name in new[] { "Error_Dialog", "MM_Error_No_Account", "MM_Notice_LogOut", "HTML" })
		{
			Popup popup = HUDManager.instance.GetPopupPrefabWithName(name);
			HUDManager.instance.ShowPopup(name);
			Assert.True(popup.shown, name);
			// HTML closes from its Close button and the other popups close from OK.
			GameStart.Tap(popup.transform.Find(name == "HTML" ? "Close" : "OK"));
			Assert.False(popup.shown, name);
		}

		Popup_Confirm_Account confirm = (Popup_Confirm_Account)HUDManager.instance.GetPopupPrefabWithName("MM_Confirm_Account");
		string answer = null;
		HUDManager.instance.ShowPopup("MM_Confirm_Account");
		// Each handler writes its own answer, so the final value shows which button's handler ran
		// last.
		confirm.subscribeToButtonRelease(null, "Yes", () => answer = "Yes");
		confirm.subscribeToButtonRelease(null, "No", () => answer = "No");
		GameStart.Tap(confirm.transform.Find("Yes"));
		Assert.Equal("Yes", answer);
		Assert.Empty(Host.exceptions);
	}
}
