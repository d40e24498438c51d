/*
 * Shows a localized error message next to the player's social profile name and picture. Show sets
 * the message, wraps it to width 600 and then fills in the profile for socialAccountType. The
 * picture arrives later through a callback that only shows the icon once a texture is loaded.
 */
using UnityEngine;

public class Popup_Error_No_Account : SocialPopup_Base
{
	public exSprite spriteUserIcon;

	public TextMesh labelUserName;

	public TextMesh labelErrorMessage;

	public override void Show()
	{
		base.Show();
		this.labelErrorMessage.text = LocalizationData.GetString("4170");
		this.labelErrorMessage.text = WordWrap.WrapText(this.labelErrorMessage.text, this.labelErrorMessage, 600, false);
		this.UpdateUI();
	}

	public override void UpdateUI()
	{
		// Only the fb and gc account types fill anything in; any other type leaves the name and
		// icon as they were. The picture is requested only when a social id is known.
		if (this.socialAccountType == "fb")
		{
			this.labelUserName.text = SocialControl.GetAdjustedSocialAlias(MonoSingletonNoCreate<FacebookControl>.instance.profile.name, -1);
			string socialId = base.getFaceBookSocialId();
			if (!string.IsNullOrEmpty(socialId))
			{
				MonoSingletonNoCreate<FacebookControl>.instance.GetSocialAccountProfileImage(new delegateTextureLoaded(this.GotFacebookProfileImage), socialId);
			}
		}
		else if (this.socialAccountType == "gc")
		{
			this.labelUserName.text = SocialControl.GetAdjustedSocialAlias(MonoSingletonNoCreate<GameCenterControl>.instance.profile.name, -1);
			string socialId = base.getGameCenterSocialId();
			if (!string.IsNullOrEmpty(socialId))
			{
				MonoSingletonNoCreate<GameCenterControl>.instance.GetSocialAccountProfileImage(new delegateTextureLoaded(this.GotGameCenterProfileImage), socialId);
			}
		}
	}

	private void GotFacebookProfileImage(Texture2D texture = null)
	{
		// A null texture leaves the icon as it was.
		if (texture != null)
		{
			this.spriteUserIcon.gameObject.GetComponent<Renderer>().material.mainTexture = texture;
			this.spriteUserIcon.gameObject.SetActive(true);
		}
	}

	private void GotGameCenterProfileImage(Texture2D texture = null)
	{
		if (texture != null)
		{
			this.spriteUserIcon.gameObject.GetComponent<Renderer>().material.mainTexture = texture;
			this.spriteUserIcon.gameObject.SetActive(true);
		}
	}

	public override void Hide()
	{
		base.Hide();
	}

	public override void ButtonRelease(string inAction)
	{
		base.ButtonRelease(inAction);
	}

	public void listenForClose()
	{
	}

	public override void Exit_Popup()
	{
		base.Exit_Popup();
	}
}
