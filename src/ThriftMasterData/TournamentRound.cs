/*
 * Describes one tournament round by its SnovaRoundIndex, id, name and zone id, stored as Thrift
 * fields 1 to 4. Assigning any property raises its isset flag. Read decodes the fields through
 * those properties, and Write emits only the flagged ones, in ascending id order, before the stop
 * marker. ZoneId is a plain integer, and nothing in this class checks it against any
 * TournamentZone Id.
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
  public partial class TournamentRound : TAbstractBase, TBase
  {
    /// <summary>
    /// This field is kept separate from Id: field 1 is SnovaRoundIndex and field 2 is Id, both I32.
    /// Swapping their ids would therefore silently exchange the two values rather than fail.
    /// </summary>
    private int _snovaRoundIndex;
    private int _id;
    private string _name;
    private int _zoneId;

    /// <summary>
    /// A round with only Name set writes field 3 alone. Reading it back leaves SnovaRoundIndex, Id
    /// and ZoneId at 0 with their flags false.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool snovaRoundIndex;
      public bool id;
      public bool name;
      public bool zoneId;
    }

    public TournamentRound() {
    }

    public int SnovaRoundIndex {
      get {
        return _snovaRoundIndex;
      }
      set {
        __isset.snovaRoundIndex = true;
        this._snovaRoundIndex = value;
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

    public string Name {
      get {
        return _name;
      }
      set {
        __isset.name = true;
        this._name = value;
      }
    }

    public int ZoneId {
      get {
        return _zoneId;
      }
      set {
        __isset.zoneId = true;
        this._zoneId = value;
      }
    }

    public void Read (TProtocol iprot) {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        // Each pass reads one field header. Ids 1 to 4 are matched on both id and type, and
        // anything else is skipped whole.
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              SnovaRoundIndex = iprot.ReadI32();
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
              Name = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            // A ZoneId of 0 read from the stream still raises its flag, which is how a real 0 is
            // told apart from a missing field.
            if (field.Type == TType.I32) {
              ZoneId = iprot.ReadI32();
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
      TStruct struc = new TStruct("TournamentRound");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.snovaRoundIndex) {
        field.Name = "snovaRoundIndex";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(SnovaRoundIndex);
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
      // Name is the only field that needs a non-null check; the three integers rely on their flags
      // alone.
      if (Name != null && __isset.name) {
        field.Name = "name";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Name);
        oprot.WriteFieldEnd();
      }
      if (__isset.zoneId) {
        field.Name = "zoneId";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ZoneId);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
