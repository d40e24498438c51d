using System.Collections.Generic;

public static class FBUtil
{
	/// <summary>
	/// The friends (each an id with a name) in a graph reply for the player's friends.
	/// </summary>
	public static List<object> DeserializeJSONFriends(string inRawResult)
	{
		Dictionary<string, object> reply = MiniJSON.Json.Deserialize(inRawResult) as Dictionary<string, object>;
		Dictionary<string, object> friends = reply != null && reply.ContainsKey("friends") ? reply["friends"] as Dictionary<string, object> : null;
		List<object> data = friends != null && friends.ContainsKey("data") ? friends["data"] as List<object> : null;
		return data ?? new List<object>();
	}
}
