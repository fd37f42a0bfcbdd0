/*
 * Carries one string key and one string value as a Thrift struct with ids 1 and 2. Setters raise
 * the matching __isset flags. Read fills the object through those setters while skipping unknown
 * or mistyped fields. Write emits each string only when it is flagged and not null.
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
  public partial class KeyValue : TAbstractBase, TBase
  {
    private string _key;
    private string _value;

    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool key;
      public bool value;
    }

    public KeyValue() {
    }

    public string Key {
      get {
        return _key;
      }
      set {
        __isset.key = true;
        this._key = value;
      }
    }

    public string Value {
      get {
        return _value;
      }
      set {
        __isset.value = true;
        this._value = value;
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
              // If field 1 appears twice, the later read overwrites the earlier Key.
              Key = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              Value = iprot.ReadString();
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
      TStruct struc = new TStruct("KeyValue");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Key and Value are written independently. A record with only Value set emits field 2 alone,
      // so the decoded copy has Key null and its flag false.
      if (Key != null && __isset.key) {
        field.Name = "key";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Key);
        oprot.WriteFieldEnd();
      }
      // Setting Value to null after a real value keeps the flag raised but drops field 2 from the
      // output.
      if (Value != null && __isset.value) {
        field.Name = "value";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Value);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
