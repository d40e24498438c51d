/*
 * Fills one row of a buddy list and handles its gift and visit actions. UpdateUI copies the
 * BVBuddy in userDef into the platform icons, the gift button state, and the level and name
 * labels. ButtonRelease sends a star gift, or counts friend quests and moves to the buddy's scene,
 * before passing the action to the base class. Profile pictures work as a request and reply:
 * UpdateProfilePic asks userDef for an image, ReceiveProfileTexture applies it only while enabled
 * and only for the matching account, and OnDisable resets the flags and restores the default
 * image.
 */
using System;


using UnityEngine;



public class Button_BuddyItem : Button_RubberBandBase 

{

	public Popup_Buddy_Items popupBuddyItems;

	public BVBuddy userDef;



	public GameObject buttonGift;

	public GameObject buttonVisit;

	public exSprite spriteUserIcon;

	public exSprite levelIcon;

	public GameObject iconFacebook;

	public GameObject iconGameCenter;

	public TextMesh labelUserName;

	public TextMesh labelUserLevel;

	public TextFitToBox nameFitToBox; // If the name died, resize to fit while maintaining middle alignment.  Necessary to accomodate arbitrary character sets.

	/// <summary>
	/// Shown as the level for the account of type d aliased Peck, in place of its stored level.
	/// </summary>
	public string PeckLevel = "30"; //desired level with the mining guide dino.

	

	// Stock profile pics subsystem

	bool _hasCustomProfilePic = false;

	bool _hasDefaultProfilePic = false;

	/// <summary>
	/// Set when a request is sent and cleared when a matching texture arrives or on disable, so
	/// UpdateProfilePic does not send a second request while one is pending.
	/// </summary>
	bool _waitingForProfilePic = false;

	/// <summary>
	/// True only between OnEnable and OnDisable; replies that arrive while the row is disabled are
	/// dropped.
	/// </summary>
	bool _textureActive = false;

	/// <summary>
	/// Set on first enable and never cleared, so after that UpdateUI leaves profile picture
	/// requests to OnEnable.
	/// </summary>
	bool _hasEverEnabled = false;



	public override void ButtonRelease (string inAction)

	{

		switch(inAction)

		{

		case ("Gift"):



			// Needs at least one star gift in stock and gifting permission for this account. The
			// account is added to the permissions blacklist before one star is sent.
			if (PlayerData.instance.starGifts > 0)

			{

				if (GiftingControl.instance.canGiftToPlayer(userDef.socialAccountType, userDef.socialId))

				{

					GiftingControl.instance.addToPermissionsBlackList(userDef.socialAccountType, userDef.socialId);

					GiftingControl.instance.sendGift(userDef.socialAccountType, userDef.socialId, GiftTypes.Star, 1);

					AnalyticsControl.trackEvent("/buddyList/gift");

				}

			}

			break;



		case ("Visit"):



			// Each quest with isFriends of 1 or more is incremented once per visit, before the
			// scene change.
			foreach(var quest in QuestData.instance.playerQuestDefs)

			{

				//check for open quests with a "visits" requirement

				if(quest.isFriends >= 1)

				{

					QuestData.instance.IncrementQuestWithID(quest.questID);

				}

			}

	



			SceneControl.VisitBuddy(userDef.socialAccount);

			break;

		}



		// Runs for every action, including Gift and Visit, so the base class still receives them.
		base.ButtonRelease (inAction);

	}

	



	//update the info display

	public override void UpdateUI()

	{

		if (userDef == null) return;



		if(userDef.socialAccountType == "fb")

		{

			iconFacebook.SetActive(true);

			iconGameCenter.SetActive(false);



		}else if (userDef.socialAccountType == "gc")

		{

			iconGameCenter.SetActive(true);

			iconFacebook.SetActive(false);



		}else

		{

			iconGameCenter.SetActive(false);

			iconFacebook.SetActive(false);



		}



		// Forced updates refresh the gift button's look even when its disabled flag already
		// matches.
		if (PlayerData.instance.starGifts < 1 || ! GiftingControl.instance.canGiftToPlayer(userDef.socialAccountType, userDef.socialId))

		{

			buttonGift.GetComponent<Button>().Disable(true);

		}else

		{

			buttonGift.GetComponent<Button>().Enable(true);

		}



		// A negative level leaves the label's previous text in place.
		if(userDef.level >= 0)

		{

			//display peck's actual level

			if(userDef.socialAccountType == "d" && userDef.alias == "Peck")

			{

				labelUserLevel.text = PeckLevel;

			}else{





				//player is not the mining guide dino

				labelUserLevel.text = userDef.level + string.Empty;

			}



		}





		if(userDef.displayName != null)

		{

			labelUserName.text = SocialControl.GetAdjustedSocialAlias(userDef.displayName, HUDManager.instance.maxNameLength);



			if(nameFitToBox != null) nameFitToBox.enabled = true;



		}else{



			labelUserName.text = string.Empty;



		}





		// STOCK PROFILE PICS

		if(!_hasEverEnabled)

		{

			UpdateProfilePic();

		}

	}





	public void UpdateProfilePic()

	{

		// Requests are made only while SOCIAL_PROFILE_IMAGES_DISABLED is below 1.
		if(BuddyControl.SOCIAL_PROFILE_IMAGES_DISABLED < 1)

		{

			if(!_hasCustomProfilePic && userDef != null && !_waitingForProfilePic)

			{

				_waitingForProfilePic = true;

				userDef.RequestProfilePic(new BVModels.SocialAccount(userDef.socialAccountType, userDef.socialId, userDef.alias));

			}

		}

	}



	public void DisableProfilePic()

	{

		_waitingForProfilePic = _hasCustomProfilePic = false;

		// The default image is not applied while the application is closing or pausing.
		if(!DataStateControl.applicationClosing && !DataStateControl.applicationPausing

			&& BuddyControl.instance.defImage != null && spriteUserIcon != null)

			spriteUserIcon.gameObject.GetComponent<Renderer>().material.mainTexture = BuddyControl.instance.defImage;

	}



	public void ReceiveProfileTexture(BVModels.SocialAccount socialAccount, Texture2D texture)

	{

		// Errors while applying the texture are logged and not rethrown.
		try

		{

			if(BuddyControl.SOCIAL_PROFILE_IMAGES_DISABLED < 1 &&

				_textureActive &&

				spriteUserIcon != null &&

				userDef != null && socialAccount.accountType == userDef.socialAccountType && socialAccount.socialId == userDef.socialId)

			{

				_hasCustomProfilePic = true;

				_waitingForProfilePic = false;

				spriteUserIcon.gameObject.GetComponent<Renderer>().material.mainTexture = texture;

			}

		}

		catch (Exception ex)

		{

			UnityEngine.Debug.LogError("ReceiveProfileTexture ERROR:" + ex.Message);

		}

	}



	//this must exist for the button to get tocuh events

	public override void OnEnable()

	{

		_textureActive = _hasEverEnabled = true;



		base.OnEnable();



		UpdateProfilePic();

	}



	public override void OnDisable()

	{

		_textureActive = false;



		base.OnDisable();



		DisableProfilePic();



		if (nameFitToBox != null) 

			nameFitToBox.enabled = false;

	}

}
