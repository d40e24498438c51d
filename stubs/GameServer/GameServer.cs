// Part of the stand-in of the game server: HTTP on 127.0.0.1, the gateway at /gateway and the asset CDN at /assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace StandIn
{
	public class GameServer
	{
		// What every bundle download gets; the game's loader turns any successful download into an empty bundle.
		public static readonly byte[] BlankBundle = Encoding.ASCII.GetBytes("BLANKBUNDLE");
		// The art the CDN holds (birth announcements): a blank 1x1 picture.
		public static readonly byte[] BlankImage = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
		readonly string chartsFolder;
		HttpListener listener;

		public GameServer(string chartsFolder, int port = 0)
		{
			this.chartsFolder = chartsFolder;
			Port = port;
		}

		public int Port { get; private set; }
		public string GatewayUrl { get { return "http://127.0.0.1:" + Port + "/gateway"; } }
		// No trailing slash. Charts are asked at AssetUrl + "/<version>/charts/<Name>Chart.txt"; bundles at
		// "<AssetUrl>/assetBundles/Android/<file>.unity3d" (also without the slash after "assets"); birth
		// announcements at "<AssetUrl>/birthAnnouncements/<language>/<name>.jpg".
		public string AssetUrl { get { return "http://127.0.0.1:" + Port + "/assets"; } }
		public Gateway Gateway { get; } = new Gateway();
		// Where each request is logged in one line; null for none.
		public TextWriter Log { get; set; } = Console.Out;
		public List<GatewayRequest> Requests { get { return Gateway.Requests; } }
		public List<string> Commands { get { return Gateway.Commands; } }

		public Account FindAccount(string key) { return Gateway.FindAccount(key); }

		public void Start()
		{
			if (Port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				Port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
			listener.Start();
			HttpListener l = listener;
			Task.Run(async () =>
			{
				while (l.IsListening)
				{
					HttpListenerContext context;
					try
					{
						context = await l.GetContextAsync();
					}
					catch (Exception)
					{
						return;
					}
					_ = Task.Run(() => Serve(context));
				}
			});
		}

		public void Stop()
		{
			if (listener != null)
				listener.Close();
			listener = null;
		}

		void Serve(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
			string note = "";
			int status = 404;
			byte[] reply = new byte[0];
			string type = "text/plain; charset=utf-8";
			try
			{
				if (request.HttpMethod == "POST" && path.TrimEnd('/') == "/gateway")
				{
					Dictionary<string, string> form = new Dictionary<string, string>();
					Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
					MemoryStream data = new MemoryStream();
					request.InputStream.CopyTo(data);
					ReadForm(request.ContentType ?? "", data.ToArray(), form, files);
					string answer = Gateway.Handle(form, files);
					note = form.TryGetValue("c", out string c) ? " c=" + c : "";
					status = answer == null ? 400 : 200;
					reply = Encoding.UTF8.GetBytes(answer ?? "no command");
				}
				else if (request.HttpMethod == "GET" && path.StartsWith("/assets"))
				{
					string name = Path.GetFileName(path);
					string file = Path.Combine(chartsFolder ?? "", name);
					if (path.Contains("/charts/") && name.EndsWith("Chart.txt") && File.Exists(file))
					{
						status = 200;
						reply = File.ReadAllBytes(file);
					}
					else if (path.Contains("assetBundles/Android/") && name.EndsWith(".unity3d"))
					{
						status = 200;
						reply = BlankBundle;
						type = "application/octet-stream";
					}
					else if (path.Contains("/birthAnnouncements/") && name.EndsWith(".jpg"))
					{
						status = 200;
						reply = BlankImage;
						type = "image/png";
					}
				}
			}
			catch (Exception e)
			{
				status = 500;
				reply = Encoding.UTF8.GetBytes(e.Message);
			}
			Log?.WriteLine("[GameServer] " + request.HttpMethod + " " + path + note + " -> " + status + " (" + reply.Length + " bytes)");
			try
			{
				context.Response.StatusCode = status;
				context.Response.ContentType = type;
				context.Response.ContentLength64 = reply.Length;
				context.Response.OutputStream.Write(reply, 0, reply.Length);
				context.Response.Close();
			}
			catch (Exception)
			{
			}
		}

		// Reads an url-encoded or a multipart form; parts with a file name go to files as bytes.
		static void ReadForm(string contentType, byte[] data, Dictionary<string, string> form, Dictionary<string, byte[]> files)
		{
			Match boundary = Regex.Match(contentType, "boundary=\"?([^\";]+)\"?");
			if (!contentType.StartsWith("multipart/form-data") || !boundary.Success)
			{
				foreach (string pair in Encoding.UTF8.GetString(data).Split('&', StringSplitOptions.RemoveEmptyEntries))
				{
					int eq = pair.IndexOf('=');
					form[WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
				}
				return;
			}
			// Latin-1 maps each byte to one char, so binary parts survive the split.
			foreach (string part in Encoding.Latin1.GetString(data).Split("--" + boundary.Groups[1].Value))
			{
				int end = part.IndexOf("\r\n\r\n");
				Match name = Regex.Match(end < 0 ? "" : part.Substring(0, end), "[;\\s]name=\"?([^\";\\r\\n]*)\"?");
				if (!name.Success)
					continue;
				string content = part.Substring(end + 4);
				byte[] bytes = Encoding.Latin1.GetBytes(content.EndsWith("\r\n") ? content.Substring(0, content.Length - 2) : content);
				if (Regex.IsMatch(part.Substring(0, end), "filename\\*?="))
					files[name.Groups[1].Value] = bytes;
				else
					form[name.Groups[1].Value] = Encoding.UTF8.GetString(bytes);
			}
		}
	}
}
