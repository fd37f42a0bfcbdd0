using System;
using System.Collections.Generic;
using System.Globalization;

// Hand-written members of the generated master data rows (the rows themselves are generated from
// MasterDataRows.thrift by thriftgen). Lookups go through the master data in the model store.
namespace ThriftMasterData
{
  public partial class KeyValue
  {
    static KeyValue Find(string key)
    {
      List<KeyValue> rows = BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>().KeyValue;
      return rows == null ? null : rows.Find(kv => kv.Key == key);
    }

    /// <summary>The value of the row with this key, or defaultValue when there is no such row.</summary>
    public static string GetValue(string key, string defaultValue = null)
    {
      KeyValue row = Find(key);
      return row == null ? defaultValue : row.Value;
    }

    public static int GetIntValue(string key, int defaultValue)
    {
      int value;
      return int.TryParse(GetValue(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    public static float GetFloatValue(string key, float defaultValue = 0f)
    {
      float value;
      return float.TryParse(GetValue(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    /// <summary>"true"/"false" (any case) or a number, non-zero being true.</summary>
    public static bool GetBoolValue(string key, bool defaultValue)
    {
      string text = GetValue(key);
      bool value;
      int number;
      if (bool.TryParse(text, out value)) return value;
      if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)) return number != 0;
      return defaultValue;
    }

    /// <summary>A comma-separated list of integers; empty when the key is absent.</summary>
    public static List<int> GetIntList(string key)
    {
      var list = new List<int>();
      string text = GetValue(key);
      if (!string.IsNullOrEmpty(text)) {
        foreach (string part in text.Split(',')) {
          list.Add(int.Parse(part.Trim(), CultureInfo.InvariantCulture));
        }
      }
      return list;
    }
  }

  public partial class SoulSacrificePower
  {
    /// <summary>The highest soul rarity the table gives an addition for (0 when empty).</summary>
    public static int MaxRarity {
      get {
        int max = 0;
        foreach (SoulSacrificePower row in BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>().SoulSacrificePower) {
          max = Math.Max(max, row.SoulRarity);
        }
        return max;
      }
    }

    /// <summary>Extra stat increment for sacrificing a soul of soulRarity where rarityReq is required; 0 when no row matches.</summary>
    public static double GetAddition(int soulRarity, int rarityReq)
    {
      foreach (SoulSacrificePower row in BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>().SoulSacrificePower) {
        if (row.SoulRarity == soulRarity && row.RarityReq == rarityReq) {
          return row.Addition;
        }
      }
      return 0;
    }
  }

  public partial class CommanderStatsMultiplier
  {
    /// <summary>How the multiplier applies now; set by the client (CharacterStatsBase), not sent.</summary>
    public Const.CommanderStatsMultiplierState State { get; set; }
  }

  public partial class Character
  {
    /// <summary>Named by an alias in SquadManager; the skills themselves are ActiveSkill/LeaderSkill rows.</summary>
    public enum Skill
    {
      Active,
      Leader,
      Passive,
    }

    /// <summary>A raid boss shown as a commander: its id, names, stats and skills.</summary>
    public Character(RaidBoss raidBoss) : this()
    {
      Id = raidBoss.Id;
      Name = raidBoss.Name;
      Description = raidBoss.Description;
      Affinity = raidBoss.Affinity;
      Race = raidBoss.Race;
      MinHP = raidBoss.Hp;
      MaxHP = raidBoss.Hp;
      ActiveSkillId = raidBoss.PrimarySkillId;
      PassiveSkill = raidBoss.PassiveSkill;
      PassiveSkillId = raidBoss.PassiveSkillId;
    }
  }
}

namespace ThriftMasterData.Enchant
{
  /// <summary>Named by an alias in SouleSelectionModel; no values are used.</summary>
  public enum StatusEnum
  {
  }
}
