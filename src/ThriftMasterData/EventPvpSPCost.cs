/*
 * Holds three optional 32-bit values, an event ID, a character ID and an SP cost, and moves them
 * through a Thrift protocol as fields 1 to 3. Each setter raises its __isset flag. Write includes
 * a field only when its flag is set, and Read goes through the setters, so the flags record which
 * IDs arrived.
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
  public partial class EventPvpSPCost : TAbstractBase, TBase
  {
    private int _eventId;
    private int _characterId;
    private int _spCost;

    /// <summary>
    /// Flags start false on a new instance; a zero value counts as present only once it has been
    /// assigned.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool eventId;
      public bool characterId;
      public bool spCost;
    }

    public EventPvpSPCost() {
    }

    public int EventId {
      get {
        return _eventId;
      }
      set {
        __isset.eventId = true;
        this._eventId = value;
      }
    }

    public int CharacterId {
      get {
        return _characterId;
      }
      set {
        __isset.characterId = true;
        this._characterId = value;
      }
    }

    public int SpCost {
      get {
        return _spCost;
      }
      set {
        __isset.spCost = true;
        this._spCost = value;
      }
    }

    /// <summary>
    /// Nothing is reset before the loop, so fields missing from the stream keep their earlier
    /// values and flags. There is no required-field check, so an empty struct reads without error.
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
            if (field.Type == TType.I32) {
              EventId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              CharacterId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              SpCost = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are skipped by type, so a reader can accept fields it does not know.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("EventPvpSPCost");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Fields are written in ID order from 1 to 3, matching the order of the cases in Read.
      if (__isset.eventId) {
        field.Name = "eventId";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(EventId);
        oprot.WriteFieldEnd();
      }
      if (__isset.characterId) {
        field.Name = "characterId";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CharacterId);
        oprot.WriteFieldEnd();
      }
      if (__isset.spCost) {
        field.Name = "spCost";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(SpCost);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
