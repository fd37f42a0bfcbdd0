// Game-server stand-in: the asset bundle CDN (/ab/, the client's AppConfig.ABLibURL on a dev
// server) and the login-time refresh (/gamer/refresh). data/assets.json lists the bundles (with
// their dependencies) and the assets each holds; /ab/index.bin and /ab/Android/manifest.bin are
// written from it by the game's own ABLib classes, gzipped, and a bundle file is a placeholder
// (its name's bytes, with the manifest's CRC of them): the engine stand-in gives blank assets.
// The older bundle library (EZBundles) reads /ab/{version}/Android/manifest.json, a JSON manifest of
// the same bundles and assets, and the same bundles as /ab/{version}/Android/{bundle}.bytes.
// /gamer/refresh enrolls the player in each campaign of the master data's DailyBonusCampaign they are
// not in yet (at day 0), then claims the login bonus of each campaign in the player's dailyBonuses
// that was last claimed before today (UTC, on the server's clock): the day goes up by one and the campaign's reward of that day
// (master data DailyBonusReward → Reward) is given to the gamer and comes as its claim gift; past
// the calendar's last day nothing more is claimed. The refresh also completes the research whose time
// has passed (SquadRoutes.CompleteResearch), and brings the gamer's changes a bank credit kept (BankRoutes).
using System;
using System.IO;
using System.Linq;
using System.Text;
using BridaFen.ABLib;
using BridaFen.ABLib.Internal;
using ICSharpCode.SharpZipLib.GZip;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class AssetsRoutes : IRoutes
	{
		public void Register(LocalGameServer s)
		{
			s.Files("/ab", path => AssetFile(s.Data("assets.json"), path));
			s.Route("GET /gamer/refresh", (user, request, body) =>
			{
				var player = s.Player(user);
				var gamer = (JObject)player["gamer"];
				var bonuses = (JObject)(gamer["dailyBonuses"] ?? (gamer["dailyBonuses"] = new JObject()));
				var master = s.Data("master.json");
				long today = s.Now.ToUnixTimeSeconds() / 86400;
				foreach (var campaign in master["DailyBonusCampaign"] ?? new JArray())
				{
					if (bonuses[(string)campaign["CampaignId"]] == null)
					{
						bonuses[(string)campaign["CampaignId"]] = new JObject { ["campaignId"] = campaign["CampaignId"], ["day"] = 0 };
					}
				}
				var results = new JArray();
				var gifts = new JArray();
				var changed = (JObject)player["gamerChanges"] ?? new JObject();
				player.Remove("gamerChanges");
				changed["id"] = gamer["id"];
				foreach (var bonus in bonuses.Properties().Select(p => (JObject)p.Value))
				{
					if ((long?)bonus["claimedDay"] >= today)
					{
						continue;
					}
					var calendar = master["DailyBonusReward"]?.Where(r => (int)r["CampaignId"] == (int)bonus["campaignId"]).ToList();
					if (calendar == null || (int)bonus["day"] >= calendar.Select(r => (int)r["Day"]).DefaultIfEmpty(0).Max())
					{
						// The campaign's calendar is over: no day past it is claimed.
						continue;
					}
					bonus["day"] = (int)bonus["day"] + 1;
					bonus["claimedDay"] = today;
					results.Add(new JObject { ["hasDayChanged"] = true, ["campaignId"] = bonus["campaignId"] });
					var day = calendar.FirstOrDefault(r => (int)r["Day"] == (int)bonus["day"]);
					var reward = day == null ? null : master["Reward"].FirstOrDefault(r => (long)r["RewardId"] == (long)day["RewardId"]);
					if (reward != null)
					{
						RosterRoutes.Grant(s, gamer, (int)reward["ProductType"], (int)reward["ProductId"], (int)reward["Quantity"], changed);
						gifts.Add(new JObject { ["id"] = gifts.Count + 1, ["type"] = reward["ProductType"], ["value"] = reward["ProductId"], ["quantity"] = reward["Quantity"] });
					}
				}
				changed["dailyBonuses"] = bonuses.DeepClone();
				SquadRoutes.CompleteResearch(s, gamer, changed);
				return LocalGameServer.Result(new JObject
				{
					["gamerSync"] = player["gamerSync"],
					["dailyBonus"] = new JObject { ["claimResults"] = results, ["claimGifts"] = gifts },
					["updated"] = new JObject { ["Gamer"] = new JArray(changed) }
				});
			});
		}

		static byte[] AssetFile(JToken assets, string path)
		{
			if (path == AssetBundleLoadConfiguration.IndexFileName)
			{
				var entries = new AssetEntryRepository();
				foreach (var asset in assets["assets"])
				{
					entries.Add(new AssetEntry((string)asset["path"], (string)asset["bundle"], (string)asset["bundle"], (string)asset["type"]));
				}
				return Gzip(entries.Serialize);
			}
			string platform = AssetBundleLoadConfiguration.PlatformFolderForAssetBundles + "/";
			int slash = path.IndexOf('/');
			if (slash > 0 && int.TryParse(path.Substring(0, slash), out int version) && path.Substring(slash + 1).StartsWith(platform))
			{
				return EZBundleFile(assets, version, path.Substring(slash + 1 + platform.Length));
			}
			if (!path.StartsWith(platform))
			{
				return null;
			}
			var bundles = (JObject)assets["bundles"];
			string name = path.Substring(platform.Length);
			if (name == AssetBundleLoadConfiguration.ManifestFileName)
			{
				return Gzip(w =>
				{
					w.Write(bundles.Count);
					foreach (var bundle in bundles.Properties())
					{
						byte[] bytes = Encoding.UTF8.GetBytes(bundle.Name);
						new AssetBundleManifestEntry(bundle.Name, (uint)bytes.Length, Crc(bytes), bundle.Value.Select(d => (string)d)).Serialize(w);
					}
				});
			}
			return bundles[name] != null ? Encoding.UTF8.GetBytes(name) : null;
		}

		/// <summary>
		/// The older bundle library's (EZBundles) files of a version: its JSON manifest of the same
		/// bundles and assets (ids in file order, an asset loaded by its file name), and the same
		/// placeholder bundle bytes, named .bytes.
		/// </summary>
		static byte[] EZBundleFile(JToken assets, int version, string name)
		{
			var bundles = ((JObject)assets["bundles"]).Properties().Select(p => p.Name).ToList();
			if (name == "manifest.json")
			{
				return Encoding.UTF8.GetBytes(new JObject
				{
					["Version"] = version,
					["Bundles"] = new JArray(bundles.Select((b, i) => new JObject { ["Id"] = i + 1, ["Name"] = b, ["Checksum"] = Crc(Encoding.UTF8.GetBytes(b)), ["Size"] = Encoding.UTF8.GetByteCount(b) })),
					["Assets"] = new JArray(assets["assets"].Select((a, i) => new JObject { ["Id"] = i + 1, ["Name"] = Path.GetFileNameWithoutExtension((string)a["path"]), ["Path"] = a["path"], ["BundleId"] = bundles.IndexOf((string)a["bundle"]) + 1 })),
				}.ToString());
			}
			string bundle = name.EndsWith(".bytes") ? name.Substring(0, name.Length - ".bytes".Length) : null;
			return bundle != null && bundles.Contains(bundle) ? Encoding.UTF8.GetBytes(bundle) : null;
		}

		static uint Crc(byte[] bytes)
		{
			var crc = new ICSharpCode.SharpZipLib.Checksum.Crc32();
			crc.Update(bytes);
			return (uint)crc.Value;
		}

		/// <summary>What write writes, gzipped, as the asset index and manifest files are.</summary>
		public static byte[] Gzip(Action<BinaryWriter> write)
		{
			var buffer = new MemoryStream();
			using (var gz = new GZipOutputStream(buffer))
			using (var writer = new BinaryWriter(gz))
			{
				write(writer);
			}
			return buffer.ToArray();
		}
	}
}
