// Stand-in of the Facebook SDK for Unity: the host side, the user Facebook signs in as, the pictures it has, and what the game asked.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public static class FacebookHost
	{
		// The user sign-in gives; with no userId sign-in is cancelled.
		public static string userId;
		public static string firstName;
		public static string lastName;
		public static readonly List<(string id, string firstName, string lastName)> friends = new List<(string, string, string)>();
		public static bool signInFails;
		public static string graphError;
		public static bool appRequestCancelled;

		public static bool initialised;
		public static int logIns;
		public static int logOuts;
		public static readonly List<string> appEvents = new List<string>();
		// Each request: message, title, to (the picked ids, null when cancelled), request (its id).
		public static readonly List<Dictionary<string, object>> appRequests = new List<Dictionary<string, object>>();
		public const string GraphUrl = "https://graph.facebook.com/";
		// The profile pictures by user id, and the ids whose picture was asked for (graph address "<id>/picture").
		public static readonly Dictionary<string, byte[]> pictures = new Dictionary<string, byte[]>();
		public static readonly List<string> pictureRequests = new List<string>();

		// A graph picture address answered from the pictures set; null (not found) for any other.
		public static byte[] Picture(string url)
		{
			string path = url.Substring(GraphUrl.Length);
			int end = path.IndexOf("/picture");
			if (end < 0)
				return null;
			pictureRequests.Add(path.Substring(0, end));
			return pictures.TryGetValue(path.Substring(0, end), out byte[] picture) ? picture : null;
		}

		public static void SetUser(string id, string first, string last)
		{
			userId = id;
			firstName = first;
			lastName = last;
		}

		public static void AddFriend(string id, string first, string last)
		{
			friends.Add((id, first, last));
		}

		public static void Reset()
		{
			userId = firstName = lastName = graphError = null;
			friends.Clear();
			signInFails = appRequestCancelled = initialised = false;
			logIns = logOuts = 0;
			appEvents.Clear();
			appRequests.Clear();
			pictures.Clear();
			pictureRequests.Clear();
			AccessToken.CurrentAccessToken = null;
		}
	}
}
