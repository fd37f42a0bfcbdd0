/*
 * Wraps the shared model store: each property reads and writes SuperNovaModelManager instead of a
 * field, so assigning guildData replaces the app-wide GamerGuild, Guild and GuildUgs models, and
 * reads return whatever the store currently holds.
 */
using Newtonsoft.Json;
using ThriftMasterData;
using BridaFen.Common;

public class GuildData {
	[JsonProperty("gamerGuild")] public GamerGuild GamerGuild { get { return SuperNovaModelManager.Instance.Get<GamerGuild>(); } set { SuperNovaModelManager.Instance.Set<GamerGuild>(value); } }
	[JsonProperty("guild")] public Guild Guild { get { return SuperNovaModelManager.Instance.Get<Guild>(); } set { SuperNovaModelManager.Instance.Set<Guild>(value); } }
	[JsonProperty("guildUgs")] public GuildUgs GuildUgs { get { return SuperNovaModelManager.Instance.Get<GuildUgs>(); } set { SuperNovaModelManager.Instance.Set<GuildUgs>(value); } }
}
