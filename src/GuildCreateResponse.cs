/*
 * JSON shape of a guild-create or guild-edit result: the guild.
 */
using Newtonsoft.Json;

public class GuildCreateResponse: GuildResponse
{
    [JsonProperty("guild")]
    public Guild Guild { get; set; }
}
