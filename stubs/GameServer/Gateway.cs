// Part of the stand-in of the game server: the gateway commands, with accounts, saves and gifts in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

namespace StandIn
{
	public class Gateway
	{
		const int MessageTypeDailyBonus = 3, MessageTypeScreenshotBonus = 4, MessageTypeGift = 5, MessageTypeGiftBlackList = 7, DaysInBonusWeek = 7;
		readonly object sync = new object();
		readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
		readonly Dictionary<string, List<JsonNode>> inbox = new Dictionary<string, List<JsonNode>>();
		readonly Dictionary<string, bool> gifts = new Dictionary<string, bool>();
		readonly List<GatewayRequest> requests = new List<GatewayRequest>();
		readonly List<string> debugLogs = new List<string>();

		// The chart version "reAs" reports as aV.abCC.
		public string ChartVersion { get; set; } = "1";
		// Turns the dSiD of "lSocAcc", "dsAe" and "unLkS" (sent processed, then URL-escaped) back into the
		// social id, after the URL-unescaping: Base64 of UTF-8 as the game's ServerData, else kept as sent.
		public Func<string, string> DecodeSocialId { get; set; } = FromBase64;

		public List<GatewayRequest> Requests { get { lock (sync) return requests.ToList(); } }
		public List<string> Commands { get { lock (sync) return requests.Select(r => r.Command).ToList(); } }
		public List<string> DebugLogs { get { lock (sync) return debugLogs.ToList(); } }
		// The server's clock; its date is the day of a login.
		public Func<DateTime> Clock { get; set; } = () => DateTime.UtcNow;

		public static string SocialKey(string net, string id) { return net + "|" + id; }

		// An anonymous player's own identity: its game id, else (before it has one) its device.
		public static string PlayerKey(string bvId) { return "bvId|" + bvId; }

		public static string DeviceKey(string deviceId) { return "device|" + deviceId; }

		// Queues a client message ("cMt" type, "cMm" content) for the account of the key, sent with its next login.
		public void Push(string key, int type, JsonNode message)
		{
			lock (sync)
				Queue(key, type, message);
		}

		public Account FindAccount(string key)
		{
			lock (sync) return accounts.TryGetValue(key, out Account a) ? a : null;
		}

		public void Clear()
		{
			lock (sync)
			{
				accounts.Clear();
				inbox.Clear();
				gifts.Clear();
				requests.Clear();
				debugLogs.Clear();
				Clock = () => DateTime.UtcNow;
			}
		}

