/*
 * Holds a reward record with a 64-bit reward id and three 32-bit integers (feature, bucketUpper,
 * bucketLower), serialized as a Thrift struct with ids 1 to 4. Setters raise per-field flags. Read
 * decodes fields in any order and assigns them through the setters, and Write emits each flagged
 * field in id order. All four fields are value types, so presence is decided by the flags alone.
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
  public partial class LeaderboardRewards : TAbstractBase, TBase
  {
    private long _rewardId;
    private int _feature;
    private int _bucketUpper;
    private int _bucketLower;

    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool rewardId;
      public bool feature;
      public bool bucketUpper;
      public bool bucketLower;
    }

    public LeaderboardRewards() {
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

    public int Feature {
      get {
        return _feature;
      }
      set {
        __isset.feature = true;
        this._feature = value;
      }
    }

    public int BucketUpper {
      get {
        return _bucketUpper;
      }
      set {
        __isset.bucketUpper = true;
        this._bucketUpper = value;
      }
    }

    public int BucketLower {
      get {
        return _bucketLower;
      }
      set {
        __isset.bucketLower = true;
        this._bucketLower = value;
      }
    }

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
            if (field.Type == TType.I64) {
              // RewardId must arrive as I64. If it arrives as I32, the field is skipped and
              // RewardId keeps its prior value.
              RewardId = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              Feature = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            // Upper and lower bounds are read independently, and no ordering between them is
            // checked. BucketUpper 10 with BucketLower 1, and the reverse, both decode unchanged.
            if (field.Type == TType.I32) {
              BucketUpper = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              BucketLower = iprot.ReadI32();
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
      TStruct struc = new TStruct("LeaderboardRewards");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Because no null check applies, every field that was set is emitted, even when its value is
      // 0. A default-constructed record writes only the Stop marker.
      if (__isset.rewardId) {
        field.Name = "rewardId";
        field.Type = TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        // WriteI64 keeps the full 64-bit range, so a value above int.MaxValue, such as 3000000000,
        // survives the round trip.
        oprot.WriteI64(RewardId);
        oprot.WriteFieldEnd();
      }
      if (__isset.feature) {
        field.Name = "feature";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Feature);
        oprot.WriteFieldEnd();
      }
      if (__isset.bucketUpper) {
        field.Name = "bucketUpper";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BucketUpper);
        oprot.WriteFieldEnd();
      }
      // Fields go on the wire in id order 1 through 4, matching Read's switch, though Read does
      // not depend on that order.
      if (__isset.bucketLower) {
        field.Name = "bucketLower";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BucketLower);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
