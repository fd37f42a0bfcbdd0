// Stand-in for the game's server: answers the client's login-flow endpoints from the data files
// (server.json: versions and store URL; login.json: the player's state; master.json: master data,
// served as Thrift binary written by the game's own ThriftMasterData.MasterData.Write).
// Every API call checks the SDK session token (401), the client version (412) and the master data
// version (409), as the client's BBRequest expects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Thrift.Protocol;
using Thrift.Transport;
using ThriftMasterData;

namespace GameServer
{
	public class LocalGameServer : IDisposable
	{
		const string TokenHeader = "sellevan-token";
		const string TokenPrefix = "lcd-local.";

		readonly string dataDir;
		readonly HttpListener listener = new HttpListener();
		readonly HashSet<string> liveTokens = new HashSet<string>();
		readonly HashSet<string> expiredTokens = new HashSet<string>();
		readonly HashSet<string> knownUsers = new HashSet<string>();
		readonly Dictionary<string, JObject> players = new Dictionary<string, JObject>();
		readonly Dictionary<string, Handler> routes = new Dictionary<string, Handler>();
		readonly Dictionary<string, Func<string, byte[]>> files = new Dictionary<string, Func<string, byte[]>>();
		readonly object sync = new object();

		/// <summary>Answers one API call of a signed-in user: the reply's body, or a ServerError.</summary>
		public delegate JObject Handler(string user, HttpListenerRequest request, JObject body);

