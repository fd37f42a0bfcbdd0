/*
 * Holds a list of 32-bit effect ids and moves it through a Thrift protocol stream as field 1. Read
 * fills the list through the EffectIds setter, which also raises the isset flag. Write emits the
 * list only when that flag is set and the list is non-null, then closes the struct with a stop
 * marker.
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
  public partial class StageBuff : TAbstractBase, TBase
  {
    private List<int> _effectIds;

    /// <summary>
    /// Tracks which fields were assigned. A fresh instance has every flag false, so Write then
    /// emits nothing but the stop marker.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool effectIds;
    }

    public StageBuff() {
    }

    public List<int> EffectIds {
      get {
        return _effectIds;
      }
      set {
        __isset.effectIds = true;
        this._effectIds = value;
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
            if (field.Type == TType.List) {
              // A new list replaces any earlier one, so if field 1 appears twice only the second
              // list remains. A count of zero leaves an empty list, and Write still emits it
              // because it is non-null.
              EffectIds = new List<int>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                int _elem3;
                _elem3 = iprot.ReadI32();
                EffectIds.Add(_elem3);
              }
              iprot.ReadListEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            // Unknown field ids are skipped together with their whole value, so input carrying
            // extra fields still reads.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("StageBuff");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (EffectIds != null && __isset.effectIds) {
        field.Name = "effectIds";
        field.Type = TType.List;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.I32, EffectIds.Count));
        foreach (int _iter4 in EffectIds)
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
