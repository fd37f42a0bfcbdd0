// Game-server stand-in: an event's leaderboard (/event/leaderboard). The solo ranking is of the
// players this server knows, by their points in the event (the gamer's "events"), highest first;
// the stand-in keeps no guild points, so a guild ranking is empty.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class EventRoutes : IRoutes
	{
		public void Register(LocalGameServer s)
		{
			s.Route("GET /event/leaderboard", (user, request, body) =>
			{
				string eventId = request.QueryString["eventId"];
				var rows = new JArray();
				if (request.QueryString["type"] == "Solo")
				{
					var ranked = s.Players().Select(p => p["gamer"]).Where(g => g["events"]?[eventId] != null).OrderByDescending(g => (long)g["events"][eventId]["score"]);
					foreach (var gamer in ranked)
					{
						rows.Add(new JObject { ["id"] = gamer["id"] });
					}
				}
				return LocalGameServer.Result(new JObject { ["rows"] = rows });
			});
		}
	}
}
