using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

namespace skCollisionDetectors
{
	/// <summary>
	/// The player's game identity token: Base64 of a JSON object of strings.
	/// </summary>
	public class SocialTTIdentity
	{
		public static string Process(Dictionary<string, string> inIdentity)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(inIdentity)));
		}

		/// <summary>
		/// Null when the token is not one.
		/// </summary>
		public static Dictionary<string, string> DeProcess(string inToken)
		{
			try
			{
				return JsonSerializer.Deserialize<Dictionary<string, string>>(Encoding.UTF8.GetString(Convert.FromBase64String(inToken)));
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
