/*
 * Holds a guild rank together with two yes/no permissions and two lists of ints, and moves them
 * over a Thrift protocol. Setters raise the __isset flags, and Read assigns through them. Write
 * sends ints and bools when flagged, and sends a list only when it is flagged and non-null. Each
 * list is framed by a header that carries the element type and count, and Read uses that count to
 * read the elements.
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
  public partial class GuildPrivilege : TAbstractBase, TBase
  {
    private int _rank;
    private bool _processRequest;
    private bool _edit;
    /// <summary>
    /// Held by reference: the setter stores the list it is given, and Read replaces it with a newly
    /// built list.
    /// </summary>
    private List<int> _changeRank;
    private List<int> _kick;

    /// <summary>
    /// Raised by the setters and never cleared. For the two list fields, Write also requires the
    /// reference to be non-null.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool rank;
      public bool processRequest;
      public bool edit;
      public bool changeRank;
      public bool kick;
    }

    public GuildPrivilege() {
    }

    public int Rank {
      get {
        return _rank;
      }
      set {
        __isset.rank = true;
        this._rank = value;
      }
    }

    public bool ProcessRequest {
      get {
        return _processRequest;
      }
      set {
        __isset.processRequest = true;
        this._processRequest = value;
      }
    }

    public bool Edit {
      get {
        return _edit;
      }
      set {
        __isset.edit = true;
        this._edit = value;
      }
    }

    public List<int> ChangeRank {
      get {
        return _changeRank;
      }
      set {
        // Assigning null still raises the flag, but Write then omits field 4.
        __isset.changeRank = true;
        this._changeRank = value;
      }
    }

    public List<int> Kick {
      get {
        return _kick;
      }
      set {
        __isset.kick = true;
        this._kick = value;
      }
    }

    /// <summary>
    /// Reads headers until Stop and dispatches on ID. Fields 1 to 3 are scalars, and fields 4 and 5
    /// are lists of I32. A mismatched wire type is skipped, and fields absent from the stream keep
    /// their existing values.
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
              Rank = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Bool) {
              ProcessRequest = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Bool) {
              Edit = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.List) {
              // A fresh list replaces any earlier contents instead of appending to them, so
              // reading the same struct twice does not duplicate entries.
              ChangeRank = new List<int>();
              // The header count drives the loop. A count of 0 yields an empty, non-null list with
              // its flag raised. The element type stored in the header is not consulted, and every
              // entry is read with ReadI32.
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                int _elem3;
                _elem3 = iprot.ReadI32();
                ChangeRank.Add(_elem3);
              }
              // Closes the list before ReadFieldEnd, the reverse of the order in which they were
              // opened.
              iprot.ReadListEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.List) {
              Kick = new List<int>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                int _elem6;
                _elem6 = iprot.ReadI32();
                Kick.Add(_elem6);
              }
              iprot.ReadListEnd();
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
      TStruct struc = new TStruct("GuildPrivilege");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.rank) {
        field.Name = "rank";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Rank);
        oprot.WriteFieldEnd();
      }
      if (__isset.processRequest) {
        field.Name = "processRequest";
        field.Type = TType.Bool;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(ProcessRequest);
        oprot.WriteFieldEnd();
      }
      if (__isset.edit) {
        field.Name = "edit";
        field.Type = TType.Bool;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Edit);
        oprot.WriteFieldEnd();
      }
      // Both the flag and a non-null list are required. An empty list is still written, as a
      // header with count 0.
      if (ChangeRank != null && __isset.changeRank) {
        field.Name = "changeRank";
        field.Type = TType.List;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        // The count in the header is taken before iteration, so it must equal the number of
        // elements the loop writes. Read trusts that count exactly.
        oprot.WriteListBegin(new TList(TType.I32, ChangeRank.Count));
        foreach (int _iter7 in ChangeRank)
        {
          oprot.WriteI32(_iter7);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      // Same rule as field 4: Kick = null with its flag raised leaves field 5 out of the stream.
      if (Kick != null && __isset.kick) {
        field.Name = "kick";
        field.Type = TType.List;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.I32, Kick.Count));
        foreach (int _iter8 in Kick)
        {
          oprot.WriteI32(_iter8);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      // Ends the struct after the last optional field, matching Read's exit on Stop.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
