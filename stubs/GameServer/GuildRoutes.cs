// Game-server stand-in: the guild endpoints (/guild/*) and the guild bank (/guildbank/*), from
// data/guild.json; bank prices and limits from the master data (GuildBankTrade, KeyValue).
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
		// The client's UgsManager code for a guild search that finds no one.
		const int NoGuildOpponent = 1027018;
		const int NotTradable = 4002001, InvalidResourceIds = 4002002, BankNotEnough = 4002003, BankBuyLimit = 4002004;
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
			// The login carries the gamer's guild state (no guild at first), as guild replies do.
			s.LoggingIn += (user, login) => login["guildData"] = Reply(user, new JObject())["result"]["guildData"];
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
				// The members, then the gamers who asked to join (their state tells the two apart).
				var members = new JArray(((JArray)guild["members"]).Select(id => MemberOf((long)id)));
				users.Values.ToList().Select(GamerGuild).Where(g => (int)g["state"] == Requested && (long)g["guildId"] == (long)guild["id"]).ToList().ForEach(members.Add);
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
			s.Route("POST /guild/kick", (user, request, body) =>
			{
				var target = Subordinate(user, body);
				if (target == null)
				{
					return Fail(Illegal, "only a higher rank removes a member");
				}
				var guild = MyGuild(user);
				((JArray)guild["members"]).Where(id => (long)id == (long)target["id"]).ToList().ForEach(id => id.Remove());
				guild["memberCount"] = ((JArray)guild["members"]).Count;
				target["guildId"] = 0;
				target["state"] = NoGuild;
				target["guildRank"] = 0;
				return Reply(user, new JObject());
			});
			s.Route("POST /guild/change_rank", (user, request, body) =>
			{
				var target = Subordinate(user, body);
				int rank = int.Parse((string)body["rank"] ?? "0");
				if (target == null || rank <= (int)GamerGuild(user)["guildRank"] || rank > Member)
				{
					return Fail(Illegal, "only a higher rank gives a lower rank");
				}
				target["guildRank"] = rank;
				return Reply(user, new JObject());
			});
			s.Route("POST /guild/process", (user, request, body) =>
			{
				// An officer (any rank above Member) takes or turns down a request to join the guild.
				var guild = MyGuild(user);
				string other;
				if (guild == null || (int)GamerGuild(user)["guildRank"] >= Member || !users.TryGetValue(long.Parse((string)body["id"] ?? "0"), out other))
				{
					return Fail(Illegal, "no request to process");
				}
				var requester = GamerGuild(other);
				if ((int)requester["state"] != Requested || (long)requester["guildId"] != (long)guild["id"])
				{
					return Fail(Illegal, "no request to process");
				}
				if ((bool)body["accept"])
				{
					if ((int)guild["memberCount"] >= maxMembers)
					{
						return Fail(Full, "guild is full");
					}
					Enter(other, guild, Member);
				}
				else
				{
					requester["guildId"] = 0;
					requester["state"] = NoGuild;
				}
				return Reply(user, new JObject());
			});
			s.Route("GET /gamer/profile", (user, request, body) =>
			{
				// A gamer seen by this server (the user, or a guild member who made a request), or a member
				// of a guild of the data, who has their member name and no squads.
				GamerGuild(user);
				string other;
				long id = long.Parse(request.QueryString["gamerId"] ?? "0");
				JToken gamer = users.TryGetValue(id, out other) ? server.Player(other)["gamer"]
					: Guilds().Any(g => g["members"].Any(m => (long)m == id)) ? new JObject { ["id"] = id, ["nickname"] = MemberOf(id)["name"] } : null;
				if (gamer == null)
				{
					return Fail(0, "no such gamer");
				}
				var options = JObject.Parse(Uri.UnescapeDataString(request.QueryString["options"] ?? "{}"));
				var profile = new JObject { ["id"] = gamer["id"], ["nickname"] = gamer["nickname"] };
				// The asked-for decks, each the list of its commanders (null for an empty position).
				foreach (var deck in new[] { "Pve:decks", "Pvp:pvpDecks", "Platoon:platoonDecks", "Ugs:ugsDecks" })
				{
					if ((bool?)options["include" + deck.Split(':')[0] + "Deck"] == true)
					{
						var decks = new JArray();
						foreach (var squad in ((gamer[deck.Split(':')[1]] as JObject) ?? new JObject()).Properties().OrderBy(p => int.Parse(p.Name)))
						{
							decks.Add(new JArray(squad.Value["chars"].Values<int>().Select(id => gamer["characters"]?[id.ToString()]?.DeepClone() ?? JValue.CreateNull())));
						}
						profile[deck.Split(':')[1]] = decks;
					}
				}
				return LocalGameServer.Result(new JObject { ["profile"] = profile });
			});
			s.Route("POST /guild/refresh", (user, request, body) => Reply(user, new JObject()));
			s.Route("GET /guildbank/list", (user, request, body) =>
			{
				var guild = MyGuild(user);
				if (guild == null || (long)guild["id"] != long.Parse(request.QueryString["guildId"] ?? "0"))
				{
					return Fail(NotInGuild, "not in this guild");
				}
				return Reply(user, new JObject { ["products"] = Bank(guild).DeepClone() });
			});
			s.Route("POST /ugs/searchGuild", SearchGuild);
			s.Route("POST /guildbank/buy", Buy);
			s.Route("POST /guildbank/donate", Donate);
		}

		/// <summary>
		/// A guild stage opponent from the guild the gamer attacks: a member of it other than the
		/// gamer and the one searched before, with their guild stage squad (the commanders of their
		/// ugsDecks, or of their guild's memberSquad for a shipped member); the search costs the gold
		/// of the master data's UgsSearchCost for the gamer's highest league.
		/// </summary>
		JObject SearchGuild(string user, System.Net.HttpListenerRequest request, JObject body)
		{
			var guild = Find(long.Parse((string)body["guildId"] ?? "0"));
			if (guild == null)
			{
				return Fail(DoesNotExist, "no such guild");
			}
			var gamer = (JObject)server.Player(user)["gamer"];
			long me = GamerId(user), previous = long.Parse((string)body["prevGamerId"] ?? "0");
			var opponentId = ((JArray)guild["members"]).Select(id => (long)id).FirstOrDefault(id => id != me && id != previous);
			if (opponentId == 0)
			{
				return Fail(NoGuildOpponent, "no opponent in the guild");
			}
			var cost = server.Data("master.json")["UgsSearchCost"]?.Children<JProperty>().Select(p => p.Value)
				.FirstOrDefault(c => (int)c["PvpLeagueId"] == ((int?)gamer["pvp"]?["highestLeague"] ?? 0));
			int gold = cost == null ? 0 : (int)cost["ItemCost"];
			if ((long)gamer["gold"] < gold)
			{
				throw new ServerError(400, 4000001, "not enough gold");
			}
			gamer["gold"] = (long)gamer["gold"] - gold;
			string other;
			var opponent = users.TryGetValue(opponentId, out other) ? (JObject)server.Player(other)["gamer"] : null;
			// Each commander of the member's squad at its xp and the hp that the guild stage's enemy units have.
			var hp = CampaignRoutes.EnemyHp(server);
			var squad = new JArray(UgsSquad(other, guild).Select(c => new JObject { ["characterId"] = c["characterId"], ["xp"] = c["xp"] ?? 0, ["hp"] = hp }));
			// The squad's tier: the highest master UgsDeckTier that its power (its commanders' master
			// UgsPower, as GamerUgsDeck.CalculateUgsPower sums a deck) reaches.
			var master = server.Data("master.json");
			int power = squad.Sum(c => (int?)master["Character"][(string)c["characterId"]]?["UgsPower"] ?? 0);
			var tier = master["UgsDeckTier"].Children<JProperty>().Select(p => p.Value).Where(t => (int)t["StartPower"] <= power).OrderBy(t => (int)t["StartPower"]).Last();
			var result = new JObject
			{
				["opponentId"] = opponentId, ["nickname"] = opponent?["nickname"] ?? (string)MemberOf(opponentId)["name"],
				["guildName"] = Uri.UnescapeDataString((string)guild["displayName"]), ["guildIcon"] = guild["iconId"], ["guildId"] = guild["id"],
				["ugsDeckTier"] = tier["TierId"],
				["ugs"] = new JObject { ["ugsMessage"] = other == null ? "" : (string)server.Player(other)["gamerUgs"]?["ugsMessage"] ?? "" },
				["decks"] = new JObject { ["1"] = new JObject { ["characters"] = squad } },
				["updated"] = new JObject { ["Gamer"] = new JArray(new JObject { ["id"] = gamer["id"], ["gold"] = gamer["gold"] }) },
			};
			server.Player(user)["ugsSearch"] = result;
			return LocalGameServer.Result(result);
		}

		/// <summary>
		/// Buys from the guild's stock: each product must be traded and in stock, the purchases stay
		/// within the gamer's bank purchase limit, and the gold covers the buy prices. Items bought go
		/// to the gamer's items.
		/// </summary>
		JObject Buy(string user, System.Net.HttpListenerRequest request, JObject body)
		{
			var guild = MyGuild(user);
			if (guild == null)
			{
				return Fail(NotInGuild, "not in a guild");
			}
			var gamer = (JObject)server.Player(user)["gamer"];
			var stats = (JObject)GamerGuild(user)["bankStats"];
			int cost = 0, count = 0;
			foreach (var product in body["products"])
			{
				var trade = Trade(product);
				var stock = Bank(guild).FirstOrDefault(p => Same(p, product));
				if (trade == null || (int)product["productType"] != ProductItem)
				{
					return Fail(NotTradable, "not traded in the bank");
				}
				if (stock == null || (int)stock["quantity"] < (int)product["quantity"])
				{
					return Fail(BankNotEnough, "not enough in the bank");
				}
				cost += (int)trade["BuyAmount"] * (int)product["quantity"];
				count += (int)product["quantity"];
			}
			if ((int)stats["purchaseCount"] + count > KeyValue("guild_bank_buy_limit"))
			{
				return Fail(BankBuyLimit, "bank purchase limit reached");
			}
			if ((long)gamer["gold"] < cost)
			{
				throw new ServerError(400, 4000001, "not enough gold");
			}
			var items = (JObject)(gamer["items"] ?? (gamer["items"] = new JObject()));
			var changed = new JObject { ["id"] = gamer["id"], ["items"] = new JObject() };
			foreach (var product in body["products"])
			{
				var stock = Bank(guild).First(p => Same(p, product));
				stock["quantity"] = (int)stock["quantity"] - (int)product["quantity"];
				string id = (string)product["productId"];
				int held = items[id] == null ? 0 : (int)items[id]["quantity"];
				items[id] = new JObject { ["itemId"] = int.Parse(id), ["quantity"] = held + (int)product["quantity"] };
				changed["items"][id] = items[id];
			}
			Bank(guild).Where(p => (int)p["quantity"] <= 0).ToList().ForEach(p => p.Remove());
			gamer["gold"] = (long)gamer["gold"] - cost;
			changed["gold"] = gamer["gold"];
			stats["purchaseCount"] = (int)stats["purchaseCount"] + count;
			var reply = Reply(user, new JObject());
			reply["result"]["updated"] = new JObject { ["Gamer"] = new JArray(changed) };
			return reply;
		}

		/// <summary>
		/// Donates the gamer's items to the guild's stock; the gamer earns the donate amounts as
		/// amber, up to the donate limit.
		/// </summary>
		JObject Donate(string user, System.Net.HttpListenerRequest request, JObject body)
		{
			var guild = MyGuild(user);
			if (guild == null)
			{
				return Fail(NotInGuild, "not in a guild");
			}
			var gamer = (JObject)server.Player(user)["gamer"];
			var items = (JObject)(gamer["items"] ?? (gamer["items"] = new JObject()));
			foreach (var product in body["products"])
			{
				var held = items[(string)product["productId"]];
				if (Trade(product) == null || (int)product["productType"] != ProductItem)
				{
					return Fail(NotTradable, "not traded in the bank");
				}
				if (held == null || (int)held["quantity"] < (int)product["quantity"])
				{
					return Fail(InvalidResourceIds, "the gamer does not hold these");
				}
			}
			var stats = (JObject)GamerGuild(user)["bankStats"];
			var changed = new JObject { ["id"] = gamer["id"], ["items"] = new JObject() };
			foreach (var product in body["products"])
			{
				string id = (string)product["productId"];
				int quantity = (int)product["quantity"];
				items[id]["quantity"] = (int)items[id]["quantity"] - quantity;
				changed["items"][id] = items[id];
				var stock = Bank(guild).FirstOrDefault(p => Same(p, product));
				if (stock == null)
				{
					Bank(guild).Add(new JObject { ["productType"] = ProductItem, ["productId"] = int.Parse(id), ["quantity"] = quantity });
				}
				else
				{
					stock["quantity"] = (int)stock["quantity"] + quantity;
				}
				int amber = (int)Trade(product)["DonateAmount"] * quantity;
				stats["amberReceived"] = Math.Min(KeyValue("guild_bank_donate_max_amber"), (int)stats["amberReceived"] + amber);
			}
			var reply = Reply(user, new JObject());
			reply["result"]["updated"] = new JObject { ["Gamer"] = new JArray(changed) };
			return reply;
		}

		const int ProductItem = 0;

		/// <summary>
		/// The membership of the body's "id" when that gamer is in the user's guild and of a lower
		/// rank (a larger rank number) than the user; otherwise null.
		/// </summary>
		JObject Subordinate(string user, JObject body)
		{
			var guild = MyGuild(user);
			long id = long.Parse((string)body["id"] ?? "0");
			string other;
			if (guild == null || !users.TryGetValue(id, out other))
			{
				return null;
			}
			var target = GamerGuild(other);
			bool inGuild = (int)target["state"] == HasGuild && (long)target["guildId"] == (long)guild["id"];
			return inGuild && (int)target["guildRank"] > (int)GamerGuild(user)["guildRank"] ? target : null;
		}

		JObject MyGuild(string user)
		{
			var gamerGuild = GamerGuild(user);
			return (int)gamerGuild["state"] == HasGuild ? Find((long)gamerGuild["guildId"]) : null;
		}

		/// <summary>The guild's stock, made on first use from data/guild.json's "bank".</summary>
		JArray Bank(JObject guild)
		{
			return (JArray)(guild["bank"] ?? (guild["bank"] = server.Data("guild.json")["bank"].DeepClone()));
		}

		static bool Same(JToken a, JToken b)
		{
			return (int)a["productType"] == (int)b["productType"] && (int)a["productId"] == (int)b["productId"];
		}

		JToken Trade(JToken product)
		{
			return server.Data("master.json")["GuildBankTrade"].Children<JProperty>().Select(p => p.Value).FirstOrDefault(t => Same(new JObject { ["productType"] = t["ProductType"], ["productId"] = t["ProductId"] }, product));
		}

		int KeyValue(string key)
		{
			return int.Parse((string)server.Data("master.json")["KeyValue"].First(k => (string)k["Key"] == key)["Value"]);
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
					["state"] = NoGuild,
					["squad"] = EmptySquad(),
					["bankStats"] = new JObject { ["amberReceived"] = 0, ["amberFullyRechargeAt"] = 0, ["purchaseCount"] = 0, ["purchaseFullyRechargeAt"] = 0 }
				};
			}
			return (JObject)player["gamerGuild"];
		}

		/// <summary>A member's row: the squad is the master character ids of their guild stage squad, filled with 0 to five slots.</summary>
		JObject MemberOf(long id)
		{
			string user;
			users.TryGetValue(id, out user);
			// A shipped member: their guild and rank are the data's.
			var guild = user == null ? Guilds().First(g => g["members"].Any(m => (long)m == id)) : null;
			var member = user != null ? (JObject)GamerGuild(user).DeepClone()
				: new JObject { ["id"] = id, ["name"] = "Member " + id, ["guildId"] = guild["id"], ["state"] = HasGuild, ["guildRank"] = guild["ranks"][id.ToString()] };
			member["squad"] = new JArray(UgsSquad(user, guild).Select(c => c["characterId"]).Concat(EmptySquad()).Take(5));
			return member;
		}

		/// <summary>
		/// A member's guild stage squad: the characters of a known player's ugsDecks, or of their
		/// guild's memberSquad for a shipped member (no user).
		/// </summary>
		IEnumerable<JToken> UgsSquad(string user, JObject guild)
		{
			var gamer = user == null ? null : (JObject)server.Player(user)["gamer"];
			return gamer == null ? (guild["memberSquad"] ?? new JArray()).Select(c => (JToken)new JObject { ["characterId"] = c })
				: (gamer["ugsDecks"]?.SelectTokens("$..chars[*]") ?? Enumerable.Empty<JToken>()).Where(c => (int)c != 0)
					.Select(c => gamer["characters"]?[(string)c]).Where(c => c != null);
		}

		/// <summary>The five squad slots of a member row, all empty.</summary>
		static JArray EmptySquad()
		{
			return new JArray(0, 0, 0, 0, 0);
		}

		static JObject Public(JObject guild)
		{
			var copy = (JObject)guild.DeepClone();
			copy.Remove("members");
			copy.Remove("bank");
			copy.Remove("ranks");
			copy.Remove("memberSquad");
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

		/// <summary>A refusal as the client's error handling takes it: 200, success false and the error code.</summary>
		internal static JObject Fail(int errorCode, string reason)
		{
			return new JObject { ["success"] = false, ["errorCode"] = errorCode, ["reason"] = reason };
		}
	}
}
