using Newtonsoft.Json;

/// <summary>
/// GAMER -> PVP
/// The player's PvP standing as the server sends it (Gamer.Pvp, PvpStatusResponse).
/// </summary>
public class GamerPvp
{
  [JsonProperty("currentLeague")]
  public int CurrentLeague { get; set; }

  [JsonProperty("highestLeague")]
  public int HighestLeague { get; set; }

  [JsonProperty("lp")]
  public int Lp { get; set; }

  [JsonProperty("totalBattles")]
  public int TotalBattles { get; set; }

  [JsonProperty("totalBattlesWon")]
  public int TotalBattlesWon { get; set; }

  [JsonProperty("consecutiveBattlesWon")]
  public int ConsecutiveBattlesWon { get; set; }
}
