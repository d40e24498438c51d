using UnityEngine;





/// <summary>
/// Touch button that sends pressAction and releaseAction strings to a responder, and draws its
/// normal, pressed or disabled look from an optional ButtonSkin.
/// </summary>
public class Button : ButtonResponder {

	public bool toggleActivateOnShow = true;

	public bool registerAtStart = false;

	public string pressAction;//this is the string that will be sent to the parent_Responder

	public string releaseAction;//this is the string that will be sent to the parent_Responder

	public bool pressed = false;

	public bool isToggle = false; //when pressed will depress toggleButtons

	public Button[] toggleButtons = new Button[0]; //which other buttons will this depress when clicked

	public bool closesParent = true;

	public bool closesParentAfterTween = false;

	public Camera hud_Camera;

	public Popup parent_Responder;  //this is the script that will receive the incoming sends from this class

	public ButtonResponder targetResponder; // if this is set, rather than calling a selector in parent_responder it will send it to a specific responder. It's useful because parent_responder may be a Popup that we don't want to implement the send selectors too.	

	public exSpriteBorder spriteBorder;

	public exSprite sprite;

	public TextMesh label;

	public TextMesh label2;

	public exSprite icon;

	public exSprite iconDisabled;

	public ButtonSkin buttonSkin;

	private Vector3 initialIconPosition;

	private bool initialIconPositionWasSet = false;

	public string audioTouchRelease = string.Empty;

	public bool disabled = false;

	public NotificationBadge notificationBadge;

	

	

	public virtual void UpdateUI ()

	{



	}

	

	//this must exist for the button to get tocuh events

	public virtual void OnEnable()

	{

		// Registration waits until the Core scene has finished initialising, so enabling early is
		// allowed.
		StartWhenSceneInitFinished(TTScene.Core);

	}

	

	public override void DelayedStart()

	{

		if (registerAtStart)

			TouchRegister(usesTouchLayerName);

	}

	

	/// <summary>
	/// Skips unregistering when the InputManager is gone or not initialised, since this can run
	/// while objects are torn down.
	/// </summary>
	public virtual void OnDisable()

	{

		// If we've been removed by the game data, we won't have our singleton. If so, just get out.

		if (MonoSingletonNoCreate<InputManager>.NullOrNotInitted()) return;

		

		if (registerAtStart)

			TouchUnregister();

	}

	

	public void OnPopupShow()

	{

		// A toggle that starts pressed replays its press and release actions each time its popup
		// is shown, so the responder learns the current state again.
		if (toggleActivateOnShow && isToggle && pressed)

		{

			// This is pretty much the same as pressing it, then releasing it

			PressAction();

			ReleaseAction();

		}



		UpdateDisplay();

	}

	

	public void UpdateDisplay()

