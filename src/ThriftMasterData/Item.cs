/*
 * Holds an item record with a string name, an integer id and an integer item type, and round-trips
 * it through a Thrift protocol using field ids 1 to 3. Setters raise per-field flags in __isset.
 * Read assigns through those setters, and Write consults the flags, so only fields that were set
 * or received are emitted, in ascending id order.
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
  public partial class Item : TAbstractBase, TBase
  {
    private string _name;
    private int _id;
    private int _itemType;

    /// <summary>
    /// All flags start false, so a freshly constructed Item writes an empty struct containing only
    /// the Stop marker.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool name;
      public bool id;
      public bool itemType;
    }

    public Item() {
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

    public int ItemType {
      get {
        return _itemType;
      }
      set {
        __isset.itemType = true;
        this._itemType = value;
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
            // If field 1 arrives with another wire type, the value is skipped and Name stays
            // unflagged.
            if (field.Type == TType.String) {
              Name = iprot.ReadString();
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
              ItemType = iprot.ReadI32();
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
      TStruct struc = new TStruct("Item");
      oprot.WriteStructBegin(struc);
      // One TField instance is reused for every emitted field. Each block overwrites Name, Type
      // and ID before calling WriteFieldBegin.
      TField field = new TField();
      if (Name != null && __isset.name) {
        field.Name = "name";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Name);
        oprot.WriteFieldEnd();
      }
      // Id needs no null check because it is a value type. A flagged Id of 0 is written as 0.
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      if (__isset.itemType) {
        field.Name = "itemType";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ItemType);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
