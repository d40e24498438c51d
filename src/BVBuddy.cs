using BVModels;
using UnityEngine;

/// <summary>
/// A friend of the player on a social network, with what the server knows of the friend's game.
/// </summary>
public class BVBuddy
{
	public SocialPlayerObj socialPlayer;
	public bool hasBVille;
	public int level = -1;
	public string saveAlias = string.Empty;
	public Texture2D profileTexture;

	public BVBuddy(SocialPlayerObj inSocialPlayer)
	{
		socialPlayer = inSocialPlayer;
	}

	public string socialAccountType
	{
		get { return socialPlayer.socialAccountType; }
	}

	public string socialId
	{
		get { return socialPlayer.socialId; }
	}

	public string alias
	{
		get { return socialPlayer.alias; }
	}

	public string displayName
	{
		get { return socialPlayer.displayName; }
	}

	/// <summary>
	/// The friend's game, as visited.
	/// </summary>
	public SocialAccount socialAccount
	{
		get { return new SocialAccount(socialAccountType, socialId, saveAlias); }
	}

	public void RequestProfilePic(SocialAccount inAccount)
	{
		if (profileTexture != null)
			updateProfilePic(profileTexture);
		else if (socialPlayer.hasProfilePhoto())
			updateProfilePic(socialPlayer.getProfilePhoto());
		else if (inAccount.accountType == "fb")
			MonoSingletonNoCreate<FacebookControl>.instance.LoadBuddyImage(inAccount.socialId);
	}

	/// <summary>
	/// Keeps the picture and hands it to the friend rows shown in the HUD.
	/// </summary>
	public void updateProfilePic(Texture2D inTexture)
	{
		profileTexture = inTexture;
		SocialAccount account = new SocialAccount(socialAccountType, socialId, alias);
		foreach (Button_BuddyItem row in HUDManager.instance.GetComponentsInChildren<Button_BuddyItem>())
		{
			row.ReceiveProfileTexture(account, inTexture);
		}
	}
}
