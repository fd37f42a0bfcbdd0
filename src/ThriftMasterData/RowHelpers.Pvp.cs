using System;
using System.Collections.Generic;

// PvP lookups on master data rows (more of RowHelpers.cs).
namespace ThriftMasterData
{
  public partial class PvpLeague
  {
    /// <summary>Leagues come five to a tier, ids from 1: ids 1..5 are tier 1, 6..10 tier 2.</summary>
    public const int LeaguesPerTier = 5;

    public static int CalcTier(int leagueId)
    {
      return (leagueId - 1) / LeaguesPerTier + 1;
    }

    /// <summary>The league's stars within its tier: id 1 gives 1, id 5 gives 5, id 6 gives 1; no league (0) gives 0.</summary>
    public static int CalcStarCount(int leagueId)
    {
      return leagueId <= 0 ? 0 : (leagueId - 1) % LeaguesPerTier + 1;
    }

    public int GetTier()
    {
      return CalcTier(Id);
    }
  }

  public partial class EventPvpBoost
  {
    /// <summary>The race boosts of the event's tier; null when the tier has none.</summary>
    public static EventPvpBoost GetBoost(int eventId, int tier)
    {
      if (Tables.Data.EventPvpBoost == null) return null;
      foreach (EventPvpBoost row in Tables.Data.EventPvpBoost.Values) {
        if (row.EventId == eventId && row.Tier == tier) return row;
      }
      return null;
    }

    /// <summary>One bonus per boosted race, by race.</summary>
    public List<RaceMatchBonus> GetBonuses()
    {
      var bonuses = new List<RaceMatchBonus>();
      if (RaceBonus == null) return bonuses;
      var races = new List<int>(RaceBonus.Keys);
      races.Sort();
      foreach (int race in races) {
        bonuses.Add(new RaceMatchBonus(race, RaceBonus[race]));
      }
      return bonuses;
    }
  }
}
