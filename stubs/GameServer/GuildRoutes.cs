// Game-server stand-in: the guild endpoints (/guild/*), from data/guild.json.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	/// <summary>
	/// Guilds: create, edit, search, recommend, detail, join, request and leave. The guilds live on
	/// the server (seeded from data/guild.json); the player's membership is their "gamerGuild".
	/// Application errors answer success false with GuildConst.ApplicationError's code.
	/// </summary>
	public class GuildRoutes : IRoutes
	{
		const int InvalidName = 4001001, NotInGuild = 4001003, AlreadyExists = 4001004, DoesNotExist = 4001005,
			Illegal = 4001006, AlreadyInGuild = 4001007, Full = 4001008;
		const int HasGuild = 1, Requested = 0, NoGuild = 2, Owner = 1, Member = 4;

		LocalGameServer server;
		List<JObject> guilds;
		int maxMembers;
		// Chat channels are named apart from another server's guild of the same id.
		readonly string channelTag = Guid.NewGuid().ToString("N").Substring(0, 8);
		readonly Dictionary<long, string> users = new Dictionary<long, string>();

		public void Register(LocalGameServer s)
		{
			server = s;
			s.Route("POST /guild/create", Create);
			s.Route("POST /guild/edit", Edit);
			s.Route("GET /guild/search", (user, request, body) =>
			{
				string name = Uri.UnescapeDataString(request.QueryString["name"] ?? "");
				return List(user, Guilds().Where(g => Uri.UnescapeDataString((string)g["displayName"]).IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0));
			});
			s.Route("GET /guild/recommend", (user, request, body) =>
				List(user, Guilds().Where(g => !(bool)g["locked"] && (int)g["memberCount"] < maxMembers)));
			s.Route("GET /guild/detail", (user, request, body) =>
			{
				var guild = Find(long.Parse(request.QueryString["id"] ?? "0"));
				if (guild == null)
				{
					return Fail(DoesNotExist, "no such guild");
				}
				var members = new JArray(((JArray)guild["members"]).Select(id => MemberOf((long)id)));
				return Reply(user, new JObject { ["detail"] = new JObject { ["guild"] = Public(guild), ["members"] = members } });
			});
			s.Route("POST /guild/join", (user, request, body) => Join(user, body, false));
			s.Route("POST /guild/request", (user, request, body) => Join(user, body, true));
			s.Route("POST /guild/leave", (user, request, body) =>
			{
				var gamerGuild = GamerGuild(user);
				var guild = Find((long)gamerGuild["guildId"]);
				if ((int)gamerGuild["state"] != HasGuild || guild == null)
				{
					return Fail(NotInGuild, "not in a guild");
				}
				((JArray)guild["members"]).Where(id => (long)id == GamerId(user)).ToList().ForEach(id => id.Remove());
				guild["memberCount"] = ((JArray)guild["members"]).Count;
				gamerGuild["guildId"] = 0;
				gamerGuild["state"] = NoGuild;
				gamerGuild["guildRank"] = 0;
				return Reply(user, new JObject());
			});
		}

		JObject Create(string user, System.Net.HttpListenerRequest request, JObject body)
		{
			string name = (string)body["name"] ?? "";
			if ((int)GamerGuild(user)["state"] == HasGuild)
			{
				return Fail(AlreadyInGuild, "already in a guild");
			}
			if (Uri.UnescapeDataString(name).Trim().Length == 0)
			{
				return Fail(InvalidName, "invalid guild name");
			}
			if (Guilds().Any(g => string.Equals(Uri.UnescapeDataString((string)g["displayName"]), Uri.UnescapeDataString(name), StringComparison.OrdinalIgnoreCase)))
			{
				return Fail(AlreadyExists, "guild name taken");
			}
			long id = Guilds().Max(g => (long)g["id"]) + 1;
			var guild = new JObject
			{
				["id"] = id,
				["chatChannel"] = "guild-" + id + "-chat-" + channelTag,
				["ugsChannel"] = "guild-" + id + "-ugs-" + channelTag,
				["displayName"] = name,
				["description"] = body["description"] ?? "",
				["iconId"] = body["iconId"] ?? 0,
				["locked"] = body["locked"] ?? false,
				["createdAt"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
				["memberCount"] = 0,
				["members"] = new JArray()
			};
			guilds.Add(guild);
			Enter(user, guild, Owner);
			return Reply(user, new JObject { ["guild"] = Public(guild) });
		}

		JObject Edit(string user, System.Net.HttpListenerRequest request, JObject body)
		{
			var gamerGuild = GamerGuild(user);
			var guild = Find(long.Parse((string)body["id"] ?? "0"));
			if (guild == null)
			{
				return Fail(DoesNotExist, "no such guild");
			}
			if ((int)gamerGuild["state"] != HasGuild || (long)gamerGuild["guildId"] != (long)guild["id"] || (int)gamerGuild["guildRank"] != Owner)
			{
				return Fail(Illegal, "only the owner edits the guild");
			}
			guild["description"] = body["description"];
			guild["iconId"] = body["iconId"];
			guild["locked"] = body["locked"];
			return Reply(user, new JObject { ["guild"] = Public(guild) });
		}

		JObject Join(string user, JObject body, bool request)
		{
			var guild = Find(long.Parse((string)body["id"] ?? "0"));
			if (guild == null)
			{
				return Fail(DoesNotExist, "no such guild");
			}
			var gamerGuild = GamerGuild(user);
			if ((int)gamerGuild["state"] == HasGuild)
			{
				return Fail(AlreadyInGuild, "already in a guild");
			}
			if ((int)guild["memberCount"] >= maxMembers)
			{
				return Fail(Full, "guild is full");
			}
			if (request)
			{
				gamerGuild["guildId"] = guild["id"];
				gamerGuild["state"] = Requested;
			}
			else if ((bool)guild["locked"])
			{
				return Fail(Illegal, "a locked guild takes requests only");
			}
			else
			{
				Enter(user, guild, Member);
			}
			return Reply(user, new JObject());
		}

		void Enter(string user, JObject guild, int rank)
		{
			((JArray)guild["members"]).Add(GamerId(user));
			guild["memberCount"] = ((JArray)guild["members"]).Count;
			var gamerGuild = GamerGuild(user);
			gamerGuild["guildId"] = guild["id"];
			gamerGuild["state"] = HasGuild;
			gamerGuild["guildRank"] = rank;
			gamerGuild["stateChangedAt"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		List<JObject> Guilds()
		{
			if (guilds == null)
			{
				var data = server.Data("guild.json");
				maxMembers = (int)data["maxMembers"];
				guilds = data["guilds"].Select(g => (JObject)g.DeepClone()).ToList();
			}
			return guilds;
		}

		JObject Find(long id)
		{
			return Guilds().FirstOrDefault(g => (long)g["id"] == id);
		}

		static long GamerId(string user, LocalGameServer s)
		{
			return (long)s.Player(user)["gamer"]["id"];
		}

		long GamerId(string user)
		{
			return GamerId(user, server);
		}

		/// <summary>The player's membership, made on first use: no guild.</summary>
		JObject GamerGuild(string user)
		{
			var player = server.Player(user);
			users[GamerId(user)] = user;
			if (player["gamerGuild"] == null)
			{
				player["gamerGuild"] = new JObject
				{
					["id"] = GamerId(user),
					["name"] = player["gamer"]["nickname"],
					["guildId"] = 0,
					["guildRank"] = 0,
					["state"] = NoGuild
				};
			}
			return (JObject)player["gamerGuild"];
		}

		JObject MemberOf(long id)
		{
			string user;
			if (users.TryGetValue(id, out user))
			{
				return GamerGuild(user);
			}
			return new JObject { ["id"] = id, ["name"] = "Member " + id, ["state"] = HasGuild, ["guildRank"] = Owner };
		}

		static JObject Public(JObject guild)
		{
			var copy = (JObject)guild.DeepClone();
			copy.Remove("members");
			return copy;
		}

		JObject List(string user, IEnumerable<JObject> found)
		{
			return Reply(user, new JObject { ["guilds"] = new JArray(found.Select(Public)) });
		}

		/// <summary>A guild reply: the given result plus the guildData sync block.</summary>
		JObject Reply(string user, JObject result)
		{
			var gamerGuild = GamerGuild(user);
			var guildData = new JObject { ["gamerGuild"] = gamerGuild.DeepClone() };
			var guild = Find((long)gamerGuild["guildId"]);
			if (guild != null && (int)gamerGuild["state"] == HasGuild)
			{
				guildData["guild"] = Public(guild);
			}
			result["guildData"] = guildData;
			return LocalGameServer.Result(result);
		}

		static JObject Fail(int errorCode, string reason)
		{
			return new JObject { ["success"] = false, ["errorCode"] = errorCode, ["reason"] = reason };
		}
	}
}
