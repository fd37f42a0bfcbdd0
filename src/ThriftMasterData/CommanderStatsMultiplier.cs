/*
 * Holds three optional numeric values and converts them to and from a Thrift protocol stream. Each
 * property setter records presence in __isset, and Write emits only the fields whose flag is set.
 * Read fills the properties through those same setters, so a round trip keeps the flags. The wire
 * field IDs are 1, 3 and 4; an incoming ID 2, or any other unknown ID, is skipped.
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
  public partial class CommanderStatsMultiplier : TAbstractBase, TBase
  {
    private int _multiplier;
    private double _realMultiplier;
    private int _eliteType;

    /// <summary>
    /// Presence flags, one per field, all false on construction. Only a property setter turns one
    /// on, so assigning 0 still marks the field for writing, and nothing here ever clears a flag.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool multiplier;
      public bool realMultiplier;
      public bool eliteType;
    }

    public CommanderStatsMultiplier() {
    }

    public int Multiplier {
      get {
        return _multiplier;
      }
      set {
        __isset.multiplier = true;
        this._multiplier = value;
      }
    }

    public double RealMultiplier {
      get {
        return _realMultiplier;
      }
      set {
        __isset.realMultiplier = true;
        this._realMultiplier = value;
      }
    }

    public int EliteType {
      get {
        return _eliteType;
      }
      set {
        __isset.eliteType = true;
        this._eliteType = value;
      }
    }

    /// <summary>
    /// Reads fields until the Stop marker. A known ID that arrives with an unexpected wire type is
    /// skipped, and that property keeps its prior value and flag. Fields absent from the stream are
    /// not reset, so a reused instance can carry old values over.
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
              Multiplier = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Double) {
              RealMultiplier = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              EliteType = iprot.ReadI32();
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

    /// <summary>
    /// Writes fields in ascending ID order. A fresh instance on which no setter was called produces
    /// only the struct framing and the stop marker.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("CommanderStatsMultiplier");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.multiplier) {
        field.Name = "multiplier";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Multiplier);
        oprot.WriteFieldEnd();
      }
      if (__isset.realMultiplier) {
        field.Name = "realMultiplier";
        field.Type = TType.Double;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(RealMultiplier);
        oprot.WriteFieldEnd();
      }
      if (__isset.eliteType) {
        field.Name = "eliteType";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(EliteType);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
