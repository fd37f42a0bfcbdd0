/*
 * Holds one news record with seven optional fields and converts it to and from a Thrift protocol
 * stream. Each property setter raises the matching flag in __isset, and Read assigns through those
 * setters, so every decoded field counts as present. Write then sends only flagged fields, in ID
 * order 1 to 7, followed by a stop marker. No field is required, so a struct holding only the stop
 * marker reads and writes without error.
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
  public partial class News : TAbstractBase, TBase
  {
    private int _id;
    private string _scenePath;
    private string _prefabFilepath;
    private bool _announcement;
    private bool _isLive;
    private long _startAt;
    private long _endAt;

    /// <summary>
    /// Presence flags, one per field. They start false, only the setters raise them, and nothing
    /// here lowers them, so assigning a default such as 0 or false still marks that field for
    /// writing.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool id;
      public bool scenePath;
      public bool prefabFilepath;
      public bool announcement;
      public bool isLive;
      public bool startAt;
      public bool endAt;
    }

    public News() {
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

    public string ScenePath {
      get {
        return _scenePath;
      }
      // Assigning null still raises the flag, but Write also tests for null, so a null ScenePath
      // is left out of the output.
      set {
        __isset.scenePath = true;
        this._scenePath = value;
      }
    }

    public string PrefabFilepath {
      get {
        return _prefabFilepath;
      }
      set {
        __isset.prefabFilepath = true;
        this._prefabFilepath = value;
      }
    }

    public bool Announcement {
      get {
        return _announcement;
      }
      set {
        __isset.announcement = true;
        this._announcement = value;
      }
    }

    public bool IsLive {
      get {
        return _isLive;
      }
      set {
        __isset.isLive = true;
        this._isLive = value;
      }
    }

    public long StartAt {
      get {
        return _startAt;
      }
      set {
        __isset.startAt = true;
        this._startAt = value;
      }
    }

    public long EndAt {
      get {
        return _endAt;
      }
      set {
        __isset.endAt = true;
        this._endAt = value;
      }
    }

    /// <summary>
    /// Reads fields until a Stop header and matches each one by ID and expected wire type. Fields
    /// missing from the stream keep whatever value and flag the instance already had, so a reused
    /// object carries old values over. A repeated ID overwrites the earlier value.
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
              Id = iprot.ReadI32();
            } else { 
              // A known ID with the wrong wire type is consumed and dropped. This keeps the stream
              // aligned and leaves Id unchanged.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              ScenePath = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              PrefabFilepath = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Bool) {
              Announcement = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Bool) {
              IsLive = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            // StartAt and EndAt travel as 64-bit integers, so an I32 under ID 6 or 7 is skipped
            // rather than widened.
            if (field.Type == TType.I64) {
              StartAt = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I64) {
              EndAt = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are skipped in full so that the next ReadFieldBegin lands on a field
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
      TStruct struc = new TStruct("News");
      oprot.WriteStructBegin(struc);
      // One TField is reused for every field. Each block must set Name, Type and ID before
      // WriteFieldBegin, or it would carry the previous field's values.
      TField field = new TField();
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      // String fields need both a raised flag and a non-null value. The integer and Bool fields
      // below need only their flag.
      if (ScenePath != null && __isset.scenePath) {
        field.Name = "scenePath";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(ScenePath);
        oprot.WriteFieldEnd();
      }
      if (PrefabFilepath != null && __isset.prefabFilepath) {
        field.Name = "prefabFilepath";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(PrefabFilepath);
        oprot.WriteFieldEnd();
      }
      if (__isset.announcement) {
        field.Name = "announcement";
        field.Type = TType.Bool;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Announcement);
        oprot.WriteFieldEnd();
      }
      if (__isset.isLive) {
        field.Name = "isLive";
        field.Type = TType.Bool;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(IsLive);
        oprot.WriteFieldEnd();
      }
      if (__isset.startAt) {
        field.Name = "startAt";
        field.Type = TType.I64;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(StartAt);
        oprot.WriteFieldEnd();
      }
      if (__isset.endAt) {
        field.Name = "endAt";
        field.Type = TType.I64;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(EndAt);
        oprot.WriteFieldEnd();
      }
      // The stop marker ends the field list, and Read loops until it sees it.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
