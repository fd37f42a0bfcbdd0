/*
 * Holds three optional values (two 32-bit integers and a double) and moves them to and from a
 * Thrift protocol stream. Each property setter raises the matching flag in __isset, and Write
 * emits only flagged fields, so a value that was never assigned is omitted rather than sent as
 * zero. Read walks fields by numeric ID until the stop marker and assigns through the setters, so
 * the flags are rebuilt from the input. It never clears values or flags already present, so a
 * reused instance keeps any field the stream lacks.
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
  public partial class SoulSacrificePower : TAbstractBase, TBase
  {
    private int _soulRarity;
    private int _rarityReq;
    private double _addition;

    /// <summary>
    /// A field counts as present only when its flag here is true; the setters set it, and nothing
    /// in this class clears it.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool soulRarity;
      public bool rarityReq;
      public bool addition;
    }

    public SoulSacrificePower() {
    }

    public int SoulRarity {
      get {
        return _soulRarity;
      }
      set {
        __isset.soulRarity = true;
        this._soulRarity = value;
      }
    }

    public int RarityReq {
      get {
        return _rarityReq;
      }
      set {
        __isset.rarityReq = true;
        this._rarityReq = value;
      }
    }

    public double Addition {
      get {
        return _addition;
      }
      set {
        __isset.addition = true;
        this._addition = value;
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
          // ID 1 is accepted only as I32; any other wire type is skipped, leaving SoulRarity and
          // its flag unchanged.
          case 1:
            if (field.Type == TType.I32) {
              SoulRarity = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              RarityReq = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Double) {
              Addition = iprot.ReadDouble();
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
      TStruct struc = new TStruct("SoulSacrificePower");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Setting SoulRarity to 0 still writes it, because presence follows the flag, not the value;
      // for example, assigning only SoulRarity = 5 yields field 1 followed by the stop marker.
      if (__isset.soulRarity) {
        field.Name = "soulRarity";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(SoulRarity);
        oprot.WriteFieldEnd();
      }
      if (__isset.rarityReq) {
        field.Name = "rarityReq";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RarityReq);
        oprot.WriteFieldEnd();
      }
      if (__isset.addition) {
        field.Name = "addition";
        field.Type = TType.Double;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(Addition);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
