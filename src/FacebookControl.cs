/*
 * Runs the game's Facebook features through the Facebook.Unity SDK: start-up, login, linking and
 * unlinking the player's account with a Facebook account, resuming an existing account, loading
 * the friend list into BuddyControl, loading profile pictures with a disk cache, sending app
 * invites and sharing images. Login is asynchronous. Callers push delegates onto the success and
 * failure stacks and call Login. LoginCallback then calls SetUserInfoAndRequestUserName, which
 * fetches the /me profile and runs those delegates. Server replies come back as dictionaries whose
 * "s" flag marks success. Profile pictures load one at a time: _loadingTextureSocialId marks the
 * load in flight, and later requests wait on a stack.
 */
using System;
using System.Collections.Generic;
using BVModels;
using System.IO;
using skCollisionDetectors;
using UnityEngine;
using System.Collections;
using MiniJSON;
using Facebook.Unity;

/// <summary>
/// Other code reaches it as the MonoSingletonNoCreate instance or through ISocialControl. Most
/// public entry points show the loading popup and then either act right away or subscribe
/// themselves to the login stacks and call Login.
/// </summary>
public class FacebookControl : MonoSingletonNoCreate<FacebookControl>, ISocialControl
{
	/// <summary>
	/// Set only when the /me Graph call succeeds and cleared by Logout, so null means no profile
	/// has been fetched for the current session. Several popup paths read its name and socialId
	/// directly.
	/// </summary>
	private SocialProfile _profile;
	/// <summary>
	/// Taken from AccessToken.CurrentAccessToken in SetUserInfoAndRequestUserName.
	/// </summary>
	public AccessToken accessToken;
	/// <summary>
	/// Despite the name, this holds the Facebook user id (accessToken.UserId), not a token string.
	/// Linking, loading and invites compare or copy it as that id.
	/// </summary>
	public String auth_token = string.Empty;
	/// <summary>
	/// The id sent to the server when linking or checking for an existing account. It is copied
	/// from auth_token right before those calls.
	/// </summary>
	public String socialId = string.Empty;
	/// <summary>
	/// Fallback friend list used whenever a fresh Graph fetch is skipped or fails. It is created
	/// lazily in ParseBuddiesFromCache and replaced with an empty list by PurgeBuddyCache.
	/// </summary>
	public List<CachedSocialBuddy> cachedBuddyList;
	/// <summary>
	/// Kept between PostBirthAnnouncement and PostImageSuccess, which hands it to the birth popup
	/// and then clears it.
	/// </summary>
	private BreedSpeciesDef _birthAnnouncementBreedSpeciesDef;
	private Texture2D _postImage;
	private string _imageComment;
	private HTML_Popup_Type _postImageType;
	/// <summary>
	/// Player id read from the server's existing-account reply. It waits here until the player
	/// confirms, and ConfirmExistingAccountYes consumes and clears it.
	/// </summary>
	private string potentialBvIdOnResumeExisting = string.Empty;
	/// <summary>
	/// Empty means no profile picture is loading. Otherwise it is the id now in flight, and the
	/// cache and download callbacks read it instead of taking a parameter.
	/// </summary>
	private string _loadingTextureSocialId = string.Empty;
	/// <summary>
	/// True from Login until LoginCallback runs. OnApplicationFocus reads it to tell that the SDK
	/// login screen took focus away.
	/// </summary>
	private bool _loggingIn;
	/// <summary>
	/// Success subscribers. Being a stack, they run newest first, and each Subscribe call skips a
	/// delegate that is already present.
	/// </summary>
	private Stack<delegateSocialWaitingForLogin> _callWaitingForLogin;
	/// <summary>
	/// Failure subscribers. ClearWaitForLoginSubscribers empties this stack together with the
	/// success stack.
	/// </summary>
	private Stack<delegateSocialWaitingForLogin> _callWaitingForLoginFail;
	/// <summary>
	/// The single pending large-picture request. While it is non-null, GetSocialAccountProfileImage
	/// answers any further caller with null at once.
	/// </summary>
	private delegateTextureLoaded _getSocialAccountProfileCallBack;
	/// <summary>
	/// Id of the pending large-picture request. isCurrentAccountProfileImage treats it like the
	/// linked account, so it gets the large size.
	/// </summary>
	private string _largeProfileSocialId;
	/// <summary>
	/// Ids waiting for a picture load. They are popped newest first, so the most recent request is
	/// served next.
	/// </summary>
	private Stack<string> _texturesToLoadBySocialId;

	public SocialProfile profile {
		get {return _profile;}
	}
			
	private void Start()
	{
		// Keeps the component alive across scene loads, so SDK and server callbacks that arrive
		// after a scene change still find it.
		DontDestroyOnLoad(this);
	}
	
	public override void InitFromSingleton()
	{				
		Debug.Log("Init From Singleton");
		// The component stays disabled until the SDK reports in OnInited.
		enabled = false;
		Debug.Log ("************************************************ FB.Init");
		FB.Init(OnInited, OnHideUnity);
	}
	
	public void OnApplicationFocus(bool focus)
	{
		// When the app regains focus while a login with subscribers is pending, the loading popup
		// is hidden and the flag cleared. The subscribers stay, so a later LoginCallback still
		// runs them.
		if(focus && _loggingIn && _callWaitingForLogin != null && _callWaitingForLogin.Count > 0)
		{
			Debug.Log("Facebook login screen was open when app focus was removed, so we are going to hide the loading popup");
			SocialControl.HideLoadingPopup();
			_loggingIn = false;
		}
	}
	
	public void SubscribeWaitForLogin(delegateSocialWaitingForLogin delegateFunction)
	{
		if(_callWaitingForLogin == null)
		{
			_callWaitingForLogin = new Stack<delegateSocialWaitingForLogin>();
		}
		// Contains compares delegates by target and method, so the same method on this instance is
		// stored only once per round.
		if(!_callWaitingForLogin.Contains(delegateFunction))
		{
			_callWaitingForLogin.Push(delegateFunction);
		}
	}

	public void SubscribeWaitForLoginFail(delegateSocialWaitingForLogin delegateFunction)
	{
		if(_callWaitingForLoginFail == null)
		{
			_callWaitingForLoginFail = new Stack<delegateSocialWaitingForLogin>();
		}
		if(!_callWaitingForLoginFail.Contains(delegateFunction))
		{
			_callWaitingForLoginFail.Push(delegateFunction);
		}
	}
	
	/// <summary>
	/// Runs every success subscriber once the profile has been fetched. With exactly one
	/// subscriber, it pops the delegate and clears both stacks before calling it, so a callback
	/// that subscribes again (ConfirmLinkYes, LoadAlreadyExisting, SendInvites) keeps its new
	/// subscription. With two or more, it calls them in stack order and clears afterwards.
	/// </summary>
	public void TriggerWaitForLogin()
	{
		Debug.Log("Waiting on login");
		
		if(_callWaitingForLogin != null && _callWaitingForLogin.Count > 0)
		{
			if(_callWaitingForLogin.Count < 2)
			{
				delegateSocialWaitingForLogin item = _callWaitingForLogin.Pop();
				ClearWaitForLoginSubscribers();
				item();
			}
			else
			{
				foreach(delegateSocialWaitingForLogin item in _callWaitingForLogin)
				{
					item();
				}
				ClearWaitForLoginSubscribers();
			}
		}
	}
	
