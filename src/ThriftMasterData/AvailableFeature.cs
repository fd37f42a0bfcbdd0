/*
 * Holds a single boolean, Enabled, and moves it through a Thrift protocol as field 1. Setting
 * Enabled raises its __isset flag. Read sets the value only from a Bool field with id 1, and Write
 * emits it only when flagged. An assigned false is therefore written, while a value never set is
 * left out.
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
  public partial class AvailableFeature : TAbstractBase, TBase
  {
    private bool _enabled;

    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool enabled;
    }

    public AvailableFeature() {
    }

    public bool Enabled {
      get {
        return _enabled;
      }
      set {
        __isset.enabled = true;
        this._enabled = value;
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
            // A field 1 of any other type is skipped, and Enabled and its flag stay as they were.
            if (field.Type == TType.Bool) {
              Enabled = iprot.ReadBool();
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
      TStruct struc = new TStruct("AvailableFeature");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.enabled) {
        field.Name = "enabled";
        field.Type = TType.Bool;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Enabled);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
