/*
 * Holds the game part of a PubNub message, with exact, case-sensitive phase checks and a lookup of
 * the opponent's id among the members.
 */
using Newtonsoft.Json;
using BridaFen.Common;

public class PubnubGameState {
    const string EndPhase = "end";
    const string AbandonPhase = "abandon";
    [JsonProperty("id")] public string id { get; set; }
    [JsonProperty("phase")] public string phase { get; set; }
    [JsonProperty("battle")] public int battle { get; set; }
    [JsonProperty("turn")] public int turn { get; set; }
    [JsonProperty("members")] public object[] members { get; set; }

    public bool IsEndPhase {
        get {
            return phase.Equals(EndPhase);
        }
    }

    public bool IsAbandonPhase {
        get {
            return phase.Equals(AbandonPhase);
        }
    }

    /// <summary>
    /// Newtonsoft reads integers inside an object[] as long, so only long members are compared.
    /// Returns the first one that differs from the local gamer's id, otherwise 0; members [7, 9]
    /// with gamer 7 give 9.
    /// </summary>
    public long OpponentId {
        get {
	            if (members == null) {
					return 0;
			    }
	            var player = SuperNovaModelManager.Instance.Get<Gamer>();
	            foreach (var item in this.members) {
	                if (item is long && player.Id != (long)item) {
	                    return (long)item;
	                }
	            }

            return 0;
        }
    }
}
