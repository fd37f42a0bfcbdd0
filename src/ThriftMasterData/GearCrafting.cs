/*
 * Holds crafting figures, two doubles and two ints, and moves them to and from a Thrift protocol
 * stream. Property setters raise flags in __isset, and Read assigns through the setters, so every
 * decoded value is marked. Write then sends exactly the flagged fields under IDs 1 to 4, and Read
 * reads those IDs back. No state is shared with other types.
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
  public partial class GearCrafting : TAbstractBase, TBase
  {
    private double _successRate;
    private double _successRateGrowth;
    private int _rarity;
    private int _craftingCost;

    /// <summary>
    /// Raised by each setter and never cleared here. Write relies on these flags alone, because
    /// every field is a value type with no null to test.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool successRate;
      public bool successRateGrowth;
      public bool rarity;
      public bool craftingCost;
    }

    public GearCrafting() {
    }

    public double SuccessRate {
      get {
        return _successRate;
      }
      set {
        __isset.successRate = true;
        this._successRate = value;
      }
    }

    public double SuccessRateGrowth {
      get {
        return _successRateGrowth;
      }
      set {
        __isset.successRateGrowth = true;
        this._successRateGrowth = value;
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

    public int CraftingCost {
      get {
        return _craftingCost;
      }
      set {
        __isset.craftingCost = true;
        this._craftingCost = value;
      }
    }

    /// <summary>
    /// Loops over field headers until Stop and matches them by ID, not by position. A known ID with
    /// an unexpected wire type is skipped, and values not present in the stream are left as they
    /// were.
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
            // IDs 1 and 2 are read only when tagged Double. A field 1 sent as I32, for example, is
            // skipped, so SuccessRate keeps its prior value and flag.
            if (field.Type == TType.Double) {
              SuccessRate = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Double) {
              SuccessRateGrowth = iprot.ReadDouble();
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
          case 4:
            if (field.Type == TType.I32) {
              CraftingCost = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are consumed by type and dropped, so the read can continue past fields
          // added later.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Emits the flagged fields in ID order, reusing one TField whose Name, Type and ID are reset
    /// in each block.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("GearCrafting");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // The flag, not the value, decides. A SuccessRate explicitly set to 0.0 is written, while
      // one never assigned is omitted, and a reader then keeps its default of 0.0.
      if (__isset.successRate) {
        field.Name = "successRate";
        field.Type = TType.Double;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(SuccessRate);
        oprot.WriteFieldEnd();
      }
      if (__isset.successRateGrowth) {
        field.Name = "successRateGrowth";
        field.Type = TType.Double;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(SuccessRateGrowth);
        oprot.WriteFieldEnd();
      }
      if (__isset.rarity) {
        field.Name = "rarity";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Rarity);
        oprot.WriteFieldEnd();
      }
      if (__isset.craftingCost) {
        field.Name = "craftingCost";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CraftingCost);
        oprot.WriteFieldEnd();
      }
      // Terminates the struct, which is the marker Read waits for to stop looping.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
