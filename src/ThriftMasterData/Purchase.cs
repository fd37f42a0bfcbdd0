/*
 * Holds one purchase record with five optional fields and converts it to and from a Thrift
 * protocol stream. Setters raise per-field flags in __isset, and Read assigns through them, so
 * decoded fields are marked. Write emits only marked fields in ID order 1 to 5 and leaves out a
 * null Name. No field is required, so Read accepts a struct that holds only the stop marker.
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
  public partial class Purchase : TAbstractBase, TBase
  {
    private int _ascCost;
    private int _quantity;
    private string _name;
    private int _id;
    private bool _isGold;

    /// <summary>
    /// This field is public, so callers can clear a flag directly to keep a field out of Write
    /// without changing its value.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool ascCost;
      public bool quantity;
      public bool name;
      public bool id;
      public bool isGold;
    }

    public Purchase() {
    }

    public int AscCost {
      get {
        return _ascCost;
      }
      set {
        __isset.ascCost = true;
        this._ascCost = value;
      }
    }

    public int Quantity {
      get {
        return _quantity;
      }
      set {
        __isset.quantity = true;
        this._quantity = value;
      }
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

    public int Id {
      get {
        return _id;
      }
      set {
        __isset.id = true;
        this._id = value;
      }
    }

    public bool IsGold {
      get {
        return _isGold;
      }
      set {
        __isset.isGold = true;
        this._isGold = value;
      }
    }

    /// <summary>
    /// Fields arrive in any order and are matched by ID. A repeated ID keeps the last value read,
    /// and fields not in the stream are left as they were on this instance.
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
            // AscCost, Quantity and Id are all I32 and differ only by ID (1, 2 and 4). The ID
            // alone therefore decides which property a number lands in.
            if (field.Type == TType.I32) {
              AscCost = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              Quantity = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              Name = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              Id = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            // IsGold must arrive as Bool. An integer 0 or 1 under ID 5 is skipped, not converted.
            if (field.Type == TType.Bool) {
              IsGold = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Skip consumes the whole value of an unknown ID, including nested containers or
          // structs, so reading continues at the next header.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("Purchase");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.ascCost) {
        field.Name = "ascCost";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(AscCost);
        oprot.WriteFieldEnd();
      }
      if (__isset.quantity) {
        field.Name = "quantity";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Quantity);
        oprot.WriteFieldEnd();
      }
      // Name is sent only when it is flagged and non-null. The integer and Bool fields need only
      // their flag, so a flagged default such as 0 or false is still written.
      if (Name != null && __isset.name) {
        field.Name = "name";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Name);
        oprot.WriteFieldEnd();
      }
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      if (__isset.isGold) {
        field.Name = "isGold";
        field.Type = TType.Bool;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(IsGold);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
