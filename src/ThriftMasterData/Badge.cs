/*
 * Holds a badge record, made of an id, a required unlocked stage number and a feature string, and
 * moves it through a Thrift protocol. Setters raise __isset flags. Read assigns fields 1 to 3 when
 * their types match and skips the rest. Write emits the flagged fields in id order, writing the
 * string only when it is also non-null, then writes the Stop marker.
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
  public partial class Badge : TAbstractBase, TBase
  {
    private int _requiredStageUnlocked;
    private int _id;
    private string _feature;

    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool requiredStageUnlocked;
      public bool id;
      public bool feature;
    }

    public Badge() {
    }

    public int RequiredStageUnlocked {
      get {
        return _requiredStageUnlocked;
      }
      set {
        // Once raised, a flag stays raised; nothing here clears it.
        __isset.requiredStageUnlocked = true;
        this._requiredStageUnlocked = value;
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

    public string Feature {
      get {
        return _feature;
      }
      set {
        __isset.feature = true;
        this._feature = value;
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
        // The field id decides the target property, so fields 1, 2 and 3 may arrive in any order.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              RequiredStageUnlocked = iprot.ReadI32();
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
              Feature = iprot.ReadString();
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
      TStruct struc = new TStruct("Badge");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Written whenever the flag is set, including an assigned value of 0.
      if (__isset.requiredStageUnlocked) {
        field.Name = "requiredStageUnlocked";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RequiredStageUnlocked);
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
      // Feature needs a non-null value as well as its flag. A flagged null string is left out, so
      // it reads back unflagged.
      if (Feature != null && __isset.feature) {
        field.Name = "feature";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Feature);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
