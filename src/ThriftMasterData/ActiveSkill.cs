/*
 * Holds one active skill record from master data and moves it through a Thrift protocol. Each
 * property setter also raises its flag in __isset; Read triggers these flags as it assigns fields,
 * and Write checks them to decide what to emit. Read matches fields by id 1 to 6 and by type, and
 * skips any mismatch or unknown id. Write emits the flagged fields in id order and ends with the
 * Stop marker.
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
  public partial class ActiveSkill : TAbstractBase, TBase
  {
    private string _name;
    private int _id;
    private string _desc;
    private int _triggerType;
    private List<int> _animationId;
    private List<int> _effectId;

    /// <summary>
    /// One flag per field, raised by the property setters. A field holding its default value is
    /// still written if its flag is true, while a field never assigned is left out.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool name;
      public bool id;
      public bool desc;
      public bool triggerType;
      public bool animationId;
      public bool effectId;
    }

    public ActiveSkill() {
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

    public string Desc {
      get {
        return _desc;
      }
      set {
        __isset.desc = true;
        this._desc = value;
      }
    }

    public int TriggerType {
      get {
        return _triggerType;
      }
      set {
        __isset.triggerType = true;
        this._triggerType = value;
      }
    }

    public List<int> AnimationId {
      get {
        return _animationId;
      }
      set {
        __isset.animationId = true;
        this._animationId = value;
      }
    }

    public List<int> EffectId {
      get {
        return _effectId;
      }
      set {
        __isset.effectId = true;
        this._effectId = value;
      }
    }

    /// <summary>
    /// Fields can arrive in any order. Each recognized field overwrites its property, so a repeated
    /// id keeps its last value. Properties whose fields are absent keep their earlier values and
    /// flags.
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
            // A field with the expected id but another wire type is skipped whole rather than
            // misread, and Name stays unchanged.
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
            if (field.Type == TType.String) {
              Desc = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              TriggerType = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.List) {
              // A new list replaces any earlier one before elements are added, so reading twice
              // does not merge the lists. A count of 0 gives an empty list with its flag set.
              AnimationId = new List<int>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                int _elem3;
                _elem3 = iprot.ReadI32();
                AnimationId.Add(_elem3);
              }
              iprot.ReadListEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.List) {
              EffectId = new List<int>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                int _elem6;
                _elem6 = iprot.ReadI32();
                EffectId.Add(_elem6);
              }
              iprot.ReadListEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Ids outside 1 to 6 are skipped, so data that carries extra fields still reads.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("ActiveSkill");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Reference fields need both a non-null value and a raised flag. Setting Name to null raises
      // the flag, but nothing is written.
      if (Name != null && __isset.name) {
        field.Name = "name";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Name);
        oprot.WriteFieldEnd();
      }
      // Value-type fields depend only on the flag. An Id of 0 that was assigned is written; an Id
      // that was never assigned is not.
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      if (Desc != null && __isset.desc) {
        field.Name = "desc";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Desc);
        oprot.WriteFieldEnd();
      }
      if (__isset.triggerType) {
        field.Name = "triggerType";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(TriggerType);
        oprot.WriteFieldEnd();
      }
      if (AnimationId != null && __isset.animationId) {
        field.Name = "animationId";
        field.Type = TType.List;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        // The list header carries the element type I32 and the count. For example, AnimationId [7,
        // 9] writes count 2, then 7, then 9.
        oprot.WriteListBegin(new TList(TType.I32, AnimationId.Count));
        foreach (int _iter7 in AnimationId)
        {
          oprot.WriteI32(_iter7);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if (EffectId != null && __isset.effectId) {
        field.Name = "effectId";
        field.Type = TType.List;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.I32, EffectId.Count));
        foreach (int _iter8 in EffectId)
        {
          oprot.WriteI32(_iter8);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      // The Stop marker ends the struct, and Read's loop relies on it to break.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
