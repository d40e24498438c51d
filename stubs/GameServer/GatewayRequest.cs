// Part of the stand-in of the game server: one gateway request as received, kept for inspection.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace StandIn
{
	public class GatewayRequest
	{
		public string Command { get; set; }
		// "sNet|sId" when sId is set, else "bvId|id" ("device|id" before the player has an id); for "vb" the visited account.
		public string AccountKey { get; set; }
		public JsonObject Json { get; set; }
		// The form field "b" as received (URL-escaped); null when absent.
		public string Body { get; set; }
		public Dictionary<string, string> Form { get; set; }
		public Dictionary<string, byte[]> Files { get; set; }
	}
}
