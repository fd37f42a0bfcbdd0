/*
 * Carries the stored description of one stage ability (integer identifiers and costs, four
 * strings, a boolean flag and a list of integer target types) and serializes it over a Thrift
 * protocol. Every setter raises its __isset flag. Write walks IDs 1 to 9 and emits a field only
 * when it is flagged, with the strings and the list also required to be non-null. Read dispatches
 * on field ID, checks the wire type before reading and skips anything unexpected. It never resets
 * existing values, so it fills or overwrites an instance rather than clearing it.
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
  public partial class StageAbility : TAbstractBase, TBase
  {
    private int _id;
    private string _name;
    private string _description;
    private int _apCost;
    private string _iconName;
    private bool _disableInDarkStage;
    private List<int> _targetTypes;
    private int _categoryId;
    private string _categoryName;

    /// <summary>
    /// Presence flags for Write; Read sets them only for fields that arrive with the expected type.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool id;
      public bool name;
      public bool description;
      public bool apCost;
      public bool iconName;
      public bool disableInDarkStage;
      public bool targetTypes;
      public bool categoryId;
      public bool categoryName;
    }

    public StageAbility() {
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

    public string Name {
      get {
        return _name;
      }
      set {
        __isset.name = true;
        this._name = value;
      }
    }

    public string Description {
      get {
        return _description;
      }
      set {
        __isset.description = true;
        this._description = value;
      }
    }

    public int ApCost {
      get {
        return _apCost;
      }
      set {
        __isset.apCost = true;
        this._apCost = value;
      }
    }

    public string IconName {
      get {
        return _iconName;
      }
      set {
        __isset.iconName = true;
        this._iconName = value;
      }
    }

    public bool DisableInDarkStage {
      get {
        return _disableInDarkStage;
      }
      set {
        __isset.disableInDarkStage = true;
        this._disableInDarkStage = value;
      }
    }

    /// <summary>
    /// The live list is returned, so changes made through the getter reach Write directly and are
    /// not reflected in __isset.
    /// </summary>
    public List<int> TargetTypes {
      get {
        return _targetTypes;
      }
      set {
        __isset.targetTypes = true;
        this._targetTypes = value;
      }
    }

    public int CategoryId {
      get {
        return _categoryId;
      }
      set {
        __isset.categoryId = true;
        this._categoryId = value;
      }
    }

    public string CategoryName {
      get {
        return _categoryName;
      }
      set {
        __isset.categoryName = true;
        this._categoryName = value;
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
          // An Id sent as any type other than I32 is skipped, so Id keeps its prior value (0 on a
          // new instance) and, on a new instance, __isset.id stays false.
          case 1:
            if (field.Type == TType.I32) {
              Id = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              Name = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              Description = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              ApCost = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.String) {
              IconName = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.Bool) {
              DisableInDarkStage = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.List) {
              // Replacing the list before filling it means a repeated ID 7 keeps only the last
              // list seen; for example, lists [1,2] then [3] leave TargetTypes as [3].
              TargetTypes = new List<int>();
              TList _list1 = iprot.ReadListBegin();
              // Exactly Count I32 values are read, as given by the list header, before ReadListEnd
              // closes the list.
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                int _elem3;
                _elem3 = iprot.ReadI32();
                TargetTypes.Add(_elem3);
              }
              iprot.ReadListEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32) {
              CategoryId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.String) {
              CategoryName = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unrecognized IDs are consumed with Skip, so a stream carrying extra fields still
          // yields the known ones.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("StageAbility");
      oprot.WriteStructBegin(struc);
      // The same TField is refilled for each field, so Name, Type and ID must all be set in every
      // block.
      TField field = new TField();
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      // A null string with its flag set is left out, so after a round trip the reader sees the
      // field as unset rather than as null but set.
      if (Name != null && __isset.name) {
        field.Name = "name";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Name);
        oprot.WriteFieldEnd();
      }
      if (Description != null && __isset.description) {
        field.Name = "description";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Description);
        oprot.WriteFieldEnd();
      }
      if (__isset.apCost) {
        field.Name = "apCost";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ApCost);
        oprot.WriteFieldEnd();
      }
      if (IconName != null && __isset.iconName) {
        field.Name = "iconName";
        field.Type = TType.String;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(IconName);
        oprot.WriteFieldEnd();
      }
      // DisableInDarkStage is written whenever it is flagged, false included, so an explicit false
      // survives a round trip.
      if (__isset.disableInDarkStage) {
        field.Name = "disableInDarkStage";
        field.Type = TType.Bool;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(DisableInDarkStage);
        oprot.WriteFieldEnd();
      }
      // An empty TargetTypes list is written as a list of length 0, which Read turns back into an
      // empty, flagged list; a null list is omitted.
      if (TargetTypes != null && __isset.targetTypes) {
        field.Name = "targetTypes";
        field.Type = TType.List;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.I32, TargetTypes.Count));
        foreach (int _iter4 in TargetTypes)
        {
          oprot.WriteI32(_iter4);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if (__isset.categoryId) {
        field.Name = "categoryId";
        field.Type = TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CategoryId);
        oprot.WriteFieldEnd();
      }
      if (CategoryName != null && __isset.categoryName) {
        field.Name = "categoryName";
        field.Type = TType.String;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(CategoryName);
        oprot.WriteFieldEnd();
      }
      // The stop marker ends the struct, which is how Read's loop knows to stop.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