		// Answers one form post; null when it is malformed (no "c").
		public string Handle(Dictionary<string, string> form, Dictionary<string, byte[]> files)
		{
			string c = Field(form, "c");
			if (string.IsNullOrEmpty(c))
				return null;
			JsonObject j = null;
			try
			{
				j = JsonNode.Parse(Field(form, "j") ?? "{}") as JsonObject;
			}
			catch (Exception)
			{
			}
			j = j ?? new JsonObject();
			string body = Field(form, "b");
			string bvId = Token(Field(form, "stST"), "bvId");
			string key = c == "vb" ? SocialKey(S(j, "dSiNet"), S(j, "dSiD")) : S(j, "sId") != "" ? SocialKey(S(j, "sNet"), S(j, "sId")) : bvId != "" ? PlayerKey(bvId) : DeviceKey(FromBase64(Field(form, "stSD") ?? ""));
			string linked = SocialKey(S(j, "dSiNet"), DecodeSocialId(WebUtility.UrlDecode(S(j, "dSiD"))));
			string pN = S(j, "pN");
			// The aliases of the player's social accounts by network, as "sAUsAccAl" sends them.
			JsonObject aliases = j["sAUsAccAl"] as JsonObject ?? new JsonObject();
			JsonObject r = new JsonObject { ["s"] = true };
			string b = null, cM = null, ids = null;
			Account a;
			lock (sync)
			{
				requests.Add(new GatewayRequest { Command = c, AccountKey = key, Json = j, Body = body, Form = form, Files = files });
				switch (c)
				{
					case "ali":
					case "ca":
					case "ap":
						a = Get(key, true, pN, bvId, aliases);
						r["bvId"] = a.Id;
						if (c == "ali")
							cM = Login(a);
						break;
					case "li":
						a = Get(key, true, pN, bvId, aliases);
						r["bvId"] = a.Id;
						r["ts"] = Now();
						cM = Login(a);
						ids = a.Identities.Count > 0 ? Identities(a) : null;
						break;
					case "vb":
					case "ld":
						a = Get(key, false, null);
						if (a != null && a.Body != null)
							b = a.Body;
						else
							r["s"] = false;
						if (c == "ld" && a != null && a.Identities.Count > 0)
							ids = Identities(a);
						if (c == "vb" && a != null)
						{
							r["bvId"] = a.Id;
							r["ts"] = Now();
						}
						break;
					case "sd":
						Store(Get(key, true, pN, bvId, aliases), body, j).StateKey = S(j, "k");
						break;
					case "reAs":
						r["aV"] = new JsonObject { ["abCC"] = ChartVersion };
						break;
					case "lSocAcc":
						a = Get(key, true, pN, bvId, aliases);
						// A social account that another player's account holds is "already used".
						if (accounts.TryGetValue(linked, out Account used) && used != a)
						{
							r["s"] = false;
							r["fR"] = "sALifAe";
							break;
						}
						Store(a, body, j);
						accounts[linked] = a;
						a.Keys.Add(linked);
						a.Identities[linked] = new JsonObject { ["dSiNet"] = S(j, "dSiNet"), ["dSiD"] = linked.Substring(linked.IndexOf('|') + 1), ["dSA"] = S(j, "dSA") };
						r["bvId"] = a.Id;
						r["lpTa"] = true;
						ids = Identities(a);
						break;
					case "dsAe":
						a = Get(linked, false, null);
						r["e"] = a != null;
						r["bvId"] = a != null ? a.Id : "";
						r["r"] = a != null ? "sAaE" : "sAnE";
						// The identity token: URL-escaped Base64 of a JSON object of strings, as the game's SocialTTIdentity.
						if (a != null)
							r["stST"] = WebUtility.UrlEncode(Convert.ToBase64String(Encoding.UTF8.GetBytes(new JsonObject { ["bvId"] = a.Id }.ToJsonString())));
						break;
					case "unLkS":
						a = Get(key, false, null);
						if (a != null && accounts.TryGetValue(linked, out Account l) && l == a)
						{
							accounts.Remove(linked);
							a.Keys.Remove(linked);
							a.Identities.Remove(linked);
						}
						// An account left with no social account goes on as a new local-only one: its id is
						// the "pId" of "sAtnLoc", processed and escaped as the identity token.
						if (a != null && a.Identities.Count == 0)
						{
							string newId = Guid.NewGuid().ToString("N");
							Account local = Get(PlayerKey(newId), true, a.Alias, newId);
							local.Body = a.Body;
							local.Summary = a.Summary;
							r["sAtTloc"] = true;
							r["sAtnLoc"] = new JsonObject { ["pId"] = WebUtility.UrlEncode(Convert.ToBase64String(Encoding.UTF8.GetBytes(local.Id))) };
							ids = "[]";
							break;
						}
						r["sAtUn"] = S(j, "dSiNet");
						ids = a != null ? Identities(a) : "[]";
						break;
					case "bi":
						JsonArray bud = new JsonArray();
						foreach (JsonNode n in j["bud"] as JsonArray ?? new JsonArray())
						{
							JsonObject o = n as JsonObject ?? new JsonObject();
							a = Get(SocialKey(S(o, "dSiNet"), S(o, "dSiD")), false, null);
							bud.Add(new JsonObject { ["dSiNet"] = S(o, "dSiNet"), ["dSiD"] = S(o, "dSiD"), ["bvId"] = a != null ? a.Id : "", ["pN"] = a != null ? a.Alias ?? "" : "", ["lvl"] = a != null ? a.Level : 0, ["hasBV"] = a != null });
						}
						r["bud"] = bud;
						break;
					case "sg":
						string gId = Guid.NewGuid().ToString("N");
						string to = SocialKey(S(j, "gToNet"), S(j, "gToSid"));
						a = Get(key, false, null);
						// The sender as the friend knows them: its social account on the friend's network, else as sent.
						JsonObject from = a?.Identities.Values.FirstOrDefault(i => S(i, "dSiNet") == S(j, "gToNet")) ?? new JsonObject { ["dSiNet"] = S(j, "sNet"), ["dSiD"] = S(j, "sId") };
						if (!inbox.ContainsKey(to))
							inbox[to] = new List<JsonNode>();
						inbox[to].Add(new JsonObject { ["cMt"] = MessageTypeGift, ["cMm"] = new JsonObject { ["gFromNet"] = S(from, "dSiNet"), ["gFromSid"] = S(from, "dSiD"), ["gT"] = j["gT"]?.DeepClone(), ["gV"] = j["gV"]?.DeepClone(), ["gId"] = gId } });
						gifts[gId] = false;
						if (a != null)
							a.GivenTo[to] = Clock().Date;
						r["gId"] = gId;
						break;
					case "vg":
						JsonArray ok = new JsonArray();
						foreach (JsonNode n in j["g"] as JsonArray ?? new JsonArray())
						{
							string id = (n as JsonObject)?["gId"]?.ToString() ?? "";
							if (gifts.TryGetValue(id, out bool verified) && !verified)
							{
								gifts[id] = true;
								ok.Add(id);
							}
						}
						r["g"] = ok;
						break;
					case "rp":
						a = Get(key, false, null);
						if (a != null)
						{
							a.Body = null;
							a.StateKey = null;
							a.Summary = null;
						}
						break;
					case "cr":
					case "aCr":
						r["v"] = false;
						break;
					case "sSsS":
					case "sSsA":
						// The screenshot-share award: pending until claimed, claimed once; its stars come with the next login.
						a = Get(key, false, null);
						r["a"] = a != null && !a.ScreenshotAwardClaimed;
						if (c == "sSsA" && a != null && !a.ScreenshotAwardClaimed)
						{
							a.ScreenshotAwardClaimed = true;
							Queue(a.Keys[0], MessageTypeScreenshotBonus, new JsonObject { ["cMBl"] = 1 });
						}
						break;
					case "sde":
						debugLogs.Add(body ?? "");
						break;
					case "pi":
					case "sSet":
					case "sMet":
						break;
					default:
						r["s"] = false;
						break;
				}
			}
			StringBuilder reply = new StringBuilder();
			reply.Append("qId=").Append(Pair(Field(form, "qId") ?? "")).Append("&j=").Append(Pair(r.ToJsonString()));
			if (b != null)
				reply.Append("&b=").Append(Pair(b));
			if (cM != null)
				reply.Append("&cM=").Append(Pair(cM));
			if (ids != null)
				reply.Append("&idSAccs=").Append(Pair(ids));
			return reply.ToString();
		}

