using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ThriftMasterData
{
  /// <summary>
  /// The player's state as the server sends it (JSON), kept in the model store. It is the one
  /// Gamer type: callers that import both ThriftMasterData and BridaFen.Supernova.Client name it
  /// bare. Only the members callers use are here.
  /// </summary>
  public class Gamer
  {
    /// <summary>One research item the player has started, keyed by research id in ProgressingItems.</summary>
    public class GamerResearch
    {
      [JsonProperty("id")]
      public int Id { get; set; }

      [JsonProperty("assignedCharacter")]
      public int AssignedCharacter { get; set; }

      /// <summary>DateTime.MaxValue while the research is paused (progress saved, no end time).</summary>
      [JsonProperty("completeTime")]
      public DateTime CompleteTime { get; set; }

      [JsonProperty("savedProgression")]
      public float SavedProgression { get; set; }
    }

    /// <summary>A soul or gear the player owns.</summary>
    public class Equipment
    {
      [JsonProperty("id")]
      public int Id { get; set; }

      [JsonProperty("uuid")]
      public int UUID { get; set; }

      /// <summary>Id of the commander wearing it; 0 when unequipped.</summary>
      [JsonProperty("equippedBy")]
      public int EquippedBy { get; set; }

      /// <summary>Unix time (seconds) it was obtained.</summary>
      [JsonProperty("obtainedAt")]
      public long ObtainedAt { get; set; }
    }

    /// <summary>The player's research: finished ids and the items in progress.</summary>
    public class GamerResearchState
    {
      [JsonProperty("completeItems")]
      public int[] CompleteItems { get; set; } = new int[0];

      [JsonProperty("progressingItems")]
      public Dictionary<string, GamerResearch> ProgressingItems { get; set; } = new Dictionary<string, GamerResearch>();
    }

    [JsonProperty("id")]
    public long Id { get; set; }

    [JsonProperty("nickname")]
    public string Nickname { get; set; }

    [JsonProperty("gold")]
    public int Gold { get; set; }

    [JsonProperty("highestStage")]
    public long HighestStage { get; set; }

    [JsonProperty("pvp")]
    public GamerPvp Pvp { get; set; }

    [JsonProperty("research")]
    public GamerResearchState Research { get; set; } = new GamerResearchState();

    [JsonProperty("achievementStats")]
    public Dictionary<string, int> AchievementStats { get; set; } = new Dictionary<string, int>();

    [JsonProperty("claimedAchievements")]
    public int[] ClaimedAchievements { get; set; } = new int[0];

    [JsonProperty("dailyClaimedAchievements")]
    public int[] DailyClaimedAchievements { get; set; } = new int[0];

    /// <summary>Unix time (seconds) at which the current day of daily achievements started.</summary>
    [JsonProperty("dailyAchievementStartAt")]
    public long DailyAchievementStartAt { get; set; }

    /// <summary>True once a day has passed on the server clock since DailyAchievementStartAt.</summary>
    [JsonIgnore]
    public bool IsDailyAchievementExpired {
      get { return BridaFen.Supernova.Client.ServerTime.CurrentServerUnixTime >= DailyAchievementStartAt + 86400L; }
    }

    [JsonProperty("shopItemPurchases")]
    public Dictionary<string, int> ShopItemPurchases { get; set; } = new Dictionary<string, int>();
  }
}
