/*
 * Holds one PvP league record with five optional fields, including StartLP and EndLP, and converts
 * it to and from a Thrift protocol stream. Setters raise per-field flags in __isset, and Read
 * assigns through them. Write emits only flagged fields and leaves out a null Name. Field IDs
 * follow declaration order, so EndLP is ID 1 and Id is ID 3.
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
  public partial class PvpLeague : TAbstractBase, TBase
  {
    private int _endLP;
    private string _name;
    private int _id;
    private int _startLP;
    private int _entryReward;

    /// <summary>
    /// Flags are only ever raised here, so a field stays marked for Write from its first assignment
    /// on.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool endLP;
      public bool name;
      public bool id;
      public bool startLP;
      public bool entryReward;
    }

    public PvpLeague() {
    }

    public int EndLP {
      get {
        return _endLP;
      }
      set {
        __isset.endLP = true;
        this._endLP = value;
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

    public int Id {
      get {
        return _id;
      }
      set {
        __isset.id = true;
        this._id = value;
      }
    }

    public int StartLP {
      get {
        return _startLP;
      }
      set {
        __isset.startLP = true;
        this._startLP = value;
      }
    }

    public int EntryReward {
      get {
        return _entryReward;
      }
      set {
        __isset.entryReward = true;
        this._entryReward = value;
      }
    }

    /// <summary>
    /// Matches fields by ID and wire type until Stop. Only fields present in the stream change, so
    /// on a reused instance the rest keep their old values and flags.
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
            // Four of the five fields are I32, so the ID alone routes each number: 1 to EndLP, 3
            // to Id, 4 to StartLP and 5 to EntryReward.
            if (field.Type == TType.I32) {
              EndLP = iprot.ReadI32();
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
            if (field.Type == TType.I32) {
              Id = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              StartLP = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              EntryReward = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are skipped in full so that later fields are still read correctly.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("PvpLeague");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Integer fields are written whenever they are flagged, even when the value is 0.
      if (__isset.endLP) {
        field.Name = "endLP";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(EndLP);
        oprot.WriteFieldEnd();
      }
      // Name is written only when it has both its flag and a non-null value.
      if (Name != null && __isset.name) {
        field.Name = "name";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Name);
        oprot.WriteFieldEnd();
      }
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      if (__isset.startLP) {
        field.Name = "startLP";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(StartLP);
        oprot.WriteFieldEnd();
      }
      if (__isset.entryReward) {
        field.Name = "entryReward";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(EntryReward);
        oprot.WriteFieldEnd();
      }
      // The stop marker is what ends Read's field loop on the receiving side.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
