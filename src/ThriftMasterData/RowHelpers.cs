using System;
using System.Collections.Generic;

// Lookups on master data rows that callers make through the row types (more of Helpers.cs).
namespace ThriftMasterData
{
  static class Tables
  {
    public static MasterData Data {
      get { return BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>(); }
    }

    public static V Find<V>(Dictionary<int, V> table, int id) where V : class
    {
      V row;
      return table != null && table.TryGetValue(id, out row) ? row : null;
    }
  }

  public partial class MaxLevelBoost
  {
    /// <summary>The boost row of the rarity; null when the table has none.</summary>
    public static MaxLevelBoost GetBoostPerLevelByRarity(int rarity)
    {
      return Tables.Data.MaxLevelBoost.Find(row => row.Rarity == rarity);
    }
  }

  public partial class LeaderSkill
  {
    public static LeaderSkill GetLeaderSkill(int id)
    {
      return Tables.Find(Tables.Data.LeaderSkill, id);
    }

    /// <summary>The HP boost the leader skill gives its squad; 0 for an unknown skill.</summary>
    public static float GetHpBoost(int id)
    {
      LeaderSkill skill = GetLeaderSkill(id);
      return skill == null ? 0f : (float)skill.HpBoost;
    }
  }

  public partial class ActiveSkill
  {
    public static ActiveSkill GetActiveSkill(int id)
    {
      return Tables.Find(Tables.Data.ActiveSkill, id);
    }

    /// <summary>
    /// One wrapper per effect, paired by index with AnimationId (0 when there are fewer); an
    /// effect id that names a battle buff effect row is a buff effect.
    /// </summary>
    public List<ActiveSkillEffectWrapper> GetSkillEffects()
    {
      var effects = new List<ActiveSkillEffectWrapper>();
      if (EffectId == null) return effects;
      for (int i = 0; i < EffectId.Count; i++) {
        int animationId = AnimationId != null && i < AnimationId.Count ? AnimationId[i] : 0;
        bool isBuff = BattleBuffEffect.GetBattleBuffEffect(EffectId[i]) != null;
        effects.Add(new ActiveSkillEffectWrapper(animationId, EffectId[i], isBuff));
      }
      return effects;
    }
  }

  public partial class BattleBuffEffect
  {
    public static BattleBuffEffect GetBattleBuffEffect(int id)
    {
      return Tables.Find(Tables.Data.BattleBuffEffect, id);
    }
  }

  public partial class AvailableFeature
  {
    /// <summary>True when the feature's row (keyed by the enum name) is enabled; false when absent.</summary>
    public static bool IsFeatureAvailable(Const.AvailableFeatures feature)
    {
      AvailableFeature row;
      Dictionary<string, AvailableFeature> table = Tables.Data.AvailableFeature;
      return table != null && table.TryGetValue(feature.ToString(), out row) && row.Enabled;
    }
  }

  public partial class Purchase
  {
    /// <summary>The gold packs, by ascending id.</summary>
    public static List<Purchase> GetGoldPurchases()
    {
      var list = new List<Purchase>();
      foreach (Purchase row in Tables.Data.Purchase.Values) {
        if (row.IsGold) list.Add(row);
      }
      list.Sort((a, b) => a.Id.CompareTo(b.Id));
      return list;
    }
  }

  public partial class News
  {
    /// <summary>
    /// Live news of the kind (announcements or not) whose window holds the server time (EndAt 0:
    /// open-ended), by ascending id.
    /// </summary>
    public static List<News> GetActiveNewsList(bool announcement)
    {
      long now = BridaFen.Supernova.Client.ServerTime.CurrentServerUnixTime;
      var list = new List<News>();
      foreach (News row in Tables.Data.News.Values) {
        if (row.IsLive && row.Announcement == announcement && row.StartAt <= now && (row.EndAt == 0 || now < row.EndAt)) {
          list.Add(row);
        }
      }
      list.Sort((a, b) => a.Id.CompareTo(b.Id));
      return list;
    }
  }

  public partial class Notification
  {
    public static Notification GetByName(string name)
    {
      foreach (Notification row in Tables.Data.Notification.Values) {
        if (row.Name == name) return row;
      }
      return null;
    }

    /// <summary>The row as JSON, carried by a scheduled local notification.</summary>
    public string SerializeNotificationData()
    {
      return Newtonsoft.Json.JsonConvert.SerializeObject(new { id = Id, name = Name, title = Title, message = Message, background = Background });
    }
  }

  public partial class Souls
  {
    /// <summary>The highest rarity among craftable souls; 0 when none is.</summary>
    public static int GetHighestConvertMaterialRarity()
    {
      int max = 0;
      foreach (Souls row in Tables.Data.Souls.Values) {
        if (row.Craftable) max = Math.Max(max, row.Rarity);
      }
      return max;
    }
  }

