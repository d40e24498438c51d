/*
 * Popup for signing in to an existing account through Game Center or Facebook. Showing it
 * refreshes which Game Center icon is visible, and each button press is handled here before being
 * passed on to the base popup.
 */
using UnityEngine;

public class Popup_Existing_User : SocialPopup_Base {

	//----------------- Public Memebers ----------------//
	public bool debugFBLoggedIn         = false;
	public bool debugGCLoggedIn         = false;
	public bool debugFBIsValidAccount   = false;
	public bool debugGCIsValidAccount   = false;
	public GameObject iconGC;
	public GameObject iconGCOld;

	//======================================================//
	//                      Class Methods                   //
	//======================================================//
	public override void Show() {
		base.Show ();
		UpdateUI ();
	}

	public override void Hide () {
		base.Hide ();
	}

	public override void UpdateUI () {
		// GC Login.
		iconGC.SetActive(MonoSingletonNoCreate<GameCenterControl>.instance.useGC7Icon);
		iconGCOld.SetActive(!MonoSingletonNoCreate<GameCenterControl>.instance.useGC7Icon);
	}
	
	public override void ButtonRelease(string inAction) {
		// Actions other than the two cases below do nothing here but still reach the base handler.
		switch(inAction) {
		// Login with GameCenter.
		case "GameCenter":
			// The service is chosen by a short key: "gc" here, "fb" for Facebook.
			SocialControl.LoadAlreadyExisting("gc", null, null);
			break;

		// Login with Facebook.
		case "Facebook":
			SocialControl.LoadAlreadyExisting("fb", null, null);
			break;
		}
		
		// Call base function.
		base.ButtonRelease(inAction);
	}

	public override void Exit_Popup () {
		// Call base function.
		base.Exit_Popup ();
	}
}
