/*
 * Holds one battle buff effect record and moves it through a Thrift protocol. The record has an
 * icon name, a key, an animation id, an id, a stackable flag and an icon colour type. Setters
 * raise __isset flags, and Read assigns fields 1 to 6 when the wire type matches and skips
 * anything else. Write emits the flagged fields in id order, writing the two strings only when
 * they are non-null, and closes with the Stop marker. Id is field 4 here, after the strings and
 * the animation id.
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
  public partial class BattleBuffEffect : TAbstractBase, TBase
  {
    private string _iconName;
    private string _key;
    private int _animationId;
    private int _id;
    private bool _stackable;
    private int _iconColorType;

    /// <summary>
    /// The flags record which fields were assigned, which int and bool defaults cannot show. A
    /// Stackable of false read from data and a Stackable never sent both read as false, but only
    /// the first is written back.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool iconName;
      public bool key;
      public bool animationId;
      public bool id;
      public bool stackable;
      public bool iconColorType;
    }

    public BattleBuffEffect() {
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

    public string Key {
      get {
        return _key;
      }
      set {
        __isset.key = true;
        this._key = value;
      }
    }

    public int AnimationId {
      get {
        return _animationId;
      }
      set {
        __isset.animationId = true;
        this._animationId = value;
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

    public bool Stackable {
      get {
        return _stackable;
      }
      set {
        __isset.stackable = true;
        this._stackable = value;
      }
    }

    public int IconColorType {
      get {
        return _iconColorType;
      }
      set {
        __isset.iconColorType = true;
        this._iconColorType = value;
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
            // IconName and Key must both arrive as strings. A field of another type under either
            // id is skipped.
            if (field.Type == TType.String) {
              IconName = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              Key = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              AnimationId = iprot.ReadI32();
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
            if (field.Type == TType.Bool) {
              Stackable = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            // IconColorType is kept as the raw integer from the data, with no range check here.
            if (field.Type == TType.I32) {
              IconColorType = iprot.ReadI32();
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
      TStruct struc = new TStruct("BattleBuffEffect");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Strings need both a value and a flag. The flag alone does not write a null.
      if (IconName != null && __isset.iconName) {
        field.Name = "iconName";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(IconName);
        oprot.WriteFieldEnd();
      }
      if (Key != null && __isset.key) {
        field.Name = "key";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Key);
        oprot.WriteFieldEnd();
      }
      if (__isset.animationId) {
        field.Name = "animationId";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(AnimationId);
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
      // Bools are written from the flag only, so an assigned false is emitted as field 5.
      if (__isset.stackable) {
        field.Name = "stackable";
        field.Type = TType.Bool;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Stackable);
        oprot.WriteFieldEnd();
      }
      if (__isset.iconColorType) {
        field.Name = "iconColorType";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(IconColorType);
        oprot.WriteFieldEnd();
      }
      // Stop is written even when no field was flagged, which gives an empty struct.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
