/*
 * Guild list reply for search and recommend, adding the guilds array to GuildResponse's fields.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

public class GuildListResponse : GuildResponse {
	[JsonProperty("guilds")] public List<Guild> Guilds { get; set; }
}