		public LocalGameServer(string dataDir)
		{
			this.dataDir = dataDir;
			var settings = JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "server.json")));
			MasterDataVersion = (int)settings["masterDataVersion"];
			MinClientVersion = (string)settings["minClientVersion"];
			AppstoreUrl = (string)settings["androidAppstoreUrl"];
			foreach (var type in typeof(LocalGameServer).Assembly.GetTypes())
			{
				if (typeof(IRoutes).IsAssignableFrom(type) && !type.IsInterface)
				{
					((IRoutes)Activator.CreateInstance(type)).Register(this);
				}
			}
		}

		/// <summary>Lets a file of routes add its part of the player's state to the login reply.</summary>
		public event Action<string, JObject> LoggingIn;

		/// <summary>Adds the handler of "METHOD /path" (a file of routes calls it from IRoutes.Register).</summary>
		public void Route(string route, Handler handler)
		{
			routes[route] = handler;
		}

		/// <summary>Serves the files under "/prefix/" without a session, as a CDN does: the file's bytes, or null (404).</summary>
		public void Files(string prefix, Func<string, byte[]> file)
		{
			files[prefix] = file;
		}

		/// <summary>A data file of the server, as JSON.</summary>
		public JToken Data(string file)
		{
			return JToken.Parse(File.ReadAllText(Path.Combine(dataDir, file)));
		}

		/// <summary>
		/// The user's player state (from login.json at first, a later user with a gamer id of its
		/// own), kept and changed while the server runs.
		/// </summary>
		public JObject Player(string user)
		{
			lock (sync)
			{
				JObject state;
				if (!players.TryGetValue(user, out state))
				{
					state = (JObject)Data("login.json");
					state["gamer"]["id"] = (long)state["gamer"]["id"] + players.Count;
					// A new player's first day of daily achievements starts now.
					state["gamer"]["dailyAchievementStartAt"] = Now.ToUnixTimeSeconds();
					players[user] = state;
				}
				return state;
			}
		}

		/// <summary>The user's state as the login sends it: the player's, with what the files of routes add.</summary>
		public JObject LoginState(string user)
		{
			lock (sync)
			{
				var login = (JObject)Player(user).DeepClone();
				LoggingIn?.Invoke(user, login);
				return login;
			}
		}

		/// <summary>The player states of every user so far.</summary>
		public List<JObject> Players()
		{
			lock (sync)
			{
				return new List<JObject>(players.Values);
			}
		}

		/// <summary>
		/// Takes the price from the user's premium-currency ledger ("asc", 0 at first; only a paid
		/// purchase of the billing stand-in credits it, see BankRoutes); a short balance refuses the
		/// request and takes nothing.
		/// </summary>
		public void ChargePremium(string user, int price)
		{
			var player = Player(user);
			int balance = (int?)player["asc"] ?? 0;
			if (balance < price)
			{
				throw new ServerError(400, 0, "not enough premium currency");
			}
			player["asc"] = balance - price;
		}

		/// <summary>The server's clock: the machine's, moved on by what a test adds (MoveClock); replies carry it as their timestamp.</summary>
		public DateTimeOffset Now
		{
			get { return DateTimeOffset.UtcNow + clockMoved; }
		}

		TimeSpan clockMoved;

		/// <summary>Moves the server's clock on, as time passing between two sessions does.</summary>
		public void MoveClock(TimeSpan by)
		{
			clockMoved += by;
		}

		/// <summary>The master data version clients must send; another one is answered 409.</summary>
		public int MasterDataVersion { get; set; }

		/// <summary>While set, master data downloads are answered 503, as when the CDN can't be reached.</summary>
		public bool MasterDataUnavailable { get; set; }

		/// <summary>Older clients are answered 412 (update required).</summary>
		public string MinClientVersion { get; set; }

		public string AppstoreUrl { get; set; }

		public int Port { get; private set; }

		public void Start(int port)
		{
			Port = port;
			listener.Prefixes.Add("http://localhost:" + port + "/");
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Task.Run(Serve);
		}

		/// <summary>Ends every session so far: their tokens are answered 401 from now on.</summary>
		public void ExpireSessions()
		{
			lock (sync)
			{
				expiredTokens.UnionWith(liveTokens);
				liveTokens.Clear();
			}
		}

		/// <summary>Master data of the data file as the client downloads it.</summary>
		public byte[] MasterDataBytes()
		{
			var masterData = JsonConvert.DeserializeObject<MasterData>(File.ReadAllText(Path.Combine(dataDir, "master.json")));
			var buffer = new TMemoryBuffer();
			masterData.Write(new TBinaryProtocol(buffer));
			return buffer.GetBuffer();
		}

		public void Dispose()
		{
			if (listener.IsListening)
			{
				listener.Stop();
			}
			listener.Close();
		}

		async Task Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await listener.GetContextAsync().ConfigureAwait(false);
				}
				catch (Exception)
				{
					return;
				}
				try
				{
					Answer(context);
				}
				catch (Exception e)
				{
					Reply(context, 500, new JObject { ["reason"] = e.Message });
				}
			}
		}

		void Answer(HttpListenerContext context)
		{
			var request = context.Request;
			string path = request.Url.AbsolutePath.TrimEnd('/');
			Console.WriteLine("GameServer: " + request.HttpMethod + " " + request.Url.PathAndQuery);

			string masterPath = "/masterdata/" + MasterDataVersion + "/client_master.bin";
			if (path.StartsWith("/masterdata/"))
			{
				if (MasterDataUnavailable)
				{
					Reply(context, 503, new JObject { ["reason"] = "master data unavailable" });
					return;
				}
				if (path != masterPath)
				{
					Reply(context, 404, new JObject { ["reason"] = "no such master data" });
					return;
				}
				var bytes = MasterDataBytes();
				context.Response.ContentType = "application/octet-stream";
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
				return;
			}

			foreach (var entry in files)
			{
				if (path.StartsWith(entry.Key + "/"))
				{
					var file = entry.Value(path.Substring(entry.Key.Length + 1));
					if (file == null)
					{
						Reply(context, 404, new JObject { ["reason"] = "no such file" });
						return;
					}
					context.Response.ContentType = "application/octet-stream";
					context.Response.OutputStream.Write(file, 0, file.Length);
					context.Response.Close();
					return;
				}
			}

			if (path.StartsWith("/analytics/"))
			{
				// The SDK's analytics channel: events are taken and dropped.
				Reply(context, 200, new JObject());
				return;
			}

			string token = request.Headers[TokenHeader];
			lock (sync)
			{
				if (string.IsNullOrEmpty(token) || !token.StartsWith(TokenPrefix) || expiredTokens.Contains(token))
				{
					Reply(context, 401, new JObject { ["reason"] = "session expired" });
					return;
				}
				liveTokens.Add(token);
			}
			// The SDK's own web channel (billing, support) sends no game versions.
			bool sdk = path.StartsWith("/bank/") || path.StartsWith("/helpshift/");
			Version clientVersion;
			if (!sdk && (!Version.TryParse(request.QueryString["clientVersion"], out clientVersion) || clientVersion < Version.Parse(MinClientVersion)))
			{
				Reply(context, 412, new JObject { ["reason"] = "update required", ["androidAppstoreUrl"] = AppstoreUrl });
				return;
			}
			if (!sdk && request.QueryString["masterVersion"] != MasterDataVersion.ToString())
			{
				Reply(context, 409, new JObject { ["reason"] = "master data changed", ["masterDataVersion"] = MasterDataVersion });
				return;
			}

			// The SDK user is the middle part of the token.
			string user = token.Substring(TokenPrefix.Length).Split('.')[0];
			string route = request.HttpMethod + " " + path;
			switch (route)
			{
				case "GET /auth/prelogin":
					bool active;
					lock (sync)
					{
						active = knownUsers.Contains(user);
					}
					Reply(context, 200, Result(new JObject { ["activeUser"] = active }));
					break;
				case "POST /auth/login":
					JObject login;
					lock (sync)
					{
						knownUsers.Add(user);
						login = LoginState(user);
					}
					Reply(context, 200, login);
					break;
				case "GET /auth/token":
					Reply(context, 200, Result(new JObject { ["oauth_token"] = Guid.NewGuid().ToString("N") }));
					break;
				case "GET /gamer/sync":
					Reply(context, 200, Result(new JObject { ["gamerSync"] = Player(user)["gamerSync"] }));
					break;
				default:
					Handler handler;
					if (!routes.TryGetValue(route, out handler))
					{
						Reply(context, 404, new JObject { ["reason"] = "unknown endpoint " + route });
						break;
					}
					JObject body = null;
					using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
					{
						string text = reader.ReadToEnd();
						body = string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
					}
					try
					{
						JObject reply;
						lock (sync)
						{
							reply = handler(user, request, body);
						}
						Reply(context, 200, reply);
					}
					catch (ServerError e)
					{
						Reply(context, e.Status, new JObject { ["reason"] = e.Message, ["errorCode"] = e.ErrorCode });
					}
					break;
			}
		}

		/// <summary>A reply body whose "result" is the given value.</summary>
		public static JObject Result(JToken result)
		{
			return new JObject { ["result"] = result };
		}

		void Reply(HttpListenerContext context, int status, JObject body)
		{
			if (status == 200)
			{
				// A handler may answer a refused request as the game does: 200 with success false and an errorCode.
				if (body["success"] == null)
				{
					body["success"] = body["errorCode"] == null;
				}
				body["timestamp"] = Now.ToUnixTimeSeconds();
			}
			var bytes = Encoding.UTF8.GetBytes(body.ToString(Formatting.None));
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	/// <summary>A file of routes: the server finds every implementation and lets it add its handlers.</summary>
	public interface IRoutes
	{
		void Register(LocalGameServer server);
	}

	/// <summary>Thrown by a handler to answer an error status with the game's error code.</summary>
	public class ServerError : Exception
	{
		public ServerError(int status, int errorCode, string reason) : base(reason)
		{
			Status = status;
			ErrorCode = errorCode;
		}

		public int Status { get; private set; }

		public int ErrorCode { get; private set; }
	}
}
