// Game-server stand-in: the message on the player's guild stage (/ugs/message), kept in the
// player's gamerUgs and sent back as the changed GamerUgs.
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class UgsRoutes : IRoutes
	{
		public void Register(LocalGameServer s)
		{
			s.Route("POST /ugs/message", (user, request, body) =>
			{
				string message = (string)body["ugsMessage"] ?? string.Empty;
				if (message.Length < 1)
				{
					throw new ServerError(400, 0, "empty guild stage message");
				}
				var player = s.Player(user);
				var ugs = (JObject)(player["gamerUgs"] ?? (player["gamerUgs"] = new JObject()));
				ugs["ugsMessage"] = message;
				return LocalGameServer.Result(new JObject { ["gamerUgs"] = ugs.DeepClone() });
			});
		}
	}
}
