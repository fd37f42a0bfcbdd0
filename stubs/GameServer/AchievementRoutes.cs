// Game-server stand-in: achievement claims (/achievement/claim). The achievements and rewards are the
// master data's (data/master.json); an achievement is claimed once its stat in the gamer's
// achievementStats reaches its amount, and its reward's item rows go to the gamer's items.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class AchievementRoutes : IRoutes
	{
		public void Register(LocalGameServer s)
		{
			s.Route("POST /achievement/claim", (user, request, body) =>
			{
				var master = s.Data("master.json");
				var gamer = (JObject)s.Player(user)["gamer"];
				var stats = (JObject)gamer["achievementStats"] ?? new JObject();
				var items = (JObject)(gamer["items"] ?? (gamer["items"] = new JObject()));
				var changed = new JObject();
				var rewards = new JArray();
				var updated = new JObject { ["id"] = gamer["id"] };
				foreach (int id in body["ids"].Select(t => (int)t))
				{
					var achievement = master["Achievement"].FirstOrDefault(a => (int)a["Id"] == id);
					if (achievement == null)
					{
						throw new ServerError(400, 1015001, "no such achievement");
					}
					string listName = (bool)achievement["Daily"] ? "dailyClaimedAchievements" : "claimedAchievements";
					string stat = (string)((bool)achievement["Daily"] ? achievement["DailyStat"] : achievement["Stat"]);
					var claimed = (JArray)(gamer[listName] ?? (gamer[listName] = new JArray()));
					if (claimed.Any(c => (int)c == id) || (int)(stats[stat] ?? 0) < (int)achievement["Amount"])
					{
						return GuildRoutes.Fail(1015002, "achievement not claimable");
					}
					claimed.Add(id);
					updated[listName] = claimed.DeepClone();
					foreach (var reward in master["Reward"].Where(r => (long)r["RewardId"] == (long)achievement["RewardId"]))
					{
						if ((int)reward["ProductType"] == 0)
						{
							string key = ((int)reward["ProductId"]).ToString();
							var item = (JObject)(items[key] ?? (items[key] = new JObject { ["itemId"] = (int)reward["ProductId"], ["quantity"] = 0 }));
							item["quantity"] = (int)item["quantity"] + (int)reward["Quantity"];
							changed[key] = item.DeepClone();
						}
						rewards.Add(new JObject
						{
							["productId"] = reward["ProductId"],
							["productType"] = reward["ProductType"],
							["quantity"] = reward["Quantity"],
							["extraResults"] = new JArray(),
						});
					}
				}
				updated["items"] = changed;
				return LocalGameServer.Result(new JObject
				{
					["rewards"] = rewards,
					["updated"] = new JObject { ["Gamer"] = new JArray(updated) },
				});
			});
		}
	}
}