	{

		if (buttonSkin != null && icon != null)

		{

			// The icon's rest position is captured only once, before any pressed offset has moved
			// it. Pressed = rest + pressedOffset; for example, a rest of (0,0,0) and an offset of
			// (0,-2,0) give (0,-2,0).
			if (!initialIconPositionWasSet)

			{

				initialIconPosition = new Vector3(icon.transform.localPosition.x, icon.transform.localPosition.y, icon.transform.localPosition.z);

				initialIconPositionWasSet = true;

			}

		}

		

		// Skin art changes only when all three textures are set; otherwise only the badge below is
		// updated.
		if (buttonSkin != null && buttonSkin.disabledTex != null && buttonSkin.normalTex != null && buttonSkin.pressedTex != null)

		{

			if (disabled)

			{

				if (buttonSkin.iconAtlas == null)

				{

					if (renderer != null && renderer.material != null) 

					{

						renderer.material.SetTexture("_MainTex", buttonSkin.disabledTex);

					}

				}

				else

				{

					// With an atlas, the texture's name must match an atlas entry; a miss is
					// logged and the sprite is left unchanged.
					int index = buttonSkin.iconAtlas.GetIndexByName(buttonSkin.disabledTex.name);

					if (index == -1)

					{

						Debug.LogError("Can't find icon in buttonskin atlas " + buttonSkin.name);

					}

					else

					{

						if (sprite != null) sprite.SetSprite(buttonSkin.iconAtlas, index);

					}

				}

				

				if (label != null)

				{

					label.color = buttonSkin.disabledLabelColor;

				}



				if (iconDisabled != null)

				{

					// Enabled state is only touched while the button is active in the hierarchy,
					// so a hidden button keeps its old icon state.
					if(gameObject.activeInHierarchy && !iconDisabled.isActiveAndEnabled)

						iconDisabled.enabled = true;

					

					iconDisabled.transform.localPosition = initialIconPosition;

				}



				if (icon != null)

				{

					if(gameObject.activeInHierarchy && icon.isActiveAndEnabled)

						icon.enabled = false;

				}

			}

			else

			{

				//handles enabling the sprite holding the normal button art

				if (iconDisabled != null)

				{

					if(gameObject.activeInHierarchy && iconDisabled.isActiveAndEnabled)

						iconDisabled.enabled = false;

				}

				

				//enables/disables button sprite holding button icon art

				if(icon != null)

				{

					if(gameObject.activeInHierarchy && !icon.isActiveAndEnabled)

						icon.enabled = true;

				}

				

				//handles pressed/unpressed button icon art

				if(pressed)

				{

					if (buttonSkin.iconAtlas == null)

					{

						if (renderer != null && renderer.material != null) 

						{

							renderer.material.SetTexture("_MainTex", buttonSkin.pressedTex);

						}

					}

					else

					{

						int index = buttonSkin.iconAtlas.GetIndexByName(buttonSkin.pressedTex.name);

						

						if (index == -1)

						{

							Debug.LogError("Can't find icon in buttonskin atlas " + buttonSkin.name);

						}

						else

						{

							if (sprite != null) sprite.SetSprite(buttonSkin.iconAtlas, index);

						}

					}



					if (label != null)

					{

						label.color = buttonSkin.pressedLabelColor;

					}

					

					if (icon != null)

						icon.transform.localPosition = initialIconPosition + buttonSkin.pressedOffset;

				}

				else

				{

					if (buttonSkin.iconAtlas == null)

					{

						if (renderer != null && renderer.material != null) 

						{

							renderer.material.SetTexture("_MainTex", buttonSkin.normalTex);

						}

					}

					else

					{

						int index = buttonSkin.iconAtlas.GetIndexByName(buttonSkin.normalTex.name);

						

						if (index == -1)

						{

							Debug.LogError("Can't find icon in buttonskin atlas " + buttonSkin.name);

						}

						else

						{

							if (sprite != null) sprite.SetSprite(buttonSkin.iconAtlas, index);

						}

					}



					if (label != null)

					{

						label.color = buttonSkin.normalLabelColor;

					}

					

					if (icon != null)

						icon.transform.localPosition = initialIconPosition;

				}

			}

		}



		UpdateNotificationBadge();

	}

	

	/// <summary>
	/// Returns early when the state would not change, unless forceUpdate asks for a redraw anyway.
	/// </summary>
	public virtual void Disable(bool forceUpdate = false)

	{

		if (disabled && ! forceUpdate) return;

		

		disabled = true;

		

		UpdateDisplay();

	}

	

	public virtual void Enable(bool forceUpdate = false)

	{

		if (! disabled && ! forceUpdate) return;

		

		disabled = false;

		

		UpdateDisplay();

	}

	

	public override bool TouchPress ()

	{

		if (disabled) return false;

		

		// A pressed plain button ignores further presses, and so does a pressed toggle that
		// belongs to a group. A lone toggle can still be pressed to turn it off.
		if (!isToggle && pressed || isToggle && pressed && toggleButtons.Length > 0) return false;



		if(isToggle)

		{

			// Clears the other buttons in the group before this one changes, so only one of them
			// stays pressed.
			foreach(var button in toggleButtons)

			{

				button.DepressToggle();

			}

			// Release only occurs when a previous toggle is released.  Never when a toggle is set.

			if (pressed) ReleaseAction();

			// The release action is sent before the flip, while pressed still holds its old value.
			pressed = !pressed;

		}

		else

		{

			pressed = true;

		}

		

		UpdateDisplay();

		

		bool soundWasPlayed = false;



		// The button's own audioTouchRelease sound is played on press and takes priority over the
		// skin's pressSound.
		if (audioTouchRelease != string.Empty)

		{	

			AudioManager.PlaySound(audioTouchRelease);

			soundWasPlayed = true;

		}



		if(!soundWasPlayed && buttonSkin != null)

		{

			if(buttonSkin.pressSound != string.Empty)

			{

				AudioManager.PlaySound(buttonSkin.pressSound);

				soundWasPlayed = true;

			}

		}

		

		PressAction();

				

		return true;

	}

	

