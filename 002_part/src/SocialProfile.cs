using System.Collections.Generic;

/// <summary>
/// The signed-in player's profile on a social network.
/// </summary>
public class SocialProfile
{
	public string socialAccountType;
	public string socialId = string.Empty;
	public string name = string.Empty;

	public SocialProfile(string inAccountType, IDictionary<string, object> inProfile)
	{
		socialAccountType = inAccountType;
		object value;
		if (inProfile.TryGetValue("id", out value) && value != null)
			socialId = value.ToString();
		if (inProfile.TryGetValue("name", out value) && value != null)
			name = value.ToString();
	}
}
