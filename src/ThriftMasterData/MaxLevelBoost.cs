/*
 * Holds a record with a double gain per level and two integers, max level and rarity, and moves it
 * through a Thrift protocol under field ids 1, 2 and 3. Setters raise flags in __isset. Read
 * assigns through those setters, so only fields that are present and correctly typed in the stream
 * become flagged. Write emits exactly the flagged fields in id order. No field is a reference
 * type, so no null checks apply.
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
  public partial class MaxLevelBoost : TAbstractBase, TBase
  {
    private double _gainPerLevel;
    private int _maxLevel;
    private int _rarity;

    /// <summary>
    /// All three flags start false, so a record built with only Rarity = 5 writes just field 3 and
    /// the Stop marker.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool gainPerLevel;
      public bool maxLevel;
      public bool rarity;
    }

    public MaxLevelBoost() {
    }

    public double GainPerLevel {
      get {
        return _gainPerLevel;
      }
      set {
        __isset.gainPerLevel = true;
        this._gainPerLevel = value;
      }
    }

    public int MaxLevel {
      get {
        return _maxLevel;
      }
      set {
        __isset.maxLevel = true;
        this._maxLevel = value;
      }
    }

    public int Rarity {
      get {
        return _rarity;
      }
      set {
        __isset.rarity = true;
        this._rarity = value;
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
            // Field 1 must be a Double on the wire. An integer-typed field 1 is skipped, and
            // GainPerLevel keeps its old value and flag.
            if (field.Type == TType.Double) {
              GainPerLevel = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              MaxLevel = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              Rarity = iprot.ReadI32();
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
      TStruct struc = new TStruct("MaxLevelBoost");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // The flag decides emission, not the value, so a GainPerLevel explicitly set to 0.0 is still
      // written.
      if (__isset.gainPerLevel) {
        field.Name = "gainPerLevel";
        field.Type = TType.Double;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(GainPerLevel);
        oprot.WriteFieldEnd();
      }
      if (__isset.maxLevel) {
        field.Name = "maxLevel";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MaxLevel);
        oprot.WriteFieldEnd();
      }
      // MaxLevel and Rarity are written as plain 32-bit values, with no range check.
      if (__isset.rarity) {
        field.Name = "rarity";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Rarity);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
