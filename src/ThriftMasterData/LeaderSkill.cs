/*
 * Holds a record of two strings (name, description), an integer id and a double HpBoost, read from
 * and written to a Thrift protocol under field ids 1 to 4. Setters mark presence in __isset, and
 * Read assigns through them, so decoded fields become flagged. Write uses the flags, plus a null
 * check for the strings, to decide what to emit. Field 4 uses the Thrift double type, so HpBoost
 * keeps 64-bit floating precision on the wire.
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
  public partial class LeaderSkill : TAbstractBase, TBase
  {
    private string _name;
    private string _description;
    private int _id;
    private double _hpBoost;

    /// <summary>
    /// A flag stays raised once its setter has run. If an instance is reused for a second Read, any
    /// field the second stream lacks keeps its value and flag from the first.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool name;
      public bool description;
      public bool id;
      public bool hpBoost;
    }

    public LeaderSkill() {
    }

    public string Name {
      get {
        return _name;
      }
      set {
        __isset.name = true;
        this._name = value;
      }
    }

    public string Description {
      get {
        return _description;
      }
      set {
        __isset.description = true;
        this._description = value;
      }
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

    public double HpBoost {
      get {
        return _hpBoost;
      }
      set {
        __isset.hpBoost = true;
        this._hpBoost = value;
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
              Name = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              Description = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              Id = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            // HpBoost accepts only a Double on the wire. An I32 in field 4 is skipped, leaving
            // HpBoost unchanged.
            if (field.Type == TType.Double) {
              HpBoost = iprot.ReadDouble();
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
      TStruct struc = new TStruct("LeaderSkill");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (Name != null && __isset.name) {
        field.Name = "name";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Name);
        oprot.WriteFieldEnd();
      }
      if (Description != null && __isset.description) {
        field.Name = "description";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Description);
        oprot.WriteFieldEnd();
      }
      // Numeric fields need no null check. An explicit Id of 0 is still written, because the flag
      // decides, not the value.
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      // A flagged HpBoost of NaN or 0.0 is written as is; no range is enforced here.
      if (__isset.hpBoost) {
        field.Name = "hpBoost";
        field.Type = TType.Double;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(HpBoost);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
