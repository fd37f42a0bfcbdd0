/*
 * Carries one string message as a Thrift struct. The Message setter raises __isset.message. Read
 * assigns field 1 when it arrives as a string and skips anything else until the Stop marker. Write
 * emits field 1 only if it is flagged and not null.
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
  public partial class LoadingTips : TAbstractBase, TBase
  {
    private string _message;

    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool message;
    }

    public LoadingTips() {
    }

    public string Message {
      get {
        return _message;
      }
      set {
        __isset.message = true;
        this._message = value;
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
            if (field.Type == TType.String) {
              // Assigning through the property raises the flag, so a decoded message is written
              // again when the object is serialized.
              Message = iprot.ReadString();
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
      TStruct struc = new TStruct("LoadingTips");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // A Message that was never set produces a struct holding only the Stop marker.
      if (Message != null && __isset.message) {
        field.Name = "message";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Message);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
