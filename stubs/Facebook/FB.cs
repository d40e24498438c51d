// Stand-in of the Facebook SDK for Unity: FB, sign-in, Graph API (only the fields asked), profile pictures and app requests answered at once from FacebookHost; nothing leaves the machine.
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

		/// <summary>
		/// This stub calls onInitComplete at once and ignores onHideUnity, unlike the SDK, which
		/// calls onInitComplete after its initialisation completes.
		/// </summary>
		public static void Init(Action onInitComplete, Action<bool> onHideUnity)
		{
			FacebookHost.initialised = true;
			UnityEngine.Host.urlAnswers[FacebookHost.GraphUrl] = FacebookHost.Picture;
			if (onInitComplete != null)
				onInitComplete();
		}

		/// <summary>
		/// This stub does nothing, unlike the SDK, which logs an app activation event.
		/// </summary>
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

		/// <summary>
		/// This stub answers at once from FacebookHost and ignores permissions, unlike the SDK,
		/// which runs Facebook's login flow.
		/// </summary>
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

		/// <summary>
		/// This stub answers locally at once and ignores method, and only queries starting with /me
		/// succeed, unlike the SDK, which sends the query to the Graph API.
		/// </summary>
		public static void API(string query, HttpMethod method, Action<IGraphResult> callback)
		{
			FacebookResult result;
			if (!IsLoggedIn)
				result = new FacebookResult(new Dictionary<string, object>(), "not signed in");
			else if (FacebookHost.graphError != null)
				result = new FacebookResult(new Dictionary<string, object>(), FacebookHost.graphError);
			else if (!query.StartsWith("/me"))
				result = new FacebookResult(new Dictionary<string, object>(), "unknown query " + query);
			else
				result = new FacebookResult(Fields(Person(FacebookHost.userId, FacebookHost.firstName, FacebookHost.lastName, true), Asked(query)), null);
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

		// The signed-in user's friends are listed, theirs are not (the user may be among them).
		static Dictionary<string, object> Person(string id, string first, string last, bool withFriends)
		{
			List<object> friends = new List<object>();
			if (withFriends)
			{
				foreach (var f in FacebookHost.friends)
					friends.Add(Person(f.id, f.firstName, f.lastName, false));
			}
			return new Dictionary<string, object>
			{
				{ "id", id }, { "first_name", first }, { "last_name", last }, { "name", (first + " " + last).Trim() },
				{ "friends", new Dictionary<string, object> { { "data", friends } } }
			};
		}

		// The fields a query asks for ("fields=a,b,c.fields(d,e)"), each with the fields asked of it.
		static Dictionary<string, string> Asked(string query)
		{
			Dictionary<string, string> asked = new Dictionary<string, string>();
			int at = query.IndexOf("fields=");
			string list = at < 0 ? "id,name" : query.Substring(at + 7);
			int depth = 0, start = 0;
			for (int i = 0; i <= list.Length; i++)
			{
				char c = i < list.Length ? list[i] : ',';
				depth += c == '(' ? 1 : c == ')' ? -1 : 0;
				if (c != ',' || depth > 0)
					continue;
				string field = list.Substring(start, i - start);
				int sub = field.IndexOf(".fields(");
				asked[sub < 0 ? field : field.Substring(0, sub)] = sub < 0 ? null : field.Substring(sub + 8, field.Length - sub - 9);
				start = i + 1;
			}
			return asked;
		}

		// Only the fields asked; a list's entries (friends' "data") with the fields asked of them.
		static Dictionary<string, object> Fields(Dictionary<string, object> person, Dictionary<string, string> asked)
		{
			Dictionary<string, object> answer = new Dictionary<string, object>();
			foreach (var field in asked)
			{
				if (!person.TryGetValue(field.Key, out object value))
					continue;
				if (field.Value != null && value is Dictionary<string, object> list)
				{
					List<object> data = new List<object>();
					foreach (object entry in (List<object>)list["data"])
						data.Add(Fields((Dictionary<string, object>)entry, Asked("fields=" + field.Value)));
					value = new Dictionary<string, object> { { "data", data } };
				}
				answer[field.Key] = value;
			}
			return answer;
		}
	}
}
