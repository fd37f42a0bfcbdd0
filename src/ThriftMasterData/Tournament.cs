/*
 * Holds a tournament's string SnovaTournamentId, integer id and news URL string, and moves them
 * through a Thrift protocol as fields 1, 2 and 3. Setters raise per-field isset flags, Read
 * assigns through the setters, and Write emits only flagged fields. The two string fields
 * additionally need non-null values. The integer Id is field 2, not field 1, so these ids must
 * stay in step with the other end of the stream.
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
  public partial class Tournament : TAbstractBase, TBase
  {
    /// <summary>
    /// This is field 1 on the wire, and it is a string rather than the integer Id.
    /// </summary>
    private string _snovaTournamentId;
    private int _id;
    private string _newsUrl;

    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool snovaTournamentId;
      public bool id;
      public bool newsUrl;
    }

    public Tournament() {
    }

    public string SnovaTournamentId {
      get {
        return _snovaTournamentId;
      }
      set {
        __isset.snovaTournamentId = true;
        this._snovaTournamentId = value;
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

    public string NewsUrl {
      get {
        return _newsUrl;
      }
      set {
        __isset.newsUrl = true;
        this._newsUrl = value;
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
            // Field 1 is read only when it arrives as a string. Any other type is skipped, which
            // leaves SnovaTournamentId null and its flag false.
            if (field.Type == TType.String) {
              SnovaTournamentId = iprot.ReadString();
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
              // The URL is stored exactly as received; this class runs no format check on it.
              NewsUrl = iprot.ReadString();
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
      TStruct struc = new TStruct("Tournament");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Both conditions must hold. A string set to null raises its flag but is omitted, so a
      // reader then sees the field as absent rather than as null.
      if (SnovaTournamentId != null && __isset.snovaTournamentId) {
        field.Name = "snovaTournamentId";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(SnovaTournamentId);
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
      if (NewsUrl != null && __isset.newsUrl) {
        field.Name = "newsUrl";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(NewsUrl);
        oprot.WriteFieldEnd();
      }
      // Fields are emitted in id order 1, 2, 3, followed by the stop marker that ends the reading
      // loop on the other side.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
