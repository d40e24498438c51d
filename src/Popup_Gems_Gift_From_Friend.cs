/*
 * Popup for gems received from a friend. Its only own action, FriendList, closes it and opens the
 * buddy list. UpdateUI is empty, so the user image and label fields are not filled in by this
 * code.
 */
using UnityEngine;

public class Popup_Gems_Gift_From_Friend : Popup {

	// Public Class Members.
	public exSprite 	iconUserImage;
	public TextMesh    labelUserName;
		public TextMesh    labelGift;
	//======================================================//
	//                    Monobehaviour Methods             //
	//======================================================//
	
	public override void Start() {
		base.Start();
	}

	//======================================================//
	//                      Class Methods                   //
	//======================================================//
	public override void Show() {
		base.Show ();

		UpdateUI ();
	}

	public override void ButtonRelease(string inAction) {
		switch (inAction) {

		case "FriendList":
			// This popup hides first, then the buddy list opens in its place.
			Hide();
			// When a volatile server call cannot be attempted, the offline variant of the buddy
			// list is shown instead.
			if (InternetConnectionControl.canAttemptVolatileServerCall()) {
				HUDManager.instance.ShowPopup ("Buddy_List", false, false);
			}
			else {
				HUDManager.instance.ShowPopup ("Buddy_List_Offline", false, false);
			}
			break;
		}

		// Every action, handled above or not, is also passed to the base Popup.
		base.ButtonRelease (inAction);
	}

	//------------- UI UPDATES ----------------//
	public override void UpdateUI() {
	}
}
