/*
 * Represents one saved account in the switch-account list. Play loads that user's save and starts
 * the main scene. Delete asks for confirmation through a yes/no dialog whose responder is this
 * button; on yes, it removes the user's files and rebuilds the list. UpdateUI reads saveData and
 * parentPopupSwitchAccounts, so both must be set before the row is enabled.
 */
using UnityEngine;

public class Button_SwitchUserItem : Button_RubberBandBase
{
    /// <summary>
    /// Excluded from Unity serialization, so it has to be assigned in code after the row is
    /// created.
    /// </summary>
    [System.NonSerialized]
    public GlobalStateSaveData saveData = null;
    public GameObject buttonPlay = null;
    public GameObject buttonDelete = null;
    public TextMesh labelDescription = null;
    public Popup_Switch_Accounts parentPopupSwitchAccounts = null;

    public override void ButtonRelease( string inAction )
    {
        switch( inAction )
        {
        case "Play":
            Popup_Switch_Accounts switchPopup = (Popup_Switch_Accounts)HUDManager.instance.GetPopupPrefabWithName( "MM_Switch_User" );
                // The switch popup is hidden at once, before the current user is replaced from
                // saveData and the main scene load begins.
                switchPopup.InstantHide();

                UserControl.SetCurrentUserDataFromSaveFile( saveData );
                Debug.LogWarning("**** Play with socialId="+UserControl.socialIdOfCurrentPlayer+" saveAlias="+ UserControl.saveAliasOfCurrentPlayer);
                MainMenuSceneControl mainMenu = (MainMenuSceneControl)SceneControl.GetSceneControl( TTScene.MainMenu );
                mainMenu.LoadMainScene();
            break;
        case "Delete":
            string strToShow;

                // The confirmation text depends on whether the account has any linked social
                // accounts.
                if(saveData.globalState.socialAccounts != null && saveData.globalState.socialAccounts.Count > 0)
                {
                    strToShow = LocalizationData.GetString( "4468" );
                }
                else
                {
                    strToShow = LocalizationData.GetString( "4469" );
                }

                Popup_YesNo_Dialog popup;
                popup = (Popup_YesNo_Dialog)HUDManager.instance.GetPopupPrefabWithName( "YesNo_Dialog" );

                // Literal backslash-n sequences in the localized string become real line breaks.
                strToShow = strToShow.Replace( "\\n", "\n" );

                popup.dialogText = strToShow;
                // The dialog is given this button as responder and "DeleteAccount" as the option.
                // The cases below handle that option with a Yes or No prefix.
                popup.yesNoOption = "DeleteAccount";
                popup.yesNoResponder = this;
                popup.isSequential = false;

            HUDManager.instance.ShowPopup( "YesNo_Dialog", false, true );
            break;

        case "YesDeleteAccount":
            Debug.Log("YesDeleteAccount");
            // Files are deleted by bvId. If that was the current player, the in-memory user data
            // is cleared as well.
            MonoSingletonNoCreate<SaveLoadManager>.instance.DeleteUserFiles( saveData.globalState.bvId );
            if( UserControl.bvIdOfCurrentPlayer == saveData.globalState.bvId )
            {
                UserControl.ClearAllUserData();
            }

            Popup_Switch_Accounts accountsPopup = (Popup_Switch_Accounts)HUDManager.instance.GetPopupPrefabWithName( "MM_Switch_User" );
                // The list is cleared and rebuilt. Edit mode is switched off once no accounts
                // remain, and then the popup redraws.
                accountsPopup.ClearButtons();
                accountsPopup.RefreshAccountButtons();

                if( accountsPopup.GetAccountCount() <= 0 )
                {
                    accountsPopup.editMode = false;
                }
                accountsPopup.UpdateUI();
            break;
        case "NoDeleteAccount":
            // Declining returns early, so it is the one action here that skips the base release.
            Debug.Log("NoDeleteAccount");
            //do nothing ... they chickened out
            return;
        }

        base.ButtonRelease( inAction );
    }

    public override void UpdateUI()
    {
        // An empty or null alias falls back to a fixed default name.
        string dispName = saveData.globalState.saveAlias;

        //make sure it is at least initialized
        if( string.IsNullOrEmpty( dispName ) )
        {
            dispName = "Fluffy Bunnyz";
        }

        // In edit mode the row offers only Delete; otherwise it offers only Play.
        if( parentPopupSwitchAccounts.editMode)
        {
            buttonDelete.SetActive( true );
            buttonPlay.SetActive( false );
        }
        else
        {
            buttonPlay.SetActive( true );
            buttonDelete.SetActive( false );
        }

        // SocialControl adjusts the name for HUDManager's maxNameLength before it is displayed.
        labelDescription.text = SocialControl.GetAdjustedSocialAlias( dispName, HUDManager.instance.maxNameLength );
    }
}
