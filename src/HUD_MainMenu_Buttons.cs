/*
 * Handles main-menu button actions: "SwitchUser" opens the account-switch popup and hides these
 * buttons, while "Play" makes the shown save file the current user before loading the main scene.
 */
using UnityEngine;

public class HUD_MainMenu_Buttons : ButtonResponder 
{
	public TextMesh labelUser;
	
	
	public override void ButtonRelease(string inAction)
	{
		switch (inAction) 
		{
		case "SwitchUser":
            Popup_Switch_Accounts popupSwitchAccounts = (Popup_Switch_Accounts) HUDManager.instance.GetPopupPrefabWithName("MM_Switch_User");
            HUDManager.instance.ShowPopup("MM_Switch_User", false, true);
            this.gameObject.SetActive(false);
            break;
        case "Play":
            MainMenuSceneControl mmc = (MainMenuSceneControl)SceneControl.GetSceneControl(TTScene.MainMenu);
            // With no save file, only an error is logged; the scene still loads with whatever user
            // data UserControl already holds.
            if (mmc.shownUserSaveFile == null)
            {
                Debug.LogError("*** null save file and user pressed play. This shouldn't be possible");   
            }
            else
            {
                UserControl.SetCurrentUserDataFromSaveFile(mmc.shownUserSaveFile);
            }
            Debug.LogWarning("**** Playing with saveAlias=" + UserControl.saveAliasOfCurrentPlayer + " socialId=" + UserControl.socialIdOfCurrentPlayer + " bvId=" + UserControl.bvIdOfCurrentPlayer);
            mmc.LoadMainScene();
                         
            break;
        }
	}
}
