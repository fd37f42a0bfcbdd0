/*
 * Wraps one integer distribution id for a Thrift protocol stream, sent as field 1. Read stores it
 * through the setter, which raises its isset flag, and skips every other field. Write emits field
 * 1 only when that flag is set, then the stop marker, so an instance whose id was never assigned
 * writes an empty struct.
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
  public partial class StageMapRaidBossInfo : TAbstractBase, TBase
  {
    private int _distributionId;

    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool distributionId;
    }

    public StageMapRaidBossInfo() {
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
            // If field 1 arrives with any type other than I32, it is skipped, so DistributionId
            // stays 0 and its flag stays false.
            if (field.Type == TType.I32) {
              DistributionId = iprot.ReadI32();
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
      TStruct struc = new TStruct("StageMapRaidBossInfo");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // The flag decides, not the value, so a deliberately assigned 0 is still written.
      if (__isset.distributionId) {
        field.Name = "distributionId";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(DistributionId);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