	/// <summary>
	/// Same pattern as TriggerWaitForLogin, but for failure subscribers. Because it clears both
	/// stacks, a failed login also drops every pending success callback.
	/// </summary>
	public void TriggerWaitForLoginFail()
	{
		if(_callWaitingForLoginFail != null && _callWaitingForLoginFail.Count > 0)
		{
			if(_callWaitingForLoginFail.Count < 2)
			{
				delegateSocialWaitingForLogin item = _callWaitingForLoginFail.Pop();
				ClearWaitForLoginSubscribers();
				item();
			}
			else
			{
				foreach(delegateSocialWaitingForLogin item in _callWaitingForLoginFail)
				{
					item();
				}
				ClearWaitForLoginSubscribers();
			}
		}
	}

	public void ClearWaitForLoginSubscribers()
	{
		if(_callWaitingForLogin != null)
		{
			_callWaitingForLogin.Clear();	
		}
		if(_callWaitingForLoginFail != null)
		{
			_callWaitingForLoginFail.Clear();	
		}
	}
	
	/// <summary>
	/// If the SDK already has a session, Login calls LoginCallback directly, which still fetches
	/// /me. So the confirmation popup always appears only after a fresh profile is loaded.
	/// </summary>
	public void LinkAccount()
	{
		SocialControl.ShowLoadingPopup();
		
		SubscribeWaitForLogin(AskForLinkConfirmation);
		Login();

		Debug.Log("*|-* FB.CONTROL ----------------------- ");
	}
	
	/// <summary>
	/// Runs as the login subscriber. It shows the link confirmation with the profile's adjusted
	/// alias and id. If the popup prefab or the profile is missing, it only logs, and the loading
	/// popup has already been hidden.
	/// </summary>
	private void AskForLinkConfirmation()
	{
		SocialControl.HideLoadingPopup();
		
		Debug.Log("Return from Hide");
		Popup_Confirm_Account popup = (Popup_Confirm_Account)HUDManager.instance.GetPopupPrefabWithName("MM_Confirm_Account");
		if(popup != null)
		{
			if(_profile != null)
			{
				popup.SetupPopup("fb", SocialControl.GetAdjustedSocialAlias(_profile.name), _profile.socialId, null, ConfirmAccountPopupType.LinkAccount);
			
				popup.subscribeToButtonRelease(this, "No", ConfirmLinkNo);
				popup.subscribeToButtonRelease(this, "Yes", ConfirmLinkYes);
				
				HUDManager.instance.ShowPopup("MM_Confirm_Account");
			}
			else
			{
				Debug.Log("Profile == NULL");
			}			
		}
		else
		{
			Debug.Log("Pop Up = NULL");
		}
	}
	
	private void ConfirmLinkYes()
	{
		SocialControl.ShowLoadingPopup();
		
		if(FB.IsLoggedIn)
		{
			// auth_token holds the user id, so the account is linked under the Facebook user id.
			socialId = auth_token;
			
			Debug.Log("*|-* FB.CONTROL -  Tie Facebook to socialId : " + socialId);
			
			// Local save states are written to disk before the server call that changes which
			// account they belong to.
			MonoSingleton<DataStateControl>.instance.flushSaveStatesToDisk();
			MonoSingletonNoCreate<NetworkControl>.instance.linkAccountToSocial("fb", socialId, _profile.name, LinkAccountReturn, LinkAccountFail);
		}
		else
		{
			Debug.Log("*|-* FB.CONTROL -  NOT logged in");
			
			// The method subscribes itself, so after login it runs again and takes the logged-in
			// branch.
			SubscribeWaitForLogin(ConfirmLinkYes);
			Login();
		}
		
		Debug.Log("*|-* FB.CONTROL ----------------------- ");
	}
	
	/// <summary>
	/// Declining to link logs out of Facebook, after a notice popup, so the next attempt starts
	/// with a new login.
	/// </summary>
	private void ConfirmLinkNo()
	{
		Debug.Log("THEY DONT WANT TO LINK,  good try tho!");
		Popup_Notice_LogOut popUp = (Popup_Notice_LogOut)HUDManager.instance.GetPopupPrefabWithName("MM_Notice_LogOut");
		popUp.socialAccountType = "fb";
		HUDManager.instance.ShowPopup("MM_Notice_LogOut");
		Logout();
	}
	
	/// <summary>
	/// Handles the server reply to linkAccountToSocial. A missing or false "s" flag goes to
	/// LinkAccountFail. Success needs three things: the "lpTa" key, a local check that the fb
	/// account now carries socialId, and the OK dialog prefab. Only then is player info updated,
	/// saves flushed, the UI refreshed and a "Register" app event logged in the prod environment.
	/// </summary>
	private void LinkAccountReturn(object dataObj = null, string binary = "")
	{
		Debug.LogWarning("FB LinkAccountReturn()");
		SocialControl.HideLoadingPopup();
		Dictionary<string,object> dataDictionary = (Dictionary<string,object>)dataObj;
		
		if(!dataDictionary.ContainsKey("s") || !(bool)dataDictionary["s"])
		{
			LinkAccountFail(dataObj, string.Empty);
			return;
		}
		
		if(dataDictionary.ContainsKey("lpTa"))
		{	
			Debug.LogError("tieLocalAccountToSocialReturn  =  socialId:" + socialId);

			// If this check passes but the OK dialog prefab is missing, control falls through to
			// the generic warning at the end.
			if(UserControl.VerifySocialAccount("fb", socialId))
			{
				(GlobalDataControl.instance.dataManager as GlobalDataManager).updatePlayerInfo();
				
				MonoSingleton<DataStateControl>.instance.flushSaveStatesToDisk();
				
				Popup_OK_Dialog popUp = (Popup_OK_Dialog)HUDManager.instance.GetPopupPrefabWithName("OK_Dialog");
				
				if(popUp != null)
				{
					string msg = LocalizationData.Format("4461", "Facebook");
					
					popUp.UpdateTitle(LocalizationData.GetString("4460"));
					popUp.dialogText = msg;
					
					popUp.okReleasedCallBack = OnLinkSuccessOkTapped;
					HUDManager.instance.ShowPopup("OK_Dialog");		
					SocialControl.RefreshAccountSettingsPopupUI();
					SocialControl.RefreshBuddyListPopupUI();
					
					MonoSingleton<DataStateControl>.instance.flushLatestSaveStates();
										
					if(ConfControl.Environment == "prod")
					{
						FB.LogAppEvent("Register");
					}
					return;
				}
			}
			else
			{
				Debug.Log("** link failure 1");
				SocialControl.ShowWarningPopup(	LocalizationData.GetString("4447"), OnLinkFailureOkTapped);
				return;
			}
		}

		Debug.Log("** link failure 2");
		SocialControl.ShowWarningPopup(	LocalizationData.GetString("4447"), OnLinkFailureOkTapped);
	}
	
