/*
 * Describes a tournament zone with an integer id, a name, a SnovaZoneId string, a description and
 * an integer TournamentId, carried as Thrift fields 1 to 5. Setters raise per-field isset flags,
 * Read fills the object through them, and Write sends back only the fields that were set, in id
 * order, ending with a stop marker. Three of the five fields are strings, and each needs a
 * non-null value as well as a raised flag to be written.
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
  public partial class TournamentZone : TAbstractBase, TBase
  {
    private int _id;
    private string _name;
    /// <summary>
    /// Fields 2, 3 and 4 are all strings. A sender that mixed up their ids would still be accepted
    /// here, and the values would land in the wrong properties.
    /// </summary>
    private string _snovaZoneId;
    private string _description;
    private int _tournamentId;

    /// <summary>
    /// Flags are raised by setters or by Read and never cleared, so a default instance writes only
    /// the stop marker.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool id;
      public bool name;
      public bool snovaZoneId;
      public bool description;
      public bool tournamentId;
    }

    public TournamentZone() {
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

    public string SnovaZoneId {
      get {
        return _snovaZoneId;
      }
      set {
        __isset.snovaZoneId = true;
        this._snovaZoneId = value;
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

    public int TournamentId {
      get {
        return _tournamentId;
      }
      set {
        __isset.tournamentId = true;
        this._tournamentId = value;
      }
    }

    public void Read (TProtocol iprot) {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // Stop ends the loop, and ReadStructEnd is called only after it, pairing with the
        // ReadStructBegin above.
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
            if (field.Type == TType.String) {
              Name = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              SnovaZoneId = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String) {
              Description = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            // TournamentId is field 5 and must arrive as I32. A 64-bit value under this id is
            // skipped, and the property stays 0 with its flag false.
            if (field.Type == TType.I32) {
              TournamentId = iprot.ReadI32();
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
      TStruct struc = new TStruct("TournamentZone");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Id is written whenever its flag is set, so a zone whose Id was assigned 0 still emits
      // field 1.
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      if (Name != null && __isset.name) {
        field.Name = "name";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Name);
        oprot.WriteFieldEnd();
      }
      if (SnovaZoneId != null && __isset.snovaZoneId) {
        field.Name = "snovaZoneId";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(SnovaZoneId);
        oprot.WriteFieldEnd();
      }
      // Description follows the same null-and-flag rule as Name and SnovaZoneId. An empty string
      // is non-null, so it is written.
      if (Description != null && __isset.description) {
        field.Name = "description";
        field.Type = TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Description);
        oprot.WriteFieldEnd();
      }
      if (__isset.tournamentId) {
        field.Name = "tournamentId";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(TournamentId);
        oprot.WriteFieldEnd();
      }
      // The stop marker closes the field list no matter how many fields were written.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
