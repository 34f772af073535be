// Stand-in for the game's web servers (sign-in, ranking, daily connect reward, logs, the two chat webhooks,
// purchase validation, One Store TID, the debug log): an HTTP server on 127.0.0.1 that answers from what it
// is sent and what it keeps in <data folder>/server.json.
//   dotnet run --project stubs/GameServer -- [PORT (5080)] [DATA FOLDER (ServerData)]
// Paths (the game's URLs keep their path and query through GAME_SERVER_URL):
//   POST /sign/sign            {uuid?, AppVersion, token, country...} -> {result:0, uuid, purchased} (a new uuid for a new
//                              device), or {result:1, marketURL} when a newer AppVersion has signed in before
//   POST /ranking/normal, /ranking/boss  {uuid, score} -> {result:0, worldranking}: how many uuids hold a higher best score
//   POST /reward/check, /reward/get  {uuid} -> result 0 while today's reward is not taken (get: + magicstone), else 1
//   POST /prod/log, POST /services/... (chat webhooks), GET /log?message=  stored in "posts"
//   GET  /iap/android/validation/?purchaseToken=&productId=&deviceId=&validationCode=C
//        -> {validationCode: C ^ 2015112803, purchaseToken, status:"1", consumption:"0"|"1"} for a token under
//           "purchases" in server.json ({token: {productId, consumed}}: what Google Play would know of a paid
//           purchase; nothing here adds one), else status "0"; GET /iap/android/consume/?purchaseToken=  marks it consumed
//   POST /iap/onestore/gentid  -> {result:0, tid} a new id per request
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace GameServer
{
	public class Server
	{
		const int ValidationKey = 2015112803;	// Purchaser.Transaction.isValidCode
		const int ConnectRewardMagicStone = 10;

		static readonly JsonSerializerOptions s_Readable = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		HttpListener m_Listener = new HttpListener();
		string m_File;
		JsonObject m_Data;
		public string Url;

		public Server(int port, string dataDir)
		{
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Url = "http://127.0.0.1:" + port;
			Directory.CreateDirectory(dataDir);
			m_File = Path.Combine(dataDir, "server.json");
			m_Data = File.Exists(m_File) ? JsonNode.Parse(File.ReadAllText(m_File)).AsObject() : new JsonObject();
			foreach (string key in new[] { "devices", "ranking", "rewards", "purchases" })
				if (m_Data[key] == null) m_Data[key] = new JsonObject();
			if (m_Data["posts"] == null) m_Data["posts"] = new JsonArray();
			m_Listener.Prefixes.Add(Url + "/");
		}

		public void Start()
		{
			m_Listener.Start();
			new Thread(Loop) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			m_Listener.Close();
		}

		void Loop()
		{
			while (m_Listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = m_Listener.GetContext(); }
				catch (Exception) { return; }
				string answer;
				int status = 200;
				try
				{
					string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
					lock (m_Data) answer = Answer(ctx.Request.Url.AbsolutePath, ctx.Request.Url.Query, body);
					if (answer == null) { status = 404; answer = "{}"; }
				}
				catch (Exception e) { status = 400; answer = new JsonObject { ["error"] = e.Message }.ToJsonString(); }
				byte[] bytes = Encoding.UTF8.GetBytes(answer);
				ctx.Response.StatusCode = status;
				ctx.Response.ContentType = "application/json; charset=utf-8";
				ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
				ctx.Response.Close();
			}
		}

		string Answer(string path, string rawQuery, string body)
		{
			NameValueCollection query = HttpUtility.ParseQueryString(rawQuery);
			string today = DateTime.Now.ToString("yyyy-MM-dd");
			JsonObject answer = new JsonObject { ["result"] = 0 };
			if (path == "/prod/log" || path == "/log" || path.StartsWith("/services/"))
			{
				m_Data["posts"].AsArray().Add(new JsonObject { ["path"] = path, ["query"] = rawQuery, ["body"] = body, ["time"] = DateTime.Now.ToString("s") });
				Save();
				return answer.ToJsonString();
			}
			if (path == "/iap/android/validation/" || path == "/iap/android/consume/")
			{
				string token = query["purchaseToken"] ?? "";
				JsonObject purchase = m_Data["purchases"][token] as JsonObject;
				if (path.EndsWith("consume/"))
				{
					if (purchase != null) purchase["consumed"] = true;
					Save();
					return answer.ToJsonString();
				}
				bool known = purchase != null && (string)purchase["productId"] == query["productId"];
				if (known) purchase["deviceId"] = query["deviceId"];
				Save();
				return new JsonObject
				{
					["validationCode"] = known ? int.Parse(query["validationCode"]) ^ ValidationKey : 0,
					["purchaseToken"] = token,
					["status"] = known ? "1" : "0",
					["consumption"] = known && (bool)purchase["consumed"] ? "1" : "0",
				}.ToJsonString();
			}

			JsonObject sent = body.Trim().Length > 0 ? JsonNode.Parse(body).AsObject() : new JsonObject();
			string uuid = sent["uuid"] == null ? "" : sent["uuid"].ToString();
			switch (path)
			{
			case "/iap/onestore/gentid":
				int count = (int?)m_Data["tidCount"] ?? 0;
				m_Data["tidCount"] = count + 1;
				answer["tid"] = "TID" + DateTime.Now.ToString("yyyyMMdd") + (count + 1).ToString("D8");
				break;
			case "/sign/sign":
				string version = sent["AppVersion"].ToString();
				string latest = (string)m_Data["latestVersion"] ?? version;
				if (Newer(version, latest)) latest = version;
				m_Data["latestVersion"] = latest;
				if (uuid == "") uuid = Guid.NewGuid().ToString("N");
				sent["uuid"] = uuid;
				sent["time"] = DateTime.Now.ToString("s");
				m_Data["devices"][uuid] = sent.DeepClone();
				if (Newer(latest, version))
				{
					answer["result"] = 1;
					answer["marketURL"] = "market://details?id=" + sent["app"];
					break;
				}
				answer["uuid"] = uuid;
				answer["purchased"] = m_Data["purchases"].AsObject().Any(p => (string)p.Value["deviceId"] == uuid) ? 1 : 0;
				break;
			case "/ranking/normal":
			case "/ranking/boss":
				if (uuid == "") { answer["result"] = 1; break; }
				long score = (long)sent["score"];
				string board = path.Substring("/ranking/".Length);
				if (m_Data["ranking"][board] == null) m_Data["ranking"][board] = new JsonObject();
				JsonObject ranking = m_Data["ranking"][board].AsObject();
				if (ranking[uuid] == null || (long)ranking[uuid] < score) ranking[uuid] = score;
				long best = (long)ranking[uuid];
				answer["worldranking"] = ranking.Count(r => (long)r.Value > best);
				break;
			case "/reward/check":
			case "/reward/get":
				if (uuid == "" || (string)m_Data["rewards"][uuid] == today) { answer["result"] = 1; break; }
				if (path == "/reward/get")
				{
					m_Data["rewards"][uuid] = today;
					answer["magicstone"] = ConnectRewardMagicStone;
				}
				break;
			default:
				return null;
			}
			Save();
			return answer.ToJsonString();
		}

		static bool Newer(string a, string b)
		{
			Version va, vb;
			return Version.TryParse(a, out va) && Version.TryParse(b, out vb) ? va > vb : string.CompareOrdinal(a, b) > 0;
		}

		void Save()
		{
			// written whole, then moved in, so that a reader never sees half a file
			File.WriteAllText(m_File + ".tmp", m_Data.ToJsonString(s_Readable));
			File.Move(m_File + ".tmp", m_File, true);
		}
	}

	public static class Program
	{
		public static void Main(string[] args)
		{
			string dataDir = args.Length > 1 ? args[1] : "ServerData";
			Server server = new Server(args.Length > 0 ? int.Parse(args[0]) : 5080, dataDir);
			server.Start();
			Console.WriteLine("game server on " + server.Url + ", data in " + Path.GetFullPath(dataDir));
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
