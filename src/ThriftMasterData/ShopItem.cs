/*
 * Holds a shop entry made of a list of SKU strings, an integer id and an integer purchase limit,
 * and serializes them through Thrift. Setters mark each field in __isset. Read assigns through
 * them, so decoded fields are marked. Write emits marked fields in ID order; the SKU list is
 * written only when it is also non-null.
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
  public partial class ShopItem : TAbstractBase, TBase
  {
    private List<string> _skus;
    private int _id;
    private int _purchaseLimit;

    /// <summary>
    /// Flags are raised by the setters only; nothing here clears them.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool skus;
      public bool id;
      public bool purchaseLimit;
    }

    public ShopItem() {
    }

    public List<string> Skus {
      get {
        return _skus;
      }
      set {
        __isset.skus = true;
        this._skus = value;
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

    public int PurchaseLimit {
      get {
        return _purchaseLimit;
      }
      set {
        __isset.purchaseLimit = true;
        this._purchaseLimit = value;
      }
    }

    /// <summary>
    /// Accepts ID 1 as a List, and IDs 2 and 3 as I32; any other combination is skipped. Fields
    /// absent from the input keep their previous values.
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
            if (field.Type == TType.List) {
              // Each read builds a fresh list, replacing any earlier one instead of adding to it.
              Skus = new List<string>();
              TList _list1 = iprot.ReadListBegin();
              // Count strings are read in order; for example, count 2 followed by "a" and "b"
              // gives ["a", "b"], and count 0 gives an empty list.
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                string _elem3;
                _elem3 = iprot.ReadString();
                Skus.Add(_elem3);
              }
              iprot.ReadListEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              Id = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              PurchaseLimit = iprot.ReadI32();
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
      TStruct struc = new TStruct("ShopItem");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // The list header is written with element type String and the list's current Count, then
      // each SKU in list order.
      if (Skus != null && __isset.skus) {
        field.Name = "skus";
        field.Type = TType.List;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.String, Skus.Count));
        foreach (string _iter4 in Skus)
        {
          oprot.WriteString(_iter4);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      // An assigned limit of 0 is still written, since only the flag is tested.
      if (__isset.purchaseLimit) {
        field.Name = "purchaseLimit";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(PurchaseLimit);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
