// Stand-in for the game server's persuasion, the part of /stage/complete (CampaignRoutes) that
// answers which characters met in the stage were persuaded: a cleared stage's "persuade" list in
// data/campaign.json names the characters met, their hostility and the progress a clear gains.
// Progress is kept per character in the player's state ("persuade"); at 100 the character joins
// the roster (gamer.characters, keyed by character id; one already owned ascends) and its progress
// starts over.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	static class PersuadeRoutes
	{
		/// <summary>The client's CompleteResponse.Character list for the stage being completed; the characters who join go into joined too.</summary>
		public static JArray Complete(LocalGameServer s, string user, JObject stage, JObject joined)
		{
			var result = new JArray();
			var data = s.Data("campaign.json")["stages"][(string)stage["stageId"]];
			bool cleared = stage["visitedTiles"] != null && ((JArray)stage["visitedTiles"]).Any(t => (int)t == (int)data["goalTileId"]);
			if (!cleared || !(data["persuade"] is JArray met))
			{
				return result;
			}
			var player = s.Player(user);
			// A token set on its parent again would be a copy: only a new one is set.
			var progress = player["persuade"] as JObject;
			if (progress == null)
			{
				player["persuade"] = progress = new JObject();
			}
			foreach (JToken character in met)
			{
				string id = (string)character["characterId"];
				int before = (int?)progress[id] ?? 0;
				int after = Math.Min(100, before + (int)character["gain"]);
				var entry = new JObject
				{
					["characterId"] = character["characterId"], ["hostility"] = character["hostility"],
					["progressBefore"] = before, ["progressAfter"] = after, ["success"] = after >= 100,
				};
				progress[id] = after >= 100 ? 0 : after;
				if (after >= 100)
				{
					// The roster is keyed by character id: one met again, already owned, ascends instead.
					var gamer = (JObject)player["gamer"];
					var characters = gamer["characters"] as JObject;
					if (characters == null)
					{
						gamer["characters"] = characters = new JObject();
					}
					var owned = characters[id] as JObject;
					if (owned != null)
					{
						owned["ascension"] = ((int?)owned["ascension"] ?? 0) + 1;
					}
					else
					{
						characters[id] = new JObject
						{
							["characterId"] = character["characterId"], ["xp"] = 0, ["levelMax"] = (int?)s.Data("master.json")["Character"][id]?["MinMaxLevel"] ?? 1, ["cooldown"] = 0,
							["obtainedAt"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds()
						};
					}
					joined[id] = characters[id].DeepClone();
					entry["addCharacterResult"] = new JObject { ["type"] = owned != null ? "ascension" : "add", ["characterId"] = character["characterId"], ["value"] = 1 };
				}
				result.Add(entry);
			}
			return result;
		}
	}
}
