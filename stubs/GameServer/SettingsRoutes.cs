// Game-server stand-in: settings and profile (/gamer/nickname). A nickname holding a word of
// data/ngwords.json is refused as the game's server does: success false, error code 1003002.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class SettingsRoutes : IRoutes
	{
		public void Register(LocalGameServer s)
		{
			s.Route("POST /gamer/nickname", (user, request, body) =>
			{
				string nickname = Uri.UnescapeDataString((string)body["nickname"] ?? string.Empty);
				if (s.Data("ngwords.json").Any(w => nickname.IndexOf((string)w, StringComparison.OrdinalIgnoreCase) >= 0))
				{
					return new JObject { ["success"] = false, ["errorCode"] = 1003002, ["reason"] = "profanity" };
				}
				var gamer = (JObject)s.Player(user)["gamer"];
				gamer["nickname"] = nickname;
				return LocalGameServer.Result(new JObject());
			});
		}
	}
}
