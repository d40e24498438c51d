// Part of the stand-in of the game server: the console program (port from argument 1 or GAME_SERVER_PORT, else free).
using System;
using System.IO;
using System.Threading;

namespace StandIn
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			string setting = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
			string charts = args.Length > 1 ? args[1] : FindCharts(Directory.GetCurrentDirectory()) ?? FindCharts(AppContext.BaseDirectory) ?? "charts";
			GameServer server = new GameServer(charts, string.IsNullOrEmpty(setting) ? 0 : int.Parse(setting));
			server.Start();
			Console.WriteLine("Gateway: " + server.GatewayUrl);
			Console.WriteLine("Assets:  " + server.AssetUrl);
			Console.WriteLine("Charts:  " + Path.GetFullPath(charts));
			Thread.Sleep(Timeout.Infinite);
		}

		// The nearest charts folder at or above the folder.
		static string FindCharts(string folder)
		{
			for (DirectoryInfo d = new DirectoryInfo(folder); d != null; d = d.Parent)
			{
				string charts = Path.Combine(d.FullName, "charts");
				if (Directory.Exists(charts))
					return charts;
			}
			return null;
		}
	}
}
