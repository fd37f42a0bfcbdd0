/*
 * Maps PubNub battle messages from JSON into typed objects and answers questions about them
 * relative to the local player. PubnubBattleState finds the current Gamer in SuperNovaModelManager
 * on each access and uses its id, as a string, as the key into the per-player decks and matching
 * dictionaries. PubnubDetectDelay counts runs of calls that come close together. Streaks longer
 * than a configured limit are reported to analytics, and the switch, limit and tolerance are read
 * from KeyValue when it is constructed.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using BridaFen.Common;
using ThriftMasterData;

public class PubnubBattleMessage {
    [JsonProperty("event_name")] public string eventName { get; set; }
    [JsonProperty("emotion")] public int emotion { get; set; }
    [JsonProperty("game")] public PubnubGameState gameState { get; set; }
    [JsonProperty("state")] public PubnubBattleState battleState { get; set; }
}

public class PubnubBattleState {
    public class BattleState {
     	[JsonProperty("decks")] public Dictionary<string,BattleDeck> decks { get; set; }
       [JsonProperty("firstAttacker")] public string firstAttacker { get; set; }
       [JsonProperty("isLivePlayer")] public bool isLivePlayer { get; set; }
       [JsonProperty("battleWinners")] public List<string> battleWinners { get; set; }

        /// <summary>
        /// Returns the last entry of battleWinners, or null when the list is missing or empty; for
        /// example ["11","42"] yields "42".
        /// </summary>
        public string LastBattleWinner {
            get
            {
                if (battleWinners == null || battleWinners.Count <= 0)
                {
                    return null;
                }                
                return battleWinners[battleWinners.Count - 1];
            }
        }
    }

    public class MatchingInfo {
        [JsonProperty("opponentGamerId")] public long opponentGamerId { get; set; }
        [JsonProperty("leagueId")] public int leagueId { get; set; }
    }

    [JsonProperty("matching")] public Dictionary<string, MatchingInfo> matching { get; set; }
    [JsonProperty("state")] public BattleState state { get; set; }
    [JsonProperty("commands")] public Dictionary<string, BattleCommandList> commands { get; set; }
    [JsonProperty("animationRound")] public bool animationRound { get; set; }
    [JsonProperty("battleData")] public PubnubBattleActionResponse battleData { get; set; }
    [JsonProperty("battleResult")] public Dictionary<string, PvpResult> battleResult { get; set; }

    /// <summary>
    /// Creating an empty battleData here keeps it non-null when the JSON omits the field; an
    /// explicit null in the JSON still overwrites it.
    /// </summary>
    public PubnubBattleState() {
        this.battleData = new PubnubBattleActionResponse();
    }

    /// <summary>
    /// Compares the current gamer's id string with state.firstAttacker, so state must already be
    /// set.
    /// </summary>
    public bool isFirstAttacker() {
        var player = SuperNovaModelManager.Instance.Get<Gamer>();
        return player.Id.ToString().Equals(this.state.firstAttacker);
    }

    public bool isLivePlayer() {
        return this.state.isLivePlayer;
    }

    /// <summary>
    /// LeagueId and OpponentId both index matching by the current gamer's id string and need an
    /// entry for that gamer; a missing key throws KeyNotFoundException.
    /// </summary>
    public int LeagueId {
        get {
            var player = SuperNovaModelManager.Instance.Get<Gamer>();
            return this.matching[player.Id.ToString()].leagueId;
        }
    }

    public long OpponentId {
        get {
            var player = SuperNovaModelManager.Instance.Get<Gamer>();
            return this.matching[player.Id.ToString()].opponentGamerId;
        }
    }

    public string OpponentName {
        get {
            return this.OpponentDeck.nickname;
        }
    }

	private Gamer Player
	{
		get
		{
			return SuperNovaModelManager.Instance.Get<Gamer>();
		}
	}

    /// <summary>
    /// Returns the first deck whose key differs from the local player's id, which in a two-player
    /// map is the opponent's deck; returns null if no other key exists.
    /// </summary>
    public BattleDeck OpponentDeck {
        get {
                foreach (var item in this.state.decks) {
                if (item.Key != Player.Id.ToString()) {
                    return item.Value;
                }
            }

            return null;
        }
    }

	public BattleDeck PlayerDeck
	{
		get
		{
				foreach (var item in this.state.decks) 
				{
					if (item.Key == Player.Id.ToString())
					{
						return item.Value;
					}
				}
				return null;
		}
	}
}

public class PubnubDetectDelay {
    private long lastTs;
    private int dupesCounter;
    private int limit;
    private bool enabled;
    private long tolerance;
    private string channel;
    private string phase;

    public PubnubDetectDelay(string phase) {
        this.phase = phase;
        this.lastTs = 0;
        this.dupesCounter = 0;
        this.enabled = KeyValue.GetBoolValue("pubnub_message_ts_dupes_enabled", true); 
        this.limit = KeyValue.GetIntValue("pubnub_message_ts_dupes_limit", 5);
        this.tolerance = KeyValue.GetIntValue("pubnub_message_ts_dupes_tolerance", 50);
    }

    public void SetChannel(string channel) {
        this.channel = channel;
    }

    /// <summary>
    /// Reports the streak only when it exceeds limit, and then resets it: with limit 5, a streak of
    /// 5 is dropped silently and a streak of 6 is reported.
    /// </summary>
    public void Flush() {
        if (!this.enabled) {
            return;
        }
        if (this.dupesCounter > this.limit) {
            this.ReportPubnubDelay(this.dupesCounter);
        }
        this.dupesCounter = 0;
    }

    /// <summary>
    /// Uses milliseconds since UTC midnight. A call within tolerance of the previous one extends
    /// the streak, and a longer gap ends it through Flush. With tolerance 50, calls at 1000, 1020
    /// and 1040 give a streak of 2, and a call at 1200 flushes it.
    /// </summary>
    public void DetectDelay() {
        if (!this.enabled) {
            return;
        }
        long now = (long)DateTime.UtcNow.TimeOfDay.TotalMilliseconds;
        if(now - lastTs < this.tolerance) {
            this.dupesCounter++;
        } else { // reset streak
            Flush();
        }
        this.lastTs = now;
    }

    private void ReportPubnubDelay(int dupes) {
        var dict = new Dictionary<string, object>();
        dict.Add("channel", channel);
        dict.Add("dupes", dupes);
        dict.Add("phase", phase);
        Reporting.ReportAnalytics("PUBNUB", "DELAY_DETECTED", dict);
    }
}