	/// <summary>
	/// Also reached from LinkAccountReturn with the same dictionary. A "fR" reply code of "sALifAe"
	/// gets a message built with the profile alias, and every other failure gets the generic
	/// warning. Both paths hide the loading popup first.
	/// </summary>
	private void LinkAccountFail(object dataObj = null, string binary = "")
	{
		Debug.LogWarning("FB LinkAccountFail()");
		SocialControl.HideLoadingPopup();
		
		Dictionary<string,object> dataDictionary = (Dictionary<string,object>)dataObj;
		
		if(dataDictionary.ContainsKey("fR") && dataDictionary["fR"].ToString() == "sALifAe")
		{
			Debug.Log("** link failure: social account already being used!");
			SocialControl.ShowWarningPopup(	LocalizationData.Format("4486", SocialControl.GetAdjustedSocialAlias(_profile.name), LocalizationData.GetString("4272")), OnLinkFailureOkTapped);
		}
		else
		{
			SocialControl.ShowWarningPopup(	LocalizationData.GetString("4447"), OnLinkFailureOkTapped);	
		}
	}	

	/// <summary>
	/// After the player closes the success dialog, the friend list is requested straight from the
	/// Graph API, without a login check, and the link quest is completed.
	/// </summary>
	private void OnLinkSuccessOkTapped()
	{
		Debug.Log("OnLinkSuccessOkTapped, Your Facebook account is now tied, OnLinkSuccessOkTapped()");
		RequestFriendsThroughAPI();
		MonoSingleton<QuestData>.instance.CompleteFacebookLinkQuest();
	}
	
	private void OnLinkFailureOkTapped()
	{
		Debug.LogError("OnLinkFailureOkTapped, THERE WAS AN ERROR TYIING YOUR ACCOUNT TO FACEBOOK !!!!!");
	}

	
	/// <summary>
	/// Opens the confirmation only when the stored fb social account has a non-empty id. Otherwise
	/// it only logs errors.
	/// </summary>
	public void UnLinkAccount()
	{
		SocialAccount socialAccount = UserControl.GetSocialAccountByType("fb");
		if(socialAccount != null && !String.IsNullOrEmpty(socialAccount.socialId))
		{
			AskForUnLinkConfirmation();
		}
		else
		{
			Debug.LogError("USERCONTROL.socialAccounts in bad state... trying to unlink facebook but there is no facebook account");
			Debug.LogError("USERCONTROL.socialAccounts in bad state... trying to unlink facebook but there is no facebook account");
			Debug.LogError("USERCONTROL.socialAccounts in bad state... trying to unlink facebook but there is no facebook account");
		}
	}
	
	private void AskForUnLinkConfirmation()
	{
		Debug.Log("** AskForUnLinkConfirmation");
		Popup_Confirm_Account popup = (Popup_Confirm_Account)HUDManager.instance.GetPopupPrefabWithName("MM_Confirm_Account");

		// The alias comes from the stored account, and the id comes from the live profile, or an
		// empty string if none is loaded.
		popup.SetupPopup("fb", UserControl.GetSocialAccountAliasByType("fb"), _profile == null ? string.Empty : _profile.socialId, null, ConfirmAccountPopupType.UnLinkAccount);
		
		popup.subscribeToButtonRelease( this, "No", ConfirmUnLinkNo);
		popup.subscribeToButtonRelease( this, "Yes", ConfirmUnLinkYes);
		
		HUDManager.instance.ShowPopup("MM_Confirm_Account");
	}
	
	/// <summary>
	/// Shows the loading popup, then checks the stored account again before asking the server to
	/// unlink it.
	/// </summary>
	private void ConfirmUnLinkYes()
	{
		Debug.Log("*|-* FB.CONTROL - ConfirmUnLinkYes");
		SocialControl.ShowLoadingPopup();
		
		SocialAccount socialAccount = UserControl.GetSocialAccountByType("fb");
		
		if(socialAccount != null && !String.IsNullOrEmpty(socialAccount.socialId))
		{
			MonoSingletonNoCreate<NetworkControl>.instance.unlinkSocialAccount("fb", socialAccount.socialId, UnLinkAccountReturn, UnLinkAccountFail);
		}
		else
		{
			Debug.LogError("USERCONTROL.socialAccounts in bad state... trying to unlink facebook but there is no facebook account");
		}
	}

	private void ConfirmUnLinkNo()
	{
		Debug.Log("*|-* FB.CONTROL - ConfirmUnLinkNo");
	}
	
	/// <summary>
	/// Handles the unlink reply. Once "s" is true, the buddy cache is purged, and then one of two
	/// success shapes is expected. With both "sAtTloc" and "sAtnLoc", the server sent a new local
	/// account, and the player is switched to its id. With "sAtUn" equal to "fb", success only
	/// requires that the local fb account no longer verifies. Anything else shows the 4449 warning.
	/// </summary>
	private void UnLinkAccountReturn(object dataObj = null, string binary = "")
	{
		Debug.LogWarning("FB UnLinkAccountReturn()");
		SocialControl.HideLoadingPopup();
		Dictionary<string,object> dataDictionary = (Dictionary<string,object>)dataObj;
		
		if(!dataDictionary.ContainsKey("s") || !(bool)dataDictionary["s"])
		{
			UnLinkAccountFail(dataObj, string.Empty);
			return;
		}

		PurgeBuddyCache();
		
		if(dataDictionary.ContainsKey("sAtTloc") && dataDictionary.ContainsKey("sAtnLoc"))
		{
			Debug.LogError("unlink unlink unlink - convert to local");
			
			Dictionary<string,object> newLocalAccount = dataDictionary["sAtnLoc"] as Dictionary<string,object>;
			String oldBvId = UserControl.bvIdOfCurrentPlayer;
			// The "pId" value is URL-unescaped and then passed through ServerData.DeProcess. A
			// result that is blank after Trim leads to the warning branch.
			String newBvId = ServerData.DeProcess(WWW.UnEscapeURL(newLocalAccount["pId"].ToString()));
			
			Debug.Log("tieLocalAccountToSocialReturn  =  oldBvId:" + oldBvId + "  |  newBvId:" + newBvId);

			if(newBvId.Trim() != String.Empty)
			{
				UserControl.SwitchFromSocialToLocalOnlyAccount(newBvId);
				
				MonoSingletonNoCreate<BatchManagerControl>.instance.switchBvId(newBvId);
				
				// oldBvId was captured before the switch, so this deletes the previous player's
				// save folder under basePath, not the new one. Save states are flushed after the
				// deletion.
				MonoSingletonNoCreate<SaveLoadManager>.instance.deleteDirectory( MonoSingletonNoCreate<SaveLoadManager>.instance.basePath + oldBvId, true);
				
				MonoSingleton<DataStateControl>.instance.flushSaveStatesToDisk();
				
				Popup_OK_Dialog popUp = (Popup_OK_Dialog)HUDManager.instance.GetPopupPrefabWithName("OK_Dialog");
				
				if(popUp != null)
				{
					popUp.UpdateTitle(LocalizationData.GetString("4444"));
					popUp.dialogText = LocalizationData.Format("4446", LocalizationData.GetString("4272"));
					popUp.buttonText = LocalizationData.GetString("4190");
					HUDManager.instance.ShowPopup("OK_Dialog");
				}
				
				SocialControl.RefreshAccountSettingsPopupUI();
			}
			else
			{
				SocialControl.ShowWarningPopup(LocalizationData.GetString("4447"), UnlinkFail);
			}
		}
		else if(dataDictionary.ContainsKey("sAtUn") && dataDictionary["sAtUn"].ToString() == "fb")
		{
			// The server said fb was unlinked, so the local record must no longer verify. If it
			// still does, the player gets a warning instead of the success dialog.
			if(!UserControl.VerifySocialAccount("fb"))
			{
				Popup_OK_Dialog popUp = (Popup_OK_Dialog)HUDManager.instance.GetPopupPrefabWithName("OK_Dialog");	
				
				if(popUp != null)
				{
					popUp.UpdateTitle(LocalizationData.GetString("4444"));
					popUp.dialogText = LocalizationData.Format("4448", LocalizationData.GetString("4272"));
					popUp.buttonText = LocalizationData.GetString("4190");
					HUDManager.instance.ShowPopup("OK_Dialog");
				}
				
				MonoSingleton<DataStateControl>.instance.flushSaveStatesToDisk();
				SocialControl.RefreshAccountSettingsPopupUI();
			}
			else
			{
				Debug.LogError("ERROR ERROR THE users social accounts still has FACEBOOK even tho we unlinked it :( ");
				SocialControl.ShowWarningPopup(LocalizationData.GetString("4447"));	
			}
		}
		else
		{
			SocialControl.ShowWarningPopup(LocalizationData.GetString("4449"), UnlinkFail);
		}
	}
	
