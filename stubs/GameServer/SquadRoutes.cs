// Stand-in for the game server's squad preset endpoints (/gamer/getPresets, /gamer/savePreset):
// the player's preset slots, kept in its state by slot id.
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class SquadRoutes : IRoutes
	{
		public void Register(LocalGameServer s)
		{
			s.Route("GET /gamer/getPresets", (user, request, body) =>
				LocalGameServer.Result(new JObject { ["slots"] = Presets(s, user).DeepClone() }));
			s.Route("POST /gamer/savePreset", (user, request, body) =>
			{
				int slot = (int)body["slotId"];
				if (slot < 0 || slot >= ((int?)s.Player(user)["gamer"]["maxPresets"] ?? 5))
				{
					throw new ServerError(400, 5001, "no such preset slot");
				}
				Presets(s, user)[slot.ToString()] = body["slotInfo"];
				return LocalGameServer.Result(new JObject());
			});
		}

		static JObject Presets(LocalGameServer s, string user)
		{
			JObject player = s.Player(user);
			return (JObject)(player["presets"] ?? (player["presets"] = new JObject()));
		}
	}
}
