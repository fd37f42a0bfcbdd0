/*
 * Carries an integer id, a string key and a stackable flag, and moves them through a Thrift
 * protocol as fields 1 to 3. Each property setter raises the matching isset flag, so Read records
 * which fields arrived. Write emits only those fields, in ascending id order, before the stop
 * marker. A field that never arrives keeps its default (0, null or false) and its flag stays
 * false.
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
  public partial class StageBuffEffect : TAbstractBase, TBase
  {
    private int _id;
    private string _key;
    private bool _stackable;

    /// <summary>
    /// Flags are only ever raised, never cleared. Reusing an instance for a second Read therefore
    /// keeps values from the first stream for any field the second stream lacks.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool id;
      public bool key;
      public bool stackable;
    }

    public StageBuffEffect() {
    }

    public int Id {
      get {
        return _id;
      }
      set {
        __isset.id = true;
        this._id = value;
      }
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

    public bool Stackable {
      get {
        return _stackable;
      }
      set {
        __isset.stackable = true;
        this._stackable = value;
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
            // A field whose wire type does not match is skipped rather than read, which leaves the
            // property and its flag untouched. For example, an id sent as a string leaves Id at 0.
            if (field.Type == TType.I32) {
              Id = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              Key = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Bool) {
              Stackable = iprot.ReadBool();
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
      TStruct struc = new TStruct("StageBuffEffect");
      oprot.WriteStructBegin(struc);
      // One TField is reused for every field, and each block overwrites its name, type and id
      // before writing.
      TField field = new TField();
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      // Key needs both a non-null value and a raised flag, so assigning null raises the flag yet
      // the field is still left out. Id and Stackable are value types, so their flags alone
      // decide, and an Id explicitly set to 0 is still written.
      if (Key != null && __isset.key) {
        field.Name = "key";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Key);
        oprot.WriteFieldEnd();
      }
      if (__isset.stackable) {
        field.Name = "stackable";
        field.Type = TType.Bool;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Stackable);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