	private void UnLinkAccountFail(object dataObj = null, string binary = "")
	{
		Debug.LogWarning("FB UnLinkAccountFail()");
		SocialControl.HideLoadingPopup();
		SocialControl.ShowWarningPopup(LocalizationData.GetString("4449"));
	}
	
	private void UnlinkFail()
	{
		Debug.LogError("THERE WAS AN ERROR Unlinking YOUR ACCOUNT FROM FACEBOOK !!!!!");
	}
	
	/// <summary>
	/// If already logged in, it asks the server whether an account exists for this Facebook id. If
	/// not, it subscribes itself and logs in, so the same method runs again once the profile is
	/// loaded.
	/// </summary>
	public void LoadAlreadyExisting()
	{
		Debug.Log(String.Empty);
		Debug.Log("*|-* FB.CONTROL - loadAlreadyExisting() ");
		SocialControl.ShowLoadingPopup();
		
		if(FB.IsLoggedIn)
		{
			socialId = auth_token;
			Debug.Log("*|-* FB.CONTROL -  alredy logged in : " + socialId);
			MonoSingletonNoCreate<NetworkControl>.instance.doesSocialAccountExist("fb", socialId, DoesAlreadyExistReturn, DoesAlreadyExistFail);					
		}
		else
		{
			Debug.Log("*|-* FB.CONTROL -  NOT logged in");
			
			SubscribeWaitForLogin(LoadAlreadyExisting);
			Login();
		}

		Debug.Log("*|-* FB.CONTROL ----------------------- ");
	}
	
	/// <summary>
	/// Handles the existing-account check. Once "s" is true, the "r" code decides the outcome.
	/// "sAnE" shows the no-account popup and logs out. "sAaE" together with "stST" may lead to a
	/// resume confirmation. Every other case, including an "sAaE" reply without a usable player id,
	/// goes to DoesAlreadyExistFail.
	/// </summary>
	private void DoesAlreadyExistReturn(object dataObj = null, string binary = "")
	{
		Debug.Log(String.Empty);
		Debug.LogWarning(" doesAlreadyExistReturn() ********** ");
		SocialControl.HideLoadingPopup();
		Dictionary<string,object> dataDictionary = (Dictionary<string,object>)dataObj;
		
		if(!dataDictionary.ContainsKey("s") || !(bool)dataDictionary["s"])
		{
			DoesAlreadyExistFail(dataObj, string.Empty);
			return;
		}
		
		// "r" is read without a ContainsKey check, unlike "s".
		if(dataDictionary["r"].ToString () == "sAnE")
		{
			Popup_Error_No_Account popUp = (Popup_Error_No_Account)HUDManager.instance.GetPopupPrefabWithName("MM_Error_No_Account");
			popUp.socialAccountType = "fb";
			popUp.socialAccountId = _profile.socialId;
			
			popUp.subscribeToPopupClose(this, CloseErrorNoAccount);
			
			HUDManager.instance.ShowPopup("MM_Error_No_Account", false, true);
			
			Logout();
		}
		else if(dataDictionary["r"].ToString () == "sAaE" && dataDictionary.ContainsKey("stST"))
		{				
			// The "stST" string is URL-unescaped and then decoded by SocialTTIdentity.DeProcess
			// into a dictionary. Only its ConstantDef.BV_ID entry is used.
			Dictionary<string, string> stidDict = SocialTTIdentity.DeProcess(WWW.UnEscapeURL((string)dataDictionary["stST"]));
					
			if(stidDict != null && stidDict.ContainsKey(ConstantDef.BV_ID))
			{
				// Stored in the field because the confirmation arrives later, through the popup's
				// Yes button.
				potentialBvIdOnResumeExisting = stidDict[ConstantDef.BV_ID];
						
				if(!String.IsNullOrEmpty(potentialBvIdOnResumeExisting))
				{					
					Popup_Confirm_Account popup = (Popup_Confirm_Account)HUDManager.instance.GetPopupPrefabWithName("MM_Confirm_Account");

					popup.SetupPopup("fb", SocialControl.GetAdjustedSocialAlias(_profile.name), _profile.socialId, null, ConfirmAccountPopupType.LoadExisting);
					
					popup.subscribeToButtonRelease( this, "No", ConfirmExistingAccountNo);
					popup.subscribeToButtonRelease( this, "Yes", ConfirmExistingAccountYes);
					
					HUDManager.instance.ShowPopup("MM_Confirm_Account", false, true);
					return;
				}
			}
			DoesAlreadyExistFail(dataObj, string.Empty);	
		}
		else
		{
			DoesAlreadyExistFail(dataObj, string.Empty);
		}
	}
	
	private void ConfirmExistingAccountNo()
	{
		// Declining the resume logs out after a notice popup.
		Popup_Notice_LogOut popUp = (Popup_Notice_LogOut)HUDManager.instance.GetPopupPrefabWithName("MM_Notice_LogOut");
		popUp.socialAccountType = "fb";
		HUDManager.instance.ShowPopup("MM_Notice_LogOut", false, true);
		Logout();
	}
	
	private void ConfirmExistingAccountYes()
	{
		// Makes the resumed account the current player, then clears the pending id so a later
		// reply cannot be applied twice.
		UserControl.bvIdOfCurrentPlayer = potentialBvIdOnResumeExisting;
		potentialBvIdOnResumeExisting = string.Empty;							
		UserControl.socialAccountTypeOfCurrentPlayer = "fb";
		UserControl.socialIdOfCurrentPlayer = socialId;
		
		MainMenuSceneControl control = (MainMenuSceneControl)SceneControl.GetSceneControl(TTScene.MainMenu);
		control.LoadMainSceneFromAlreadyExistingAccount();
		// The loading flag is set after the scene load call returns.
		UserControl.isLoadingExistingSocialAccountFromServer = true;
	}

	public void DoesAlreadyExistFail(object dataObj = null, string binary = "")
	{	
		Debug.LogError("doesAlreadyExistFAIL() ********** ");
		SocialControl.HideLoadingPopup();
		SocialControl.ShowWarningPopup(LocalizationData.GetString("4447"));
	}
	
	private void CloseConfirmAccount()
	{
		Debug.LogWarning(" ** closeConfirmAccount() ** ");
	}
	