	public void PressAction()

	{

		if(pressAction != string.Empty)

		{

			ButtonResponder responder = targetResponder;

			if (responder == null) responder = parent_Responder;

			// Throws if pressAction is set but neither responder is assigned; ReleaseAction checks
			// for this case, this method does not.
			responder.ButtonPress(pressAction);

		}

	}



	public void setVisible(bool visible)

	{

		this.gameObject.SetActive(visible);

	}



	public bool isVisible()

	{

		return this.gameObject.activeInHierarchy;





	}



	public virtual void ReleaseAction(){



		if(releaseAction != string.Empty)

		{

			ButtonResponder responder = targetResponder; // Make sure a target responder is set?

			if (responder == null) responder = parent_Responder; // Otherwise, parent.

			if (responder == null) return; // We didn't have either set, so we can't do inaction.

			

			// Only a non-empty releaseAction can close the parent popup, and the tweened close
			// wins over the instant one.
			responder.ButtonRelease (releaseAction);



			// These are really CloseWithTween()/CloseInstant() on the parent popup.  The popups may or may not have recived the above message.

			// The above message may be a custom message defined on a popup subclass, not a common event here.

			if (closesParentAfterTween && parent_Responder != null)

				parent_Responder.ButtonRelease ("HideWithTween");

			else if (closesParent && parent_Responder != null)

				parent_Responder.ButtonRelease ("HideInstant");

		}





	}

	

	public void PressToggle()

	{

		pressed = true;

		

		UpdateDisplay();

	}



	public void DepressToggle()

	{

		pressed = false;

		

		UpdateDisplay();

	}



	public override bool TouchRelease ()

	{

		// Toggles act on press only, so their release is ignored here.
		if (disabled || isToggle) return false;

				

		pressed = false;

		

		UpdateDisplay();

		

		//release action will be sent first to the target responder if there is one, if not, to the parent responder

		ReleaseAction();



		return true;	

	}



	//Awake is called once at the beginning

	public void Awake()

	{

		// Uses the first child with a TextMesh as the label, replacing any label set in the
		// Inspector.
		foreach (Transform child in transform)

		{

			var label = child.GetComponent<TextMesh>();

			if (label != null)

			{

				this.label = label;

				break;

			}

		}

		

		spriteBorder = gameObject.GetComponent<exSpriteBorder>();

		sprite = gameObject.GetComponent<exSprite>();



		UpdateNotificationBadge();

	}



	//Start is called after every Awake has been called.

	public virtual void Start()

	{

		// A forced update draws the Inspector's disabled state even though the flag already
		// matches it.
		if (disabled)

			Disable(true);

		else

			Enable(true);

	}



	public virtual void ReleaseMemory()

	{





	}



	public void SetBadgeText(string text)

	{

		if(notificationBadge == null) return;



		notificationBadge.setText(text);



		UpdateNotificationBadge();

	}



	private void UpdateNotificationBadge()

	{

		if (notificationBadge != null)

		{

			// Dirty hack

			if(notificationBadge.label.text == "0" && notificationBadge.gameObject.activeInHierarchy)

				notificationBadge.gameObject.SetActive(false);

			// If the button is disabled and the badge is active or the button is enabled but the badge is not active and the value isn't zero -> update

			else if((disabled && notificationBadge.gameObject.activeInHierarchy) || ((!disabled && (!notificationBadge.gameObject.activeInHierarchy))  && notificationBadge.label.text != "0"))

				notificationBadge.gameObject.SetActive(!disabled);

		}

	}

}
