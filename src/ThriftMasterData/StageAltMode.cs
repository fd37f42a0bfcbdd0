/*
 * Holds optional settings for an alternate stage mode (a list of strings, three 32-bit integers
 * and a boolean) and serializes them over a Thrift protocol. Setters mark the __isset flags, and
 * Write emits flagged fields in ID order, starting with the string list at ID 1 and omitting the
 * list when it is null. Read loops over incoming fields until the stop marker, accepting each ID
 * only with its expected wire type and skipping the rest.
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
  public partial class StageAltMode : TAbstractBase, TBase
  {
    private List<string> _disabledBattleRewards;
    private int _id;
    private int _starCompletionRequired;
    private bool _isNormalEnergyRequired;
    private int _requiredEnergyItemId;

    /// <summary>
    /// Flags say which fields Write will send; a freshly constructed instance has none set and
    /// writes only the stop marker.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool disabledBattleRewards;
      public bool id;
      public bool starCompletionRequired;
      public bool isNormalEnergyRequired;
      public bool requiredEnergyItemId;
    }

    public StageAltMode() {
    }

    /// <summary>
    /// The stored list is returned by reference, so adding to it after assignment changes what
    /// Write sends.
    /// </summary>
    public List<string> DisabledBattleRewards {
      get {
        return _disabledBattleRewards;
      }
      set {
        __isset.disabledBattleRewards = true;
        this._disabledBattleRewards = value;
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

    public int StarCompletionRequired {
      get {
        return _starCompletionRequired;
      }
      set {
        __isset.starCompletionRequired = true;
        this._starCompletionRequired = value;
      }
    }

    public bool IsNormalEnergyRequired {
      get {
        return _isNormalEnergyRequired;
      }
      set {
        __isset.isNormalEnergyRequired = true;
        this._isNormalEnergyRequired = value;
      }
    }

    public int RequiredEnergyItemId {
      get {
        return _requiredEnergyItemId;
      }
      set {
        __isset.requiredEnergyItemId = true;
        this._requiredEnergyItemId = value;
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
              // A new list replaces any earlier one, so Read on a reused instance does not append
              // to the old rewards.
              DisabledBattleRewards = new List<string>();
              TList _list1 = iprot.ReadListBegin();
              // Each of the Count entries announced by the list header is read as a string, in
              // order; for example, Count 2 reads two strings, and Count 0 leaves an empty,
              // flagged list.
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                string _elem3;
                _elem3 = iprot.ReadString();
                DisabledBattleRewards.Add(_elem3);
              }
              iprot.ReadListEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            // Id is read only as I32; an ID 2 field of another type is skipped and leaves Id and
            // its flag as they were.
            if (field.Type == TType.I32) {
              Id = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              StarCompletionRequired = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Bool) {
              IsNormalEnergyRequired = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              RequiredEnergyItemId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Fields with unknown IDs are skipped whole, keeping the stream aligned for the next
          // header.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("StageAltMode");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (DisabledBattleRewards != null && __isset.disabledBattleRewards) {
        field.Name = "disabledBattleRewards";
        field.Type = TType.List;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        // The header states String elements and the list's count at this moment; the loop must
        // write exactly that many strings, so the list must not change during Write.
        oprot.WriteListBegin(new TList(TType.String, DisabledBattleRewards.Count));
        foreach (string _iter4 in DisabledBattleRewards)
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
      if (__isset.starCompletionRequired) {
        field.Name = "starCompletionRequired";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(StarCompletionRequired);
        oprot.WriteFieldEnd();
      }
      if (__isset.isNormalEnergyRequired) {
        field.Name = "isNormalEnergyRequired";
        field.Type = TType.Bool;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(IsNormalEnergyRequired);
        oprot.WriteFieldEnd();
      }
      // RequiredEnergyItemId is sent whenever it is flagged, even as 0, regardless of
      // IsNormalEnergyRequired.
      if (__isset.requiredEnergyItemId) {
        field.Name = "requiredEnergyItemId";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RequiredEnergyItemId);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