		// A new account takes the game id the player already holds, unless another account has it.
		Account Get(string key, bool create, string alias, string bvId = "", JsonObject aliases = null)
		{
			if (!accounts.TryGetValue(key, out Account a) && create)
			{
				bool idTaken = bvId == "" || accounts.Values.Any(o => o.Id == bvId);
				a = new Account { Id = idTaken ? Guid.NewGuid().ToString("N") : bvId };
				a.Keys.Add(key);
				accounts[key] = a;
				string net = key.Substring(0, key.IndexOf('|'));
				if (!key.StartsWith(PlayerKey("")) && !key.StartsWith(DeviceKey("")))
					a.Identities[key] = new JsonObject { ["dSiNet"] = net, ["dSiD"] = key.Substring(key.IndexOf('|') + 1), ["dSA"] = aliases?[net]?.ToString() ?? "" };
			}
			if (a != null && !string.IsNullOrEmpty(alias))
				a.Alias = alias;
			return a;
		}

		static Account Store(Account a, string body, JsonObject j)
		{
			a.Body = body ?? "";
			a.Summary = j["pdO"]?.DeepClone() as JsonObject;
			return a;
		}

		// On the first login of a day the daily bonus for the day's place in the run of days (1 to 7, then again);
		// on each, the friends the account gave a gift to that day, who may not be given another.
		string Login(Account a)
		{
			DateTime today = Clock().Date;
			if (a.LastLoginDay != today)
			{
				a.DaysInRun = a.LastLoginDay == today.AddDays(-1) ? a.DaysInRun % DaysInBonusWeek + 1 : 1;
				a.LastLoginDay = today;
				Queue(a.Keys[0], MessageTypeDailyBonus, new JsonObject { ["cMBl"] = a.DaysInRun });
			}
			JsonArray given = new JsonArray(a.GivenTo.Where(g => g.Value == today).Select(g => (JsonNode)new JsonObject { ["dSiNet"] = g.Key.Substring(0, g.Key.IndexOf('|')), ["dSiD"] = g.Key.Substring(g.Key.IndexOf('|') + 1) }).ToArray());
			if (given.Count > 0)
				Queue(a.Keys[0], MessageTypeGiftBlackList, given);
			return TakeMessages(a);
		}

		void Queue(string key, int type, JsonNode message)
		{
			if (!inbox.ContainsKey(key))
				inbox[key] = new List<JsonNode>();
			inbox[key].Add(new JsonObject { ["cMt"] = type, ["cMm"] = message });
		}

		// The server's clock in Unix seconds.
		long Now()
		{
			return (long)(Clock() - DateTime.UnixEpoch).TotalSeconds;
		}

		// The pending client messages of every key of the account, as a JSON list, then cleared; null when none.
		string TakeMessages(Account a)
		{
			JsonArray list = new JsonArray();
			foreach (string k in a.Keys)
			{
				if (inbox.TryGetValue(k, out List<JsonNode> m))
				{
					m.ForEach(list.Add);
					inbox.Remove(k);
				}
			}
			return list.Count > 0 ? list.ToJsonString() : null;
		}

		static string Identities(Account a)
		{
			return new JsonArray(a.Identities.Values.Select(i => (JsonNode)i.DeepClone()).ToArray()).ToJsonString();
		}

		static string FromBase64(string s)
		{
			try
			{
				return Encoding.UTF8.GetString(Convert.FromBase64String(s));
			}
			catch (FormatException)
			{
				return s;
			}
		}

		// One field of an identity token (Base64 of a JSON object of strings); "" when absent.
		static string Token(string token, string name)
		{
			try
			{
				return (JsonNode.Parse(FromBase64(token ?? "")) as JsonObject)?[name]?.ToString() ?? "";
			}
			catch (Exception)
			{
				return "";
			}
		}

		static string Field(Dictionary<string, string> form, string name)
		{
			return form.TryGetValue(name, out string v) ? v : null;
		}

		static string S(JsonObject o, string name)
		{
			return o[name]?.ToString() ?? "";
		}

		// A reply value never holds a raw "=" or "&": the client splits on both.
		static string Pair(string v)
		{
			return v.Replace("=", ":EQUALS:").Replace("&", "%26");
		}
	}
}
