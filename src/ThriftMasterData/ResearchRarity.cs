/*
 * Holds an integer Rarity and a double LengthModifier and serializes them through Thrift. Setting
 * a property marks it in __isset. Read sets values through the properties, so decoded fields are
 * marked. Write outputs only marked fields, in ID order.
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
  public partial class ResearchRarity : TAbstractBase, TBase
  {
    private int _rarity;
    private double _lengthModifier;

    /// <summary>
    /// Flags start false, are raised only by the setters, and are never reset here.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool rarity;
      public bool lengthModifier;
    }

    public ResearchRarity() {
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

    public double LengthModifier {
      get {
        return _lengthModifier;
      }
      set {
        __isset.lengthModifier = true;
        this._lengthModifier = value;
      }
    }

    /// <summary>
    /// Wire types must match exactly: ID 1 needs I32 and ID 2 needs Double. An I32 arriving at ID 2
    /// is skipped, not converted, so LengthModifier keeps its prior value.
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
              Rarity = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Double) {
              LengthModifier = iprot.ReadDouble();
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
      TStruct struc = new TStruct("ResearchRarity");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.rarity) {
        field.Name = "rarity";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Rarity);
        oprot.WriteFieldEnd();
      }
      // Written as a double whenever it was assigned, including 0.0, since only the flag is
      // tested.
      if (__isset.lengthModifier) {
        field.Name = "lengthModifier";
        field.Type = TType.Double;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(LengthModifier);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
