/*
 * Master-data achievement that Thrift reads and writes, plus game logic over the current Gamer
 * model. An achievement is daily when DailyStat is non-empty; its progress and claimed state then
 * come from the gamer's daily stat and daily claimed list, and both reset once the gamer's daily
 * achievements have expired. The static helpers take the full MasterData achievement list and
 * filter it, pick one achievement per stat, or sort it for display. They use IsClaimed, IsComplete
 * and IsClaimable, which query the model manager on every access.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

using BridaFen.Common;

namespace ThriftMasterData
{
  /// <summary>
  /// 実績
  /// </summary>
  [Serializable]
  public class Achievement : TAbstractBase, TBase, IComparable
  {
    #region Properties

    public int Id { get; set; }

    public string Stat { get; set; }

    public string Title { get; set; }

    public int Amount { get; set; }

    public int RewardId { get; set; }

    public string Description { get; set; }

    public int Priority { get; set; }

    public string DailyStat
    {
      get
      {
        return _dailyStat;
      }
      set
      {
        // Marks the field as assigned even when value is null, which Write checks together with a
        // null test.
        __isset.dailyStat = true;
        this._dailyStat = value;
      }
    }

    public bool Daily
    {
        get
        {
            // An empty string counts as not daily, even when __isset.dailyStat is true.
            return !string.IsNullOrEmpty(DailyStat);
        }
    }

    public bool IsClaimed
    {
        get
        {
            Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();

            // expire daily achievements
            if (Daily && gamer.IsDailyAchievementExpired)
            {
              return false;
            }

            int[] claimedAchievements = (Daily) ? gamer.DailyClaimedAchievements : gamer.ClaimedAchievements;

            // Array.Find returns 0 when no id matches, so only positive ids can ever count as
            // claimed.
            int claimedId = Array.Find(claimedAchievements, (int id) => id == Id);
            return claimedId > 0;
        }
    }

    public bool IsComplete
    {
      get
      {
        if (IsClaimed)
        {
          return true;
        }

        // A claimed achievement stays complete even if its stat later falls below Amount.
        return Progress >= Amount;
      }
    }

    public bool IsClaimable
    {
      get
      {
        return !IsClaimed && IsComplete;
      }
    }

    public int Progress
    {
      get
      {
        Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();

        // expire daily achievements
        if (Daily && gamer.IsDailyAchievementExpired)
        {
          return 0;
        }

        string stat = (Daily) ? DailyStat : Stat;
        // The stat name is the lookup key, with 0 passed as the fallback. Example: Amount 10 and
        // stat value 7 give Progress 7, which is not yet complete.
        return gamer.AchievementStats.TryGetValue(stat, 0);
      }
    }

    public static int ClaimCount
    {
      get
      {
        List<Achievement> unclaimed = SuperNovaModelManager.Instance.Get<MasterData>().Achievement.FindAll(a => a.IsClaimable);
        // Counts only achievements that are complete but not yet claimed.
        return (unclaimed == null) ? 0 : unclaimed.Count;
      }
    }
    #endregion

    #region Comparable

    public int CompareTo(System.Object obj)
    {
      if (obj == null)
      {
        return 1;
      }

      Achievement other = obj as Achievement;
      if (other != null)
      {
        // claimable first
        int result = other.IsClaimable.CompareTo(IsClaimable);
        if (result == 0)
        {
          //claimed last
          result = IsClaimed.CompareTo(other.IsClaimed);
        }

        return result;
      }

      // consider null lower
      return 1;
    }
    #endregion

    #region Static

    public static List<Achievement> GroupedGamerAchievements
    {
      get
      {
        return GetGroupedGamerAchievements(false);
      }
    }

    public static List<Achievement> ProgressSortGamerAchievements
    {
      get
      {
        // get all uncomplete achievements
        List<Achievement> achievements = SuperNovaModelManager.Instance.Get<MasterData>().Achievement.FindAll(ach => !ach.IsComplete);

        achievements.Sort((Achievement a, Achievement b) => {

          // compare priority
          int cmp = a.Priority.CompareTo(b.Priority);
          if (cmp != 0) return cmp;
          
          // compare needed stat amounts
          int an = a.Amount - a.Progress;
          int bn = b.Amount - b.Progress;
          // Lower Priority comes first, and ties go to the fewest points left. Example: Amount 10
          // with progress 7 (3 left) comes before Amount 5 with progress 0 (5 left).
          return an.CompareTo(bn);
        });
        return achievements;
      }
    }

    /// <summary>
    /// Keeps one representative per Stat, limited to daily or normal achievements by the daily
    /// flag. The list follows the dictionary's order and is not sorted.
    /// </summary>
    public static List<Achievement> GetGroupedGamerAchievements(bool daily)
    {
      // load achievements
      List<Achievement> achievements = SuperNovaModelManager.Instance.Get<MasterData>().Achievement;

      // per achievement group, add only the relevant achievements to list
      Dictionary<string, Achievement> groupedAchievements = new Dictionary<string, Achievement>();
      foreach (Achievement a in achievements)
      {
        // filder daily or normal achievements
        if (a.Daily != daily) continue;

        // A null result means this is the first achievement seen for the stat.
        Achievement ach = groupedAchievements.TryGetValue(a.Stat);
        if(ach != null)
        {
          bool claimedSwap = (ach.IsClaimed && !a.IsClaimed);
          bool unclaimedSwap = (!ach.IsClaimable && a.IsClaimable);
          bool nextClaimableSwap = (ach.IsClaimable && a.IsClaimable && a.Amount < ach.Amount);
          bool nextClaimedSwap = (ach.IsClaimed && a.IsClaimed && a.Amount > ach.Amount);
          bool lowestUnclaimedSwap = (!ach.IsComplete && !a.IsComplete && a.Amount < ach.Amount);
          // Traced for amounts 10, 50 and 100 with progress 30, in that order. If none is claimed,
          // 10 is claimable and no rule replaces it. If 10 is claimed, 50 replaces it by
          // claimedSwap. 100 then fails lowestUnclaimedSwap because 100 is not below 50, so 50 is
          // kept.
          if (claimedSwap || unclaimedSwap || nextClaimableSwap || nextClaimedSwap || lowestUnclaimedSwap)
          {
            groupedAchievements[a.Stat] = a;
          }
        }
        else 
        {
          groupedAchievements.Add(a.Stat, a);
        }
      }

      return new List<Achievement>(groupedAchievements.Values);
    }

    public static List<Achievement> GetAlphaSortedAchievements(bool daily)
    {
      List<Achievement> sorted = GetGroupedGamerAchievements(daily);
      sorted.Sort((Achievement a, Achievement b) => {
        
        // sort claimed to end
        int str = a.CompareTo(b);
        
        // sort alphabetically
        if(str == 0)
        {
          // Used only when CompareTo ties, meaning both have the same claimable and claimed state.
          str = a.Title.CompareTo(b.Title);
        }
        return str;
      });
      return sorted;
    }
    #endregion

    #region Thrift

    private string _dailyStat;

    /// <summary>
    /// Records whether the optional field 8 was assigned; fields 1 to 7 have no such flag.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool dailyStat;
    }

    public Achievement() {
    }

    /// <summary>
    /// DailyStat is not set here, so instances built this way are normal achievements and Write
    /// leaves out field 8.
    /// </summary>
    public Achievement(int id, string stat, string title, int amount, int rewardId, string description, int priority) : this() {
      this.Id = id;
      this.Stat = stat;
      this.Title = title;
      this.Amount = amount;
      this.RewardId = rewardId;
      this.Description = description;
      this.Priority = priority;
    }

    public void Read (TProtocol iprot)
    {
      bool isset_id = false;
      bool isset_stat = false;
      bool isset_title = false;
      bool isset_amount = false;
      bool isset_rewardId = false;
      bool isset_description = false;
      bool isset_priority = false;
      TField field;
      iprot.ReadStructBegin();
      // Reads fields in any order until the Stop marker. A known id with the wrong wire type is
      // skipped like an unknown id, so it does not count as present.
      while (true)
      {
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              Id = iprot.ReadI32();
              isset_id = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              Stat = iprot.ReadString();
              isset_stat = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              Title = iprot.ReadString();
              isset_title = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              Amount = iprot.ReadI32();
              isset_amount = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              RewardId = iprot.ReadI32();
              isset_rewardId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.String) {
              Description = iprot.ReadString();
              isset_description = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32) {
              Priority = iprot.ReadI32();
              isset_priority = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.String) {
              // Field 8 is optional, so it has no presence check; it goes through the property
              // setter so that __isset.dailyStat is set.
              DailyStat = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // Fields 1 to 7 are required: the whole struct is read first, and then the first missing
      // field raises INVALID_DATA.
      if (!isset_id)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_stat)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_title)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_amount)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_rewardId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_description)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_priority)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("Achievement");
      oprot.WriteStructBegin(struc);
      // One TField instance is reused for each field, and its name, type and id are overwritten
      // before each write.
      TField field = new TField();
      field.Name = "id";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Id);
      oprot.WriteFieldEnd();
      field.Name = "stat";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Stat);
      oprot.WriteFieldEnd();
      field.Name = "title";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Title);
      oprot.WriteFieldEnd();
      field.Name = "amount";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Amount);
      oprot.WriteFieldEnd();
      field.Name = "rewardId";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(RewardId);
      oprot.WriteFieldEnd();
      field.Name = "description";
      field.Type = TType.String;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Description);
      oprot.WriteFieldEnd();
      field.Name = "priority";
      field.Type = TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Priority);
      oprot.WriteFieldEnd();
      // The optional field is written only when it is both non-null and was assigned through the
      // setter.
      if (DailyStat != null && __isset.dailyStat) {
        field.Name = "dailyStat";
        field.Type = TType.String;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(DailyStat);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("Achievement(");
      __sb.Append("Id: ");
      __sb.Append(Id);
      __sb.Append(",Stat: ");
      __sb.Append(Stat);
      __sb.Append(",Title: ");
      __sb.Append(Title);
      __sb.Append(",Amount: ");
      __sb.Append(Amount);
      __sb.Append(",RewardId: ");
      __sb.Append(RewardId);
      __sb.Append(",Description: ");
      __sb.Append(Description);
      __sb.Append(",Priority: ");
      __sb.Append(Priority);
      __sb.Append(",DailyStat: ");
      __sb.Append(DailyStat);
      __sb.Append(")");
      return __sb.ToString();
    }
    #endregion
  }
}
