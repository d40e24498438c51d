/*
 * Signs the player in through Unity's Social API, asks the server whether that account already has
 * a saved game, and, once the player confirms, makes that game the current one.
 * LoadAlreadyExisting starts the chain. The sign-in result goes to OnAuthenticated, the server
 * reply goes to DoesAlreadyExistReturn or DoesAlreadyExistFail, and the confirm popup's buttons go
 * to the two Confirm handlers. _profile is set once sign-in succeeds. _potentialBvId holds the
 * server's id only between the reply and the player's choice.
 */
using System.Collections.Generic;
using skCollisionDetectors;
using UnityEngine;

/// <summary>
/// Game Center: the player signed in to the platform, with name and picture, and the game the server
/// keeps for that player.
/// </summary>
public class GameCenterControl : MonoSingletonNoCreate<GameCenterControl>
{
	public bool useGC7Icon = true;

	private SocialProfile _profile;
	private string _potentialBvId = string.Empty;

	public SocialProfile profile
	{
		// Before sign-in this builds a fresh empty profile on each call instead of returning null,
		// and that profile is not stored.
		get { return _profile ?? new SocialProfile("gc", new Dictionary<string, object>()); }
	}

	public void GetSocialAccountProfileImage(delegateTextureLoaded inCallBack, string inSocialId)
	{
		// The callback runs at once: it gets the signed-in user's image only when the id matches
		// the current profile, and null before sign-in or for any other id.
		inCallBack(_profile != null && inSocialId == _profile.socialId ? Social.localUser.image : null);
	}

	/// <summary>
	/// Signs in to the platform, then asks the server whether that player has a game, as Facebook's
	/// sign-in does.
	/// </summary>
	public void LoadAlreadyExisting()
	{
		// Both the success and the failure handlers below hide this popup again.
		SocialControl.ShowLoadingPopup();
		Social.localUser.Authenticate(OnAuthenticated);
	}

	private void OnAuthenticated(bool inSignedIn)
	{
		if (!inSignedIn)
		{
			DoesAlreadyExistFail(null, string.Empty);
			return;
		}
		_profile = new SocialProfile("gc", new Dictionary<string, object> { { "id", Social.localUser.id }, { "name", Social.localUser.userName } });
		// A network failure goes to the same handler as a failed sign-in.
		MonoSingletonNoCreate<NetworkControl>.instance.doesSocialAccountExist("gc", _profile.socialId, DoesAlreadyExistReturn, DoesAlreadyExistFail);
	}

	private void DoesAlreadyExistReturn(object inDataObj, string inBinary)
	{
		SocialControl.HideLoadingPopup();
		Dictionary<string, object> reply = inDataObj as Dictionary<string, object>;
		if (reply == null || !reply.ContainsKey("s") || !(bool)reply["s"] || !reply.ContainsKey("r"))
		{
			DoesAlreadyExistFail(inDataObj, inBinary);
			return;
		}

		if (reply["r"].ToString() == "sAnE")
		{
			Popup_Error_No_Account popup = (Popup_Error_No_Account)HUDManager.instance.GetPopupPrefabWithName("MM_Error_No_Account");
			popup.socialAccountType = "gc";
			popup.socialAccountId = _profile.socialId;
			HUDManager.instance.ShowPopup("MM_Error_No_Account", false, true);
			return;
		}

		// The id is accepted only for an sAaE reply that also carries stST, whose value is
		// URL-unescaped and then passed to SocialTTIdentity.DeProcess.
		Dictionary<string, string> identity = reply["r"].ToString() == "sAaE" && reply.ContainsKey("stST") ? SocialTTIdentity.DeProcess(WWW.UnEscapeURL((string)reply["stST"])) : null;
		if (identity == null || !identity.ContainsKey(ConstantDef.BV_ID) || string.IsNullOrEmpty(identity[ConstantDef.BV_ID]))
		{
			DoesAlreadyExistFail(inDataObj, inBinary);
			return;
		}

		_potentialBvId = identity[ConstantDef.BV_ID];
		Popup_Confirm_Account confirm = (Popup_Confirm_Account)HUDManager.instance.GetPopupPrefabWithName("MM_Confirm_Account");
		confirm.SetupPopup("gc", SocialControl.GetAdjustedSocialAlias(_profile.name), _profile.socialId, null, ConfirmAccountPopupType.LoadExisting);
		confirm.subscribeToButtonRelease(null, "No", ConfirmExistingAccountNo);
		confirm.subscribeToButtonRelease(null, "Yes", ConfirmExistingAccountYes);
		HUDManager.instance.ShowPopup("MM_Confirm_Account", false, true);
	}

	private void ConfirmExistingAccountNo()
	{
		// Declining drops the held id, so a later Yes needs a new server reply first.
		_potentialBvId = string.Empty;
	}

	private void ConfirmExistingAccountYes()
	{
		UserControl.bvIdOfCurrentPlayer = _potentialBvId;
		_potentialBvId = string.Empty;
		UserControl.socialAccountTypeOfCurrentPlayer = "gc";
		UserControl.socialIdOfCurrentPlayer = _profile.socialId;
		UserControl.isLoadingExistingSocialAccountFromServer = true;
		((MainMenuSceneControl)SceneControl.GetSceneControl(TTScene.MainMenu)).LoadMainSceneFromAlreadyExistingAccount();
	}

	private void DoesAlreadyExistFail(object inDataObj, string inBinary)
	{
		SocialControl.HideLoadingPopup();
		SocialControl.ShowWarningPopup(LocalizationData.GetString("4447"));
	}
}
