// Game-server stand-in: settings and profile (/gamer/nickname). A nickname holding a word of
// data/ngwords.json is refused as the game's server does: success false, error code 1003002.
// Story dialog choices (/cutin/makeChoice): the choice is kept in the player's state and answered
// with the stage events data/cutins.json lists for "cutin id:choice" (none when not listed).
// Debug account reset (/debug/gamer/reset): the player's state starts again from data/login.json.
// Debug skip tutorial (/debug/gamer/tutorial/complete, then /debug/gamer/progress/make_all): the
// tutorial is marked done (gamer.tutorialComplete, which the reply carries), and every region and stage of the body's world is cleared; both refuse
// a gamerId that is not the caller's.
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
			s.Route("POST /cutin/makeChoice", (user, request, body) =>
			{
				var player = s.Player(user);
				var choices = (JObject)(player["cutinChoices"] ?? (player["cutinChoices"] = new JObject()));
				choices[(string)body["id"]] = body["choice"];
				var events = s.Data("cutins.json")[(string)body["id"] + ":" + (string)body["choice"]] ?? new JArray();
				return LocalGameServer.Result(new JObject { ["events"] = events });
			});
			s.Route("POST /debug/gamer/tutorial/complete", (user, request, body) =>
			{
				var gamer = OwnGamer(s, user, body);
				gamer["tutorialComplete"] = true;
				return RosterRoutes.Updated(gamer, new JObject { ["tutorialComplete"] = true });
			});
			s.Route("POST /debug/gamer/progress/make_all", (user, request, body) =>
			{
				var gamer = OwnGamer(s, user, body);
				var progress = (JObject)s.Player(user)["gamerProgress"];
				var master = s.Data("master.json");
				foreach (var region in ((JObject)master["Region"]).Properties().Where(r => (int)r.Value["WorldId"] == (int)body["worldId"]))
				{
					progress["regions"][region.Name] = new JObject { ["regionId"] = region.Value["Id"], ["status"] = 1 };
					foreach (var stage in ((JObject)master["Stage"]).Properties().Where(st => (int)st.Value["RegionId"] == (int)region.Value["Id"]))
					{
						progress["stages"][stage.Name] = new JObject { ["stageId"] = stage.Value["Id"], ["status"] = 1, ["earnedStars"] = new JObject() };
						gamer["highestStage"] = Math.Max((int)gamer["highestStage"], (int)stage.Value["Id"]);
					}
				}
				return LocalGameServer.Result(new JObject());
			});
			s.Route("POST /debug/gamer/reset", (user, request, body) =>
			{
				var player = s.Player(user);
				player.RemoveAll();
				player.Merge(s.Data("login.json"));
				return LocalGameServer.Result(new JObject());
			});
		}

		/// <summary>The caller's gamer, when the body's gamerId names it (a debug command acts on one's own account only).</summary>
		static JObject OwnGamer(LocalGameServer s, string user, JObject body)
		{
			var gamer = (JObject)s.Player(user)["gamer"];
			if ((long?)body["gamerId"] != (long)gamer["id"])
			{
				throw new ServerError(403, 0, "not your gamer");
			}
			return gamer;
		}
	}
}
