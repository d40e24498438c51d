/*
 * Builds a profile from a social network's response dictionary. The id field goes to socialId, and
 * the name comes from the name field or else from first_name and last_name joined. Missing or null
 * fields leave empty strings.
 */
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
		else if (inProfile.ContainsKey("first_name") || inProfile.ContainsKey("last_name"))
			name = (Part(inProfile, "first_name") + " " + Part(inProfile, "last_name")).Trim();
	}

	private static string Part(IDictionary<string, object> inProfile, string inField)
	{
		object value;
		return inProfile.TryGetValue(inField, out value) && value != null ? value.ToString() : string.Empty;
	}
}
