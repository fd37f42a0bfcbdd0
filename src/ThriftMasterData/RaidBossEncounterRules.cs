/*
 * Holds two integers, DistributionId and RaidBossId, and serializes them through a Thrift
 * protocol. Assigning either property marks it in __isset. Read assigns through the properties, so
 * every decoded value is marked. Write then emits only the marked fields, in ID order 1 then 2,
 * closing with the Stop marker. Fields never assigned are left out of the output entirely rather
 * than written as 0.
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
  public partial class RaidBossEncounterRules : TAbstractBase, TBase
  {
    private int _distributionId;
    private int _raidBossId;

    /// <summary>
    /// Flags default to false and are raised only by the setters below; no code here lowers them
    /// again.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool distributionId;
      public bool raidBossId;
    }

    public RaidBossEncounterRules() {
    }

    public int DistributionId {
      get {
        return _distributionId;
      }
      set {
        __isset.distributionId = true;
        this._distributionId = value;
      }
    }

    public int RaidBossId {
      get {
        return _raidBossId;
      }
      set {
        __isset.raidBossId = true;
        this._raidBossId = value;
      }
    }

    /// <summary>
    /// Each field header is matched by ID and wire type. ID 1 or 2 with type I32 is stored; any
    /// mismatch or unknown ID is skipped so the stream stays aligned. Calling Read on an already
    /// filled object overwrites only the fields present in the input.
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
              DistributionId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              RaidBossId = iprot.ReadI32();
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
      TStruct struc = new TStruct("RaidBossEncounterRules");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Output depends on the flag alone, so DistributionId = 0 assigned explicitly is written as
      // 0, while an unassigned value is omitted.
      if (__isset.distributionId) {
        field.Name = "distributionId";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(DistributionId);
        oprot.WriteFieldEnd();
      }
      if (__isset.raidBossId) {
        field.Name = "raidBossId";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RaidBossId);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
