/*
 * Wraps a single string path as a Thrift struct. Setting Path raises __isset.path. Read loops over
 * incoming fields, assigning field 1 when it is a string and skipping everything else. Write emits
 * field 1 only when the flag is raised and the value is not null.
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
  public partial class InitRequiredAssets : TAbstractBase, TBase
  {
    private string _path;

    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool path;
    }

    public InitRequiredAssets() {
    }

    public string Path {
      get {
        return _path;
      }
      set {
        __isset.path = true;
        this._path = value;
      }
    }

    public void Read (TProtocol iprot) {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        // Reading stops only at the Stop marker. Any number of unknown fields before it are
        // consumed through Skip.
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.String) {
              Path = iprot.ReadString();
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
      TStruct struc = new TStruct("InitRequiredAssets");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // An empty string still counts as present and is written; only null suppresses it.
      if (Path != null && __isset.path) {
        field.Name = "path";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Path);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
