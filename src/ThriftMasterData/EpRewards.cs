/*
 * Holds two 64-bit values, a reward ID and an EP threshold, and serialises them over Thrift as
 * fields 1 and 2 of type I64. The setters raise the __isset flags. Write sends only the flagged
 * fields, and Read sets values back through the setters while skipping unknown IDs or mismatched
 * types.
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
  public partial class EpRewards : TAbstractBase, TBase
  {
    private long _rewardId;
    private long _epThreshold;

    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool rewardId;
      public bool epThreshold;
    }

    public EpRewards() {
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

    public long EpThreshold {
      get {
        return _epThreshold;
      }
      set {
        __isset.epThreshold = true;
        this._epThreshold = value;
      }
    }

    /// <summary>
    /// Nothing is cleared before reading, so calling Read on a used instance merges the stream into
    /// the old values.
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
            // Only I64 is accepted here: an I32 sent under this ID is skipped, and RewardId keeps
            // its previous value.
            if (field.Type == TType.I64) {
              RewardId = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I64) {
              EpThreshold = iprot.ReadI64();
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

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("EpRewards");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // The check is on the flag, not the value, so an explicit 0 is written while an unset field
      // is omitted.
      if (__isset.rewardId) {
        field.Name = "rewardId";
        field.Type = TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(RewardId);
        oprot.WriteFieldEnd();
      }
      if (__isset.epThreshold) {
        field.Name = "epThreshold";
        field.Type = TType.I64;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(EpThreshold);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
