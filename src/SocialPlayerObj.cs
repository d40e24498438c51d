using UnityEngine;

/// <summary>
/// A person on a social network: a friend of the player, with the picture kept for them.
/// </summary>
public class SocialPlayerObj
{
	public string socialId;
	public string displayName;
	public string alias;
	public string _profilePhotoPath;

	public virtual string socialAccountType { get; set; }

	public virtual bool hasProfilePhoto()
	{
		return false;
	}

	public virtual Texture2D getProfilePhoto()
	{
		return null;
	}

	public virtual string getProfilePhotoPath()
	{
		return _profilePhotoPath;
	}
}