	private void CloseErrorNoAccount()
	{
		Debug.LogWarning(" ** closeErrorNoAccount() ** ");
	}
	
	public bool IsLoggedIn()
	{
		return FB.IsLoggedIn;
	}
	
	// Resets profile so next call loads new data.
	private void Logout()
	{
		FB.LogOut();
		_profile = null;
	}

	/// <summary>
	/// Sets _loggingIn first, so OnApplicationFocus can see the login in progress. If a session
	/// already exists, LoginCallback runs synchronously with null, and the subscribers fire only
	/// after the /me request returns.
	/// </summary>
	private void Login()
	{
		_loggingIn = true;
		
		if(!FB.IsLoggedIn)
		{	
			// Requests the public profile, friend list and email read permissions.
			List<string> perms = new List<string>() {"public_profile", "user_friends", "email"};
			FB.LogInWithReadPermissions(perms, LoginCallback);
		}
		else
		{
			LoginCallback(null);
		}	
	}
	
	/// <summary>
	/// The result object is not read. Success is decided only by FB.IsLoggedIn. On failure, the
	/// loading popup is hidden, a logout notice is shown, the session is cleared, the existing-user
	/// popup is hidden and the failure subscribers run, which also clears the success subscribers.
	/// </summary>
	private void LoginCallback(ILoginResult result)
	{
		_loggingIn = false;
		
		if(FB.IsLoggedIn)
		{
			Debug.Log ("**** Logged in with userId=" + AccessToken.CurrentAccessToken.UserId + " **** ");
			SetUserInfoAndRequestUserName();
		}
		else
		{	
			SocialControl.HideLoadingPopup();
			
			Popup_Notice_LogOut popUp = (Popup_Notice_LogOut)HUDManager.instance.GetPopupPrefabWithName("MM_Notice_LogOut");
			popUp.socialAccountType = "fb";
			// The third argument passes whether the splash screen is currently shown.
			HUDManager.instance.ShowPopup("MM_Notice_LogOut", false, SplashScreen.instance.IsShown());
			Logout();
			
			Debug.Log ("**** User cancelled login ****");

			// Close Existing User Pop Up if Open.
			Popup_Existing_User existPopup = (Popup_Existing_User)HUDManager.instance.GetPopupPrefabWithName("MM_Existing_User");
			existPopup.Hide();			
			TriggerWaitForLoginFail();
		}
	}

	/// <summary>
	/// Decides between a fresh fetch and the cached list. It refetches when forced, when at most 1
	/// second has elapsed since the "FacebookBuddyListExpire" time, or when at least
	/// BuddyControl.FULL_LIST_EXPIRE_TIME seconds have elapsed. An elapsed value of exactly that
	/// constant therefore refetches. Players without a verified fb account get an empty list.
	/// </summary>
	public void RequestBuddyList(bool forceNoCache = false)
	{		
		if(UserControl.VerifySocialAccount("fb"))
		{
			DateTime lastCacheUpdate = MonoSingleton<DataStateControl>.instance.UpdateTimeElapsedPlayerPref("FacebookBuddyListExpire");
			double elapsed = EpochUtils.getNowUTCSeconds() - EpochUtils.getSeconds(lastCacheUpdate);
			
			if(forceNoCache || elapsed <= 1 || elapsed >= BuddyControl.FULL_LIST_EXPIRE_TIME)
			{
				Debug.Log("Get the normal way");
				// Both outcomes are subscribed. Whichever stack runs, the trigger clears the
				// other, so only one of the two callbacks fires.
				SubscribeWaitForLogin(RequestBuddyListSuccess);
				SubscribeWaitForLoginFail(RequestBuddyListFailure);

				Login();
			}
			else
			{
				Debug.Log("Get from cache");
				ParseBuddiesFromCache();
			}
		}
		else
		{
			MonoSingleton<BuddyControl>.instance.facebookBuddies = new List<FacebookPlayerObj>();	
		}
	}
	
	private void RequestBuddyListSuccess()
	{
		Debug.Log("FB.RequestBuddyListSuccess() :) " + socialId);
		// The session must match the Facebook id recorded for this player. Otherwise the cached
		// list is used instead of another user's friends.
		if(IsLoggedIn() && UserControl.VerifySocialAccount("fb", socialId))
		{
			Debug.LogWarning("pass get friends");
			GetFriends();
		}
		else
		{
			Debug.LogWarning("fail use cache");
			ParseBuddiesFromCache();
		}
	}
	
	private void RequestBuddyListFailure()
	{
		Debug.Log("FB.RequestBuddyListFailure() :( ");
		ParseBuddiesFromCache();
	}
	
	/// <summary>
	/// Only one large-picture request may be pending, and a second caller immediately gets null.
	/// Recording the id makes the loader treat it as large, and it is cleared when BuddyImageLoaded
	/// delivers the result.
	/// </summary>
	public void GetSocialAccountProfileImage(delegateTextureLoaded callBack, String socialId)
	{
		if(_getSocialAccountProfileCallBack == null) // no load in progress
		{
			_getSocialAccountProfileCallBack = callBack;
			_largeProfileSocialId = socialId;
			LoadBuddyImage(socialId);
		}
		else
		{
			callBack(null);
		}
	}

	private void PurgeBuddyCache()
	{
		Debug.Log("Facebook purge buddy cache");
		
		// Replaces the list rather than clearing it, then asks BuddyControl to drop its own
		// Facebook cache.
		cachedBuddyList = new List<CachedSocialBuddy>();
		
		MonoSingleton<BuddyControl>.instance.PurgeFacebookCacheList();
	}
	
	/// <summary>
	/// Builds FacebookPlayerObj entries from the cached id and alias pairs and replaces
	/// BuddyControl's list. An empty cache yields an empty list.
	/// </summary>
	public void ParseBuddiesFromCache()
	{		
		if(cachedBuddyList == null)
		{
			cachedBuddyList = new List<CachedSocialBuddy>();
		}
		
		List<FacebookPlayerObj> parsedBuddies = new List<FacebookPlayerObj>();

		foreach(CachedSocialBuddy item in cachedBuddyList)
		{
			parsedBuddies.Add(new FacebookPlayerObj(item.socialId, item.alias));
		}

		Debug.Log("FacebookControl.ParseBuddiesFromCache() " + parsedBuddies.Count);
		MonoSingleton<BuddyControl>.instance.facebookBuddies = parsedBuddies;
	}
	
	// Callback Functions
	private void OnPosted(string data)
	{
		Debug.LogError("**** POSTED ****");
	}


	private void OnInited()
	{
		enabled = true;

		// For Instagram: dont call ActivateApp if we are on iOS 4.0.3 or 4.0.4 since Instagram has a bug that reroutes to the App Store
		if(!SystemInfo.operatingSystem.Contains("4.0.3") && !SystemInfo.operatingSystem.Contains("4.0.4") && ConfControl.Environment == "prod")
		{
			FB.ActivateApp();
		}

		// A session that survived from an earlier run gets its profile loaded straight away, which
		// also runs any subscribers already waiting.
		if(FB.IsLoggedIn)
		{
			SetUserInfoAndRequestUserName();
		}
	}
	
