/*
 * Holds a world's integer Id as field 1 and its UnlockedBy list of integers as field 2, both
 * optional on the wire. The property setters raise flags in __isset, Read assigns through those
 * setters, and Write emits only the fields whose flag is up. A struct read from a stream therefore
 * writes back just the fields it arrived with.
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
  public partial class World : TAbstractBase, TBase
  {
    private int _id;
    private List<int> _unlockedBy;

    /// <summary>
    /// These flags record which optional fields were assigned, and Write consults them. Nothing in
    /// the class clears a flag once it is set.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool id;
      public bool unlockedBy;
    }

    public World() {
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

    public List<int> UnlockedBy {
      get {
        return _unlockedBy;
      }
      set {
        __isset.unlockedBy = true;
        this._unlockedBy = value;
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
            if (field.Type == TType.I32) {
              Id = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              // A fresh list replaces any earlier one, so a repeated field 2 keeps only the
              // elements of its last occurrence.
              UnlockedBy = new List<int>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                int _elem3;
                _elem3 = iprot.ReadI32();
                UnlockedBy.Add(_elem3);
              }
              iprot.ReadListEnd();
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
      TStruct struc = new TStruct("World");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      // Both the flag and a non-null list are needed, so assigning UnlockedBy = null sets the flag
      // but writes nothing.
      if (UnlockedBy != null && __isset.unlockedBy) {
        field.Name = "unlockedBy";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        // The list header carries the element type and the count; for example, [3, 7] gives
        // TList(I32, 2), followed by two I32 values.
        oprot.WriteListBegin(new TList(TType.I32, UnlockedBy.Count));
        foreach (int _iter4 in UnlockedBy)
        {
          oprot.WriteI32(_iter4);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
