/*
 * Holds four optional values, a day number, a featured flag, a 64-bit reward ID and a campaign ID,
 * and serializes them with Thrift. Setters mark presence in __isset. Write sends only marked
 * fields, in ID order from 1 to 4, and Read decodes through the setters, so every field it finds
 * is marked. None of the fields is a reference type, so presence rests only on the flags.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ThriftMasterData
{
  [Serializable]
  public partial class DailyBonusReward : TAbstractBase, TBase
  {
    private int _day;
    private bool _featured;
    private long _rewardId;
    private int _campaignId;

    /// <summary>
    /// All four flags start false. Assigning Featured = false still sets its flag, so the false
    /// value is written explicitly.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool day;
      public bool featured;
      public bool rewardId;
      public bool campaignId;
    }

    public DailyBonusReward() {
    }

    public int Day {
      get {
        return _day;
      }
      set {
        __isset.day = true;
        this._day = value;
      }
    }

    public bool Featured {
      get {
        return _featured;
      }
      set {
        __isset.featured = true;
        this._featured = value;
      }
    }

    public long RewardId {
      get {
        return _rewardId;
      }
      set {
        __isset.rewardId = true;
        this._rewardId = value;
      }
    }

    public int CampaignId {
      get {
        return _campaignId;
      }
      set {
        __isset.campaignId = true;
        this._campaignId = value;
      }
    }

    /// <summary>
    /// Loops until the Stop field, skipping any ID other than 1 to 4. Absent fields keep their
    /// prior values, so a reused instance does not start clean.
    /// </summary>
    public void Read (TProtocol iprot) {
      TField field;
      iprot.ReadStructBegin();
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
              Day = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Bool) {
              Featured = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            // RewardId is the one 64-bit field. An I32 sent for ID 3 fails the I64 check and is
            // skipped, leaving RewardId unchanged.
            if (field.Type == TType.I64) {
              RewardId = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              CampaignId = iprot.ReadI32();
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
    }

    /// <summary>
    /// Example: with only Day = 3 and RewardId = 900 set, the output holds field 1 as I32 3, then
    /// field 3 as I64 900, then the stop marker.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("DailyBonusReward");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.day) {
        field.Name = "day";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Day);
        oprot.WriteFieldEnd();
      }
      if (__isset.featured) {
        field.Name = "featured";
        field.Type = TType.Bool;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Featured);
        oprot.WriteFieldEnd();
      }
      if (__isset.rewardId) {
        field.Name = "rewardId";
        field.Type = TType.I64;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(RewardId);
        oprot.WriteFieldEnd();
      }
      if (__isset.campaignId) {
        field.Name = "campaignId";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CampaignId);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