	/// <summary>
	/// Freezes game time while SDK UI covers the game and restores normal speed when the game is
	/// shown again.
	/// </summary>
	private void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown) 
		{
			Time.timeScale = 0;
		} 
		else 
		{
			Time.timeScale = 1;
		}
	}
	
	private void SetUserInfoAndRequestUserName()
	{
		accessToken = AccessToken.CurrentAccessToken;	
		// auth_token and socialId both receive the user id.
		auth_token = accessToken.UserId;
		socialId = accessToken.UserId;
		
		Debug.Log("Set User Info And Request User Name - Token: " + auth_token + " ID: " + socialId);
		
		// Only id, first_name and last_name are requested, which is what SocialProfile is built
		// from here.
		FB.API("/me?fields=id,first_name,last_name", HttpMethod.GET, SetUserInfoAndRequestUserNameCallBack);
	}
	
	/// <summary>
	/// With no error and a result dictionary, it builds the profile, updates the stored alias and
	/// runs the success subscribers. An error runs the failure subscribers. With no error but a
	/// null dictionary, neither set runs, and the final clear drops them.
	/// </summary>
	private void SetUserInfoAndRequestUserNameCallBack(IGraphResult response) 
	{	
		if(String.IsNullOrEmpty(response.Error)) 
		{
			if(response.ResultDictionary != null)
			{
				foreach (string key in response.ResultDictionary.Keys)
				{
					Debug.Log("Key: " + key + " " + response.ResultDictionary[key].ToString());
				}
				
				Debug.Log ("******** SET PROFILE ********");
				
				_profile = new SocialProfile("fb", response.ResultDictionary);
				
				Debug.Log("Profile Name: " + _profile.name);
				Debug.Log("Profile ID: " + profile.socialId);

				UserControl.UpdateAliasOfSocialAccount("fb", _profile.name, _profile.socialId);
				
				TriggerWaitForLogin();
			}
		}
		else 
		{
			TriggerWaitForLoginFail();
		}
		
		ClearWaitForLoginSubscribers();
	}
	
	/// <summary>
	/// The same already-logged-in or subscribe-and-login pattern used by the other entry points.
	/// </summary>
	public void GetFriends()
	{
		if(FB.IsLoggedIn)
		{
			Debug.Log("*|-* FB.CONTROL - LOGGED IN");
			RequestFriendsThroughAPI();
		}
		else
		{
			Debug.Log("*|-* FB.CONTROL -  NOT logged in");
			
			SubscribeWaitForLogin(RequestFriendsThroughAPI);
			Login();
		}

		Debug.Log("*|-* FB.CONTROL ----------------------- ");
	}
	
	private void RequestFriendsThroughAPI()
	{
		FB.API("/me?fields=friends.fields(first_name,last_name,id)", HttpMethod.GET, GetFriendsCallBack);
	}
	
	/// <summary>
	/// A Graph error falls back to the cached list. Otherwise the raw JSON is deserialized by
	/// FBUtil and handed to ParseFacebookFriends.
	/// </summary>
	private void GetFriendsCallBack(IGraphResult response) 
	{
		if(!String.IsNullOrEmpty(response.Error)) 
		{
			ParseBuddiesFromCache();
			Debug.Log("Get Friends Callback - Error: " + response.Error);
		}
		else
		{
			ParseFacebookFriends(FBUtil.DeserializeJSONFriends(response.RawResult));
		}
	}
	
	/// <summary>
	/// Each key and value pair is wrapped in a one-entry dictionary for the FacebookPlayerObj
	/// constructor. BuddyControl's list is replaced as a whole, so an empty input clears it.
	/// </summary>
	private void ParseFacebookFriends(IDictionary<string, object> friendList)
	{
		Debug.LogWarning("FACEBOOK - parse api buddies : " + friendList.Count);

		List<FacebookPlayerObj> parsedBuddies = new List<FacebookPlayerObj>();			
		
		foreach(string key in friendList.Keys)
		{
			Debug.Log("Friend Key: " + key);
			Debug.Log("Friend: " + friendList[key]); 
			
			Dictionary<string, object> friendEntry = new Dictionary<string, object>();
			friendEntry.Add(key, friendList[key]);
			
			FacebookPlayerObj buddy = new FacebookPlayerObj(friendEntry);
			
			parsedBuddies.Add(buddy);					
		}		
		
		MonoSingleton<BuddyControl>.instance.facebookBuddies = (parsedBuddies);
	}

	private void ParseFacebookFriends(List<object> friendList)
	{
		Debug.LogWarning("FACEBOOK - parse api buddies : " + friendList.Count);
		
		List<FacebookPlayerObj> parsedBuddies = new List<FacebookPlayerObj>();			
		
		foreach(object item in friendList)
		{
			// Elements that are not dictionaries reach the constructor as null through the as
			// cast.
			FacebookPlayerObj buddy = new FacebookPlayerObj(item as Dictionary<string,object>);			
			parsedBuddies.Add(buddy);					
		}		
		
		MonoSingleton<BuddyControl>.instance.facebookBuddies = (parsedBuddies);	
	}

	/// <summary>
	/// Because &amp;&amp; binds tighter than ||, this is true when the linked fb account's id
	/// matches, or when the id equals the pending large-picture id. That decides both the cache
	/// file suffix and the download size.
	/// </summary>
	private bool isCurrentAccountProfileImage(string socialId)
	{
		SocialAccount socialAccount = UserControl.GetSocialAccountByType("fb");
		if(socialAccount != null && socialAccount.socialId == socialId || _largeProfileSocialId == socialId)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Builds the cache file path as the persistent data folder, a profilePhotos folder, then the
	/// id, an underscore and a size suffix with a .png extension. For example, id 123 gives
	/// 123_large.png for the linked account and 123_small.png for a buddy.
	/// </summary>
	private string CreateProfileImageCachePath(string socialId)
	{
		string sizeSuffix = (isCurrentAccountProfileImage(socialId) ? "large" : "small");
		
		string path = Application.persistentDataPath+MonoSingletonNoCreate<SaveLoadManager>.instance._dirSlash+"profilePhotos"+MonoSingletonNoCreate<SaveLoadManager>.instance._dirSlash;
		
		// Collapses a doubled product folder segment into a single one.
		path = path.Replace(MonoSingletonNoCreate<SaveLoadManager>.instance._dirSlash + "Tunnel Town"+MonoSingletonNoCreate<SaveLoadManager>.instance._dirSlash+"Tunnel Town", MonoSingletonNoCreate<SaveLoadManager>.instance._dirSlash+"Tunnel Town");
		
		path = path + MonoSingletonNoCreate<SaveLoadManager>.instance._dirSlash + socialId + "_" + sizeSuffix + ".png";
		
		return path;
	}

	/// <summary>
	/// If nothing is loading, the id becomes the in-flight id and the cache is checked. Otherwise
	/// the id waits on the stack. Because the in-flight id is set before the cache call, a
	/// synchronous cache callback still sees it.
	/// </summary>
	public void LoadBuddyImage(string buddySocialId)
	{		
		if(String.IsNullOrEmpty(_loadingTextureSocialId))
		{
			_loadingTextureSocialId = buddySocialId;
			
			MonoSingletonNoCreate<SaveLoadManager>.instance.GetCachedTexture(ResponseFromCache, CreateProfileImageCachePath(buddySocialId));
		}
		else
		{
			if(_texturesToLoadBySocialId == null)
			{
				_texturesToLoadBySocialId = new Stack<string>();
			}

			_texturesToLoadBySocialId.Push(buddySocialId);
		}
	}
	
	/// <summary>
	/// A cache hit goes straight to BuddyImageLoaded. A miss starts a download for the in-flight
	/// id.
	/// </summary>
	private void ResponseFromCache(Texture2D texture = null)
	{
		if(texture != null)
		{
			BuddyImageLoaded(texture);
		}
		else
		{
			this.StartCoroutine(GetTextureFromFacebook(_loadingTextureSocialId));
		}
	}
	
	/// <summary>
	/// Downloads the picture at 256 by 256 for the linked or large-requested id and 128 by 128
	/// otherwise. When connectivity rules out the call, it reports null so the queue keeps moving.
	/// </summary>
	IEnumerator GetTextureFromFacebook(string buddySocialId)
	{
		Debug.LogWarning("Get Texture From Facebook: " + buddySocialId);
		
		if(InternetConnectionControl.canAttemptVolatileServerCall())
		{
			WWW www = new WWW("https://graph.facebook.com/"+buddySocialId+"/picture" + (isCurrentAccountProfileImage(buddySocialId) ? "?width=256&height=256" : "?width=128&height=128"));
			
			yield return www;
			
			Debug.LogWarning("Load Buddy Image");
			
			// A body of one byte or less is treated as a failed download. Failures call back the
			// large-image requester with null, then go on to the next queued id.
			if (www != null && www.error == null && www.bytes != null && www.bytes.Length > 1 && www.texture != null)
			{
				// The bytes are written to the same path ResponseFromCache reads from, so the next
				// request for this id is served from disk.
				MonoSingletonNoCreate<SaveLoadManager>.instance.CacheTexture(CreateProfileImageCachePath(buddySocialId), www.bytes);
				
				BuddyImageLoaded(www.texture);					
			}
			else
			{
				BuddyImageLoaded(null);
			}
		}
		else
		{
			BuddyImageLoaded(null);
		}
	}
	
	/// <summary>
	/// Delivers the result, null included, to the large-picture caller only when the in-flight id
	/// is the linked or requested one, and then releases that slot. A non-null texture also updates
	/// the matching buddy. Every path ends in loadNextProfileImage.
	/// </summary>
	private void BuddyImageLoaded(Texture2D profileImage)
	{
		Debug.LogWarning("Buddy Image Loaded");
		if(_getSocialAccountProfileCallBack != null && isCurrentAccountProfileImage(_loadingTextureSocialId))
		{
			_getSocialAccountProfileCallBack(profileImage);
			_getSocialAccountProfileCallBack = null;
			_largeProfileSocialId = string.Empty;
		}

		if(profileImage == null)
		{
			loadNextProfileImage();
			return;
		}

		updateBvBuddyProfilePicWithTexture(_loadingTextureSocialId, profileImage);

		loadNextProfileImage();
	}

	/// <summary>
	/// Clears the in-flight id before popping, so LoadBuddyImage takes the direct path. A popped
	/// empty id ends this round, and the remaining ids wait for the next LoadBuddyImage call.
	/// </summary>
	private void loadNextProfileImage()
	{
		_loadingTextureSocialId = string.Empty;

		if(_texturesToLoadBySocialId != null && _texturesToLoadBySocialId.Count > 0)
		{
			string nextSocialId = _texturesToLoadBySocialId.Pop();

			if(!string.IsNullOrEmpty(nextSocialId))
			{
				LoadBuddyImage(nextSocialId);
			}
		}
	}

	/// <summary>
	/// Updates only the first fb buddy that has hasBVille and matches _loadingTextureSocialId,
	/// which equals socialId at the single call site. Exceptions are handed to DebugManager so the
	/// picture queue keeps running.
	/// </summary>
	private void updateBvBuddyProfilePicWithTexture(string socialId, Texture2D profileTexture)
	{
		try
		{	
			if(SceneControl.gameFullyLoaded && MonoSingleton<BuddyControl>.instance.buddyList != null)
			{
				foreach(BVBuddy buddyItem in MonoSingleton<BuddyControl>.instance.buddyList)
				{
					if(buddyItem.socialAccountType == "fb" && buddyItem.socialPlayer.socialId == _loadingTextureSocialId && buddyItem.hasBVille)
					{				
						buddyItem.updateProfilePic(profileTexture);
						break;
					}
				}
			}
		}
		catch(Exception ex)
		{
			MonoSingletonNoCreate<DebugManager>.instance.handleClientSilentlyException(ex, this);
		}
	}

	/// <summary>
	/// There are four outcomes. If the account is not linked, the player is offered a link. If the
	/// session user matches the linked account, the invite dialog opens. If a different Facebook
	/// user is logged in, a notice is shown and that user is logged out. If there is no session,
	/// the method subscribes itself and logs in.
	/// </summary>
	public void SendInvites()
	{
		Debug.Log("*|-* FB.CONTROL SendInvites");
		SocialControl.ShowLoadingPopup();
		
		SocialAccount socialAccount = UserControl.GetSocialAccountByType("fb");
		
		if(socialAccount != null)
		{
			Debug.Log("** linked...");
			
			if(FB.IsLoggedIn)
			{
				Debug.Log("** logged in");
				
				if(UserControl.VerifySocialAccount("fb", auth_token))
				{
					Debug.Log("** logged in with correct user that this burrow is tied to so send invites!");
					SendInvitesThroughAPI();
				}
				else
				{
					Debug.Log("** Not signed in with the FB user this burrow is tied to, so can't send invites");
					SocialControl.HideLoadingPopup();
					
					Popup_Notice_LogOut popUp = (Popup_Notice_LogOut)HUDManager.instance.GetPopupPrefabWithName("MM_Notice_LogOut");
					popUp.socialAccountType = "fb";
					HUDManager.instance.ShowPopup("MM_Notice_LogOut");
					Logout();
				}
			}
			else
			{	
				Debug.Log("** not logged in");
				
				SubscribeWaitForLogin(SendInvites);
				Login();
			}
		}
		else
		{
			Debug.Log("** account not linked");
			SocialControl.HideLoadingPopup();
			
			Popup_YesNo_Dialog popUp = (Popup_YesNo_Dialog)HUDManager.instance.GetPopupPrefabWithName("YesNo_Dialog");
			popUp.dialogText = LocalizationData.GetString("4450") + "\n\n" + LocalizationData.GetString("4451");
			popUp.subscribeToButtonRelease( this, "No", ConfirmDesireToLinkForInviteNo);
			popUp.subscribeToButtonRelease( this, "Yes", ConfirmDesireToLinkForInviteYes);
			popUp.isSequential = false;
			HUDManager.instance.ShowPopup("YesNo_Dialog");
		}
	}
	
	private void ConfirmDesireToLinkForInviteYes()
	{
		Debug.Log("ConfirmDesireToLinkForInviteYes: Want to link");
		LinkAccount();
	}

	private void ConfirmDesireToLinkForInviteNo()
	{
		Debug.Log("ConfirmDesireToLinkForInviteNo: Don't want to link");
	}
	
	private void SendInvitesThroughAPI() 
	{
		Debug.Log("SendInvitesThroughAPI");
		// No recipient list or filters are given, so the player picks the recipients in the SDK
		// dialog.
		FB.AppRequest(
			message: "Come play this great game!",
			to: null,
			filters: null,
			excludeIds: null,
			maxRecipients: null,
			data: null,
			title: "Select friends for Tunnel Town Invites",
			callback: InviteUsersCallback
		);
	}
	
	/// <summary>
	/// The raw result is parsed with MiniJSON. A "cancelled" key means the player sent nothing. The
	/// success dialog appears only with no error and no cancellation, so a plain cancel shows
	/// nothing beyond hiding the loading popup.
	/// </summary>
	private void InviteUsersCallback(IAppRequestResult result)
	{
		Debug.Log("InviteUsersCallback result: " + result.ResultDictionary.Count);
		SocialControl.HideLoadingPopup();
		
		Dictionary<string, object> json = (Dictionary<string, object>)Json.Deserialize(result.RawResult);
	    foreach (KeyValuePair<string, object> res in json) 
	    {
	     	Debug.Log("* key=" + res.Key + " value=" + res.Value);   
	    } 

		bool userSelectedNoOne = json.ContainsKey("cancelled");
		
		if(String.IsNullOrEmpty(result.Error) && !userSelectedNoOne)
		{
			Popup_OK_Dialog popUp = (Popup_OK_Dialog)HUDManager.instance.GetPopupPrefabWithName("OK_Dialog");
			popUp.UpdateTitle(LocalizationData.GetString("4452"));
			popUp.dialogText = LocalizationData.GetString("4453");
			popUp.okReleasedCallBack = null;	
			HUDManager.instance.ShowPopup("OK_Dialog");
		}
		else if(!String.IsNullOrEmpty(result.Error))
		{
			Debug.Log("Result Error: " + result.Error);
			SocialControl.ShowWarningPopup(LocalizationData.GetString("4454"));
		}
	}

	/// <summary>
	/// Stores the species for PostImageSuccess and builds the image URL. It downloads only when a
	/// volatile server call is allowed, and otherwise shows an OK dialog.
	/// </summary>
	public void PostBirthAnnouncement(BreedSpeciesDef speciesDef, InventoryItemDef itemDef)
	{
		Debug.Log("*|-* FB.CONTROL PostBirthAnnoucement");
		SocialControl.ShowLoadingPopup();
		_birthAnnouncementBreedSpeciesDef = speciesDef;
		
		string birthAnnouncementURL = GetBirthAnnouncementURL(_birthAnnouncementBreedSpeciesDef, itemDef);
		Debug.Log("Brith Annoucement URL: " + birthAnnouncementURL);

		if(InternetConnectionControl.canAttemptVolatileServerCall())
		{
			StartCoroutine(GetBirthAnnouncementImage(birthAnnouncementURL));
		}
		else
		{
			SocialControl.HideLoadingPopup();
			
			Popup_OK_Dialog popUp = (Popup_OK_Dialog)HUDManager.instance.GetPopupPrefabWithName("OK_Dialog");
			popUp.titleLabel.text = LocalizationData.GetString("4298");
			popUp.dialogText = LocalizationData.GetString("4443");	
			popUp.isSequential = true;
			HUDManager.instance.ShowPopup("OK_Dialog");
		}
	}

	/// <summary>
	/// A body of at most one byte counts as a failure. On success, the texture is saved to a fixed
	/// screenshot.png path, overwriting the previous one, and shared as a birth announcement. On
	/// failure, a localized OK popup is shown.
	/// </summary>
	private IEnumerator GetBirthAnnouncementImage(string imageURL)
	{
		WWW www = new WWW(imageURL);
		
		yield return www;
		
		if (www != null && www.error == null && www.bytes != null && www.bytes.Length > 1 && www.texture != null)
		{	
			string pathToImg = Application.persistentDataPath + "/screenshot.png";
			
			_postImage = www.texture;
			ScreenshotManager.SaveTextureToPath(_postImage, pathToImg);
			
			ShareImage(pathToImg, HTML_Popup_Type.FBShareBirthAnnouncement);
		}
		else
		{
			SocialControl.HideLoadingPopup();
			HUDManager.instance.ShowOkPopupLocalized("4404", "4405", "4190", OnMaintenanceOkTapped);
		}
	}
	
	private void OnMaintenanceOkTapped()
	{
		Debug.Log("** OnMaintanceTapped callback from FacbookControl **\n** There was most likely an issue communicating with the game server **");
	}
	
	/// <summary>
	/// Only the first word of the announcement name is used, and the color id follows "_0". For
	/// example, "Lop Ear" with color id 3 gives "Lop_03.jpg", and color id 12 gives "Lop_012.jpg",
	/// under the asset URL's birthAnnouncements folder for the current language.
	/// </summary>
	private string GetBirthAnnouncementURL(BreedSpeciesDef speciesDef, InventoryItemDef itemDef)
	{
		string nameNotWithSpace = speciesDef.birthAnnouncementName;
		if(nameNotWithSpace.Contains(" "))
		{
			nameNotWithSpace = nameNotWithSpace.Substring(0, nameNotWithSpace.IndexOf(" "));
		}

		string languageFolder = LocalizationData.GetFieldNameFromSystemLanguage(LocalizationData.instance.currentLanguage);
		return ConfControl.AssetURL + "/birthAnnouncements/" + languageFolder + "/" + nameNotWithSpace + "_0" + itemDef.bunnyColorID + ".jpg" + "?5";
	}
	
	/// <summary>
	/// An empty or missing path is only logged. The file is then handed to NativeShare either way,
	/// and PostImageSuccess runs at once without any result from the share sheet.
	/// </summary>
	public void ShareImage (string pathToImageToShare, HTML_Popup_Type typeOfScreenshotPopup)
	{
		Debug.Log("** BEGINING TO SHARE IMAGE WITH SOCIAL MEDIA **");
		SocialControl.ShowLoadingPopup();
        if (pathToImageToShare == null || pathToImageToShare.Length == 0)
        {
            Debug.LogError ("** When trying to share an image, the path to the image was " + pathToImageToShare);
		}
        else if (!File.Exists(pathToImageToShare))
        {
            Debug.Log("The file given: " + "\n" + pathToImageToShare + "\n" + "does not exist!");
        }
        new NativeShare().AddFile(pathToImageToShare).Share();
		PostImageSuccess(typeOfScreenshotPopup);
	}
	
	/// <summary>
	/// A screenshot share notifies the Screenshot popup. A birth announcement passes the stored
	/// species to the Bunny_Birth popup and clears it. Any other type only hides the loading popup.
	/// </summary>
	private void PostImageSuccess(HTML_Popup_Type imageBeingShared)
	{
		Debug.Log("*** post image successful ");
		SocialControl.HideLoadingPopup();
		
		if(imageBeingShared == HTML_Popup_Type.FBShareScreenshot)
		{
			PostImageSuccessOkTapped();
		}
		else if(imageBeingShared == HTML_Popup_Type.FBShareBirthAnnouncement)
		{
			Popup_Bunny_Birth popUp = (Popup_Bunny_Birth)HUDManager.instance.GetPopupPrefabWithName("Bunny_Birth");
			popUp.OnSuccessfulPost(_birthAnnouncementBreedSpeciesDef);
			_birthAnnouncementBreedSpeciesDef = null;
		}
	}		
	
	private void PostImageSuccessOkTapped()
	{
		Popup_Screenshot popUp = (Popup_Screenshot)HUDManager.instance.GetPopupPrefabWithName("Screenshot");
		popUp.OnSuccessfulPost();
	}
	
	private void DidNotPostImage()
	{
	}	
}
