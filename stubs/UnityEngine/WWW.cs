// Stand-in of the Unity engine (no Unity on this machine): WWW (real HTTP on a background task; file:// reads the file; Host.urlAnswers answers the addresses it holds).
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		// A new connection for each request: a pooled one that the server has dropped would have the
		// client send the request again, and the server see it twice.
		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { PooledConnectionLifetime = TimeSpan.Zero });
		volatile bool done;
		byte[] data;
		string failure;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			foreach (var answer in Host.urlAnswers)
			{
				if (url.StartsWith(answer.Key))
				{
					data = answer.Value(url);
					failure = data == null ? "404 Not Found" : null;
					done = true;
					return;
				}
			}
			Task.Run(() => Fetch(url, form));
		}

		public bool isDone { get { return done; } }
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }

		async Task Fetch(string url, WWWForm form)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					data = File.ReadAllBytes(new Uri(url).LocalPath);
				}
				else
				{
					HttpResponseMessage response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, form.ToContent());
					data = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
			done = true;
		}
	}
}
