/*
 * Sync response carrying the guildData block that GuildHomeModel reads after each call.
 */
using Newtonsoft.Json;

public class GuildResponse : SyncResponse {
	[JsonProperty("guildData")] public GuildData GuildData;
}
