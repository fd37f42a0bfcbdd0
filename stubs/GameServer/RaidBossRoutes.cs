// Stand-in for the game server's raid boss endpoints (/raidboss/list, /raidboss/claim): the
// player's raid bosses come from data/raidboss.json; a boss with no HP left whose finisher,
// MVP or junior MVP is the player can be claimed once.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class RaidBossRoutes : IRoutes
	{
		public void Register(LocalGameServer s)
		{
			s.Route("POST /raidboss/list", (user, request, body) =>
				LocalGameServer.Result(new JObject { ["raidBossList"] = Bosses(s, user) }));
			s.Route("POST /raidboss/claim", (user, request, body) =>
				LocalGameServer.Result(Claim(s.Player(user), Bosses(s, user), body?["raidBossesIds"] as JArray)));
		}

		static JArray Bosses(LocalGameServer s, string user)
		{
			var player = s.Player(user);
			if (player["raidBosses"] == null)
				player["raidBosses"] = s.Data("raidboss.json")["raidBossList"];
			return (JArray)player["raidBosses"];
		}

		public static JObject Claim(JObject player, JArray bosses, JArray ids)
		{
			long me = (long)(player["id"] ?? 0);
			var claimed = new JArray();
			var mvp = new JArray();
			var junior = new JArray();
			foreach (var id in ids ?? new JArray())
			{
				var boss = bosses.FirstOrDefault(b => (string)b["id"] == (string)id);
				if (boss == null || (int)(boss["hp"] ?? 0) > 0)
					throw new ServerError(400, 1003010, "raid boss not finished");
				claimed.Add((string)id);
				if ((long)(boss["mvpId"] ?? 0) == me)
					mvp.Add((string)id);
				if ((long)(boss["juniorMvpId"] ?? 0) == me)
					junior.Add((string)id);
				boss.Remove();
			}
			return new JObject {
				["claimedRaidBossesIds"] = claimed, ["mvpRaidBossesIds"] = mvp, ["juniorMvpRaidBossesIds"] = junior,
				["guildBonusRaidBossesIds"] = new JArray() };
		}
	}
}