  public partial class Gear
  {
    /// <summary>The highest rarity among craftable gear; 0 when none is.</summary>
    public static int GetHighestConvertMaterialRarity()
    {
      int max = 0;
      foreach (Gear row in Tables.Data.Gear.Values) {
        if (row.Craftable) max = Math.Max(max, row.Rarity);
      }
      return max;
    }
  }

  public partial class SoulCrafting
  {
    public static SoulCrafting GetCrafting(int rarity)
    {
      return Tables.Data.SoulCrafting.Find(row => row.Rarity == rarity);
    }

    /// <summary>Gold to craft a soul of the rarity; 0 when the rarity has no row.</summary>
    public static int GetCraftingCost(int rarity)
    {
      SoulCrafting row = GetCrafting(rarity);
      return row == null ? 0 : row.CraftingCost;
    }
  }

  public partial class GearCrafting
  {
    public static GearCrafting GetCrafting(int rarity)
    {
      return Tables.Data.GearCrafting.Find(row => row.Rarity == rarity);
    }

    /// <summary>Gold to craft gear of the rarity; 0 when the rarity has no row.</summary>
    public static int GetCraftingCost(int rarity)
    {
      GearCrafting row = GetCrafting(rarity);
      return row == null ? 0 : row.CraftingCost;
    }
  }

  public partial class InfoSource
  {
    public static InfoSource GetInfoSourceInfo(string key)
    {
      InfoSource row;
      return key != null && Tables.Data.InfoSource.TryGetValue(key, out row) ? row : null;
    }
  }

  public partial class InfoPopup
  {
    public static InfoPopup GetPopupInfo(int id)
    {
      return Tables.Find(Tables.Data.InfoPopup, id);
    }
  }

  public partial class PvpLeague
  {
    /// <summary>The league whose LP range (StartLP..EndLP, both included) holds lp; null when none does.</summary>
    public static PvpLeague GetLeagueByLP(int lp)
    {
      foreach (PvpLeague row in Tables.Data.PvpLeague.Values) {
        if (row.StartLP <= lp && lp <= row.EndLP) return row;
      }
      return null;
    }
  }

  public partial class GuildBankTrade
  {
    static GuildBankTrade Find(int productType, int productId)
    {
      foreach (GuildBankTrade row in Tables.Data.GuildBankTrade.Values) {
        if (row.ProductType == productType && row.ProductId == productId) return row;
      }
      return null;
    }

    /// <summary>Guild points one unit of the product costs in the guild bank; 0 when it is not traded.</summary>
    public static int GetBuyAmount(int productType, int productId)
    {
      GuildBankTrade row = Find(productType, productId);
      return row == null ? 0 : row.BuyAmount;
    }

    /// <summary>Guild points donating one unit of the product earns; 0 when it is not traded.</summary>
    public static int GetDonateAmount(int productType, int productId)
    {
      GuildBankTrade row = Find(productType, productId);
      return row == null ? 0 : row.DonateAmount;
    }
  }

  public partial class LabelTemplate
  {
    /// <summary>The text of the template's key; null when the template has no such key.</summary>
    public static string GetTemplateString(string templateName, string key)
    {
      foreach (LabelTemplate row in Tables.Data.LabelTemplate.Values) {
        if (row.TemplateName == templateName && row.Key == key) return row.Text;
      }
      return null;
    }
  }

  public partial class ImageTemplate
  {
    public static ImageTemplate GetImageTemplate(string templateName, string key)
    {
      foreach (ImageTemplate row in Tables.Data.ImageTemplate.Values) {
        if (row.TemplateName == templateName && row.Key == key) return row;
      }
      return null;
    }
  }

  public partial class TournamentZone
  {
    /// <summary>The zone the tournament service calls snovaZoneId; null when none is.</summary>
    public static TournamentZone DataZoneIdForSnovaZoneId(string snovaZoneId)
    {
      foreach (TournamentZone row in Tables.Data.TournamentZone.Values) {
        if (row.SnovaZoneId == snovaZoneId) return row;
      }
      return null;
    }

    /// <summary>The zones of the tournament, by ascending id.</summary>
    public static List<TournamentZone> GetZonesForTournament(int tournamentId)
    {
      var list = new List<TournamentZone>();
      foreach (TournamentZone row in Tables.Data.TournamentZone.Values) {
        if (row.TournamentId == tournamentId) list.Add(row);
      }
      list.Sort((a, b) => a.Id.CompareTo(b.Id));
      return list;
    }
  }

  public partial class TournamentRound
  {
    /// <summary>The rounds of the zone in play order (SnovaRoundIndex).</summary>
    public static List<TournamentRound> GetRoundsForZone(int zoneId)
    {
      var list = new List<TournamentRound>();
      foreach (TournamentRound row in Tables.Data.TournamentRound.Values) {
        if (row.ZoneId == zoneId) list.Add(row);
      }
      list.Sort((a, b) => a.SnovaRoundIndex.CompareTo(b.SnovaRoundIndex));
      return list;
    }
  }
}
