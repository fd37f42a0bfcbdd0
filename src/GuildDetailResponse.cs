/*
 * Maps the guild detail JSON. The "detail" object carries the guild and one mixed "members" list,
 * which Members and Requests split by each entry's membership state.
 */
using Newtonsoft.Json;

public class GuildDetailResponse : GuildResponse {

	[JsonProperty("detail")]
	public GuildDetail Detail { get; set; }
}


public class GuildDetail {

	[JsonProperty("guild")]
	public Guild Guild { get; set; }


	[JsonProperty("members")]
	public System.Collections.Generic.List<GamerGuild> AllMembers { get; set; }

	/// <summary>
	/// Each access filters AllMembers again and returns a new list. A null or empty AllMembers
	/// yields an empty list, so callers never get null; the same holds for Requests.
	/// </summary>
	public System.Collections.Generic.List<GamerGuild> Members {
		get {
			var result = new System.Collections.Generic.List<GamerGuild>();
			if (AllMembers != null && AllMembers.Count > 0) {
				result = AllMembers.FindAll(m => m.State == Const.GamerGuildState.HasGuild);
			}

			return result;
		}
	}

	public System.Collections.Generic.List<GamerGuild> Requests {
		get {
			var result = new System.Collections.Generic.List<GamerGuild>();
			if (AllMembers != null && AllMembers.Count > 0) {
				result = AllMembers.FindAll(m => m.State == Const.GamerGuildState.Requested);
			}

			return result;
		}
	}
}
