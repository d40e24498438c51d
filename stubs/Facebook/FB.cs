// Stand-in of the Facebook SDK for Unity: FB, sign-in, Graph API and app requests answered at once from FacebookHost.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public static class FB
	{
		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		public static void Init(Action onInitComplete, Action<bool> onHideUnity)
		{
			FacebookHost.initialised = true;
			if (onInitComplete != null)
				onInitComplete();
		}

		public static void ActivateApp()
		{
		}

		public static void LogAppEvent(string logEvent)
		{
			FacebookHost.appEvents.Add(logEvent);
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
			FacebookHost.logOuts++;
		}

		public static void LogInWithReadPermissions(List<string> permissions, Action<ILoginResult> callback)
		{
			FacebookResult result;
			if (FacebookHost.signInFails)
				result = new FacebookResult(new Dictionary<string, object>(), "sign-in failed");
			else if (FacebookHost.userId == null)
				result = new FacebookResult(new Dictionary<string, object> { { "cancelled", true } }, null);
			else
			{
				AccessToken.CurrentAccessToken = new AccessToken(FacebookHost.userId);
				FacebookHost.logIns++;
				result = new FacebookResult(new Dictionary<string, object> { { "user_id", FacebookHost.userId } }, null);
			}
			if (callback != null)
				callback(result);
		}

		public static void API(string query, HttpMethod method, Action<IGraphResult> callback)
		{
			FacebookResult result;
			if (!IsLoggedIn)
				result = new FacebookResult(new Dictionary<string, object>(), "not signed in");
			else if (FacebookHost.graphError != null)
				result = new FacebookResult(new Dictionary<string, object>(), FacebookHost.graphError);
			else if (!query.StartsWith("/me"))
				result = new FacebookResult(new Dictionary<string, object>(), "unknown query " + query);
			else if (query.Contains("friends"))
			{
				List<object> data = new List<object>();
				foreach (var f in FacebookHost.friends)
					data.Add(Person(f.id, f.firstName, f.lastName));
				Dictionary<string, object> friends = new Dictionary<string, object>
				{
					{ "data", data },
					{ "summary", new Dictionary<string, object> { { "total_count", data.Count } } }
				};
				result = new FacebookResult(new Dictionary<string, object> { { "friends", friends }, { "id", FacebookHost.userId } }, null);
			}
			else
				result = new FacebookResult(Person(FacebookHost.userId, FacebookHost.firstName, FacebookHost.lastName), null);
			if (callback != null)
				callback(result);
		}

		public static void AppRequest(string message, object to, object filters, object excludeIds, object maxRecipients, object data, string title, Action<IAppRequestResult> callback)
		{
			Dictionary<string, object> request = new Dictionary<string, object> { { "message", message }, { "title", title }, { "to", null }, { "request", null } };
			FacebookHost.appRequests.Add(request);
			Dictionary<string, object> answer = new Dictionary<string, object> { { "cancelled", true } };
			if (!FacebookHost.appRequestCancelled)
			{
				List<string> picked = new List<string>();
				if (to is IEnumerable ids && !(to is string))
				{
					foreach (object id in ids)
						picked.Add(id.ToString());
				}
				else
				{
					foreach (var f in FacebookHost.friends)
						picked.Add(f.id);
				}
				request["to"] = picked;
				request["request"] = (1000 + FacebookHost.appRequests.Count).ToString();
				answer = new Dictionary<string, object> { { "request", request["request"] }, { "to", picked } };
			}
			if (callback != null)
				callback(new FacebookResult(answer, null));
		}

		static Dictionary<string, object> Person(string id, string first, string last)
		{
			return new Dictionary<string, object>
			{
				{ "id", id }, { "first_name", first }, { "last_name", last }, { "name", (first + " " + last).Trim() }
			};
		}
	}
}
