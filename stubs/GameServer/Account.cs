// Part of the stand-in of the game server: one player account kept in memory.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace StandIn
{
	public class Account
	{
		public string Id { get; set; }
		public string Alias { get; set; }
		public List<string> Keys { get; } = new List<string>();
		// The social identities of the account by key, each {"dSiNet","dSiD","dSA"}, as "idSAccs" lists them.
		public Dictionary<string, JsonObject> Identities { get; } = new Dictionary<string, JsonObject>();
		// The saved state exactly as the form field "b" held it (still URL-escaped); null when none.
		public string Body { get; set; }
		public string StateKey { get; set; }
		// The pdO summary sent with the last stored state.
		public JsonObject Summary { get; set; }
		public bool ScreenshotAwardClaimed { get; set; }
		// The day of the last gift to each friend, by the friend's key.
		public Dictionary<string, System.DateTime> GivenTo { get; } = new Dictionary<string, System.DateTime>();
		// The day of the last login and how many days in a row it ends.
		public System.DateTime LastLoginDay { get; set; }
		public int DaysInRun { get; set; }

		public int Level
		{
			get
			{
				int level;
				return Summary != null && int.TryParse(Summary["pdL"]?.ToString(), out level) ? level : 0;
			}
		}
	}
}
