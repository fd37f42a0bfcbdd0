/*
 * Holds one chat announcement as a Thrift struct of seven optional fields and converts it to and
 * from a TProtocol. Setters mark presence in __isset. Read assigns through them, and Write sends
 * only marked fields, with the three strings also needing a non-null value. Fields missing from
 * the input keep their earlier value and flag.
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
  public partial class ChatAnnouncement : TAbstractBase, TBase
  {
    private int _type;
    private string _destination;
    private int _gachaId;
    private int _regionId;
    private bool _isActive;
    private string _title;
    private string _message;

    /// <summary>
    /// Public and mutable: clearing a flag drops that field from the next Write without touching
    /// its value, and Read never clears any flag.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool type;
      public bool destination;
      public bool gachaId;
      public bool regionId;
      public bool isActive;
      public bool title;
      public bool message;
    }

    public ChatAnnouncement() {
    }

    /// <summary>
    /// The property is named Type, while field.Type in Read and Write is the wire type of the
    /// TField, and the two are unrelated. Assigning 0 here still marks field 1 as present.
    /// </summary>
    public int Type {
      get {
        return _type;
      }
      set {
        __isset.type = true;
        this._type = value;
      }
    }

    public string Destination {
      get {
        return _destination;
      }
      set {
        __isset.destination = true;
        this._destination = value;
      }
    }

    public int GachaId {
      get {
        return _gachaId;
      }
      set {
        __isset.gachaId = true;
        this._gachaId = value;
      }
    }

    public int RegionId {
      get {
        return _regionId;
      }
      set {
        __isset.regionId = true;
        this._regionId = value;
      }
    }

    /// <summary>
    /// A false IsActive is still written when its flag is set, so the reader sees it as present.
    /// </summary>
    public bool IsActive {
      get {
        return _isActive;
      }
      set {
        __isset.isActive = true;
        this._isActive = value;
      }
    }

    public string Title {
      get {
        return _title;
      }
      set {
        __isset.title = true;
        this._title = value;
      }
    }

    public string Message {
      get {
        return _message;
      }
      set {
        __isset.message = true;
        this._message = value;
      }
    }

    /// <summary>
    /// Loops over field headers until Stop, assigning each matching ID through its property. A
    /// wrong wire type or an ID outside 1 to 7 is skipped, and a repeated ID overwrites the earlier
    /// value.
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
            // The condition tests the wire type of the header, while the assignment sets the
            // announcement's own Type property.
            if (field.Type == TType.I32) {
              Type = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              Destination = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              GachaId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              RegionId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Bool) {
              IsActive = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.String) {
              Title = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.String) {
              Message = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are skipped with their payload so the following fields still decode.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes marked fields in ID order 1 to 7, then Stop. For example, if only Title = "Hi" and
    /// IsActive = false were assigned, the output is field 5 (Bool false), field 6 (String "Hi"),
    /// then Stop.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("ChatAnnouncement");
      oprot.WriteStructBegin(struc);
      // A single TField is reused; each block resets Name, Type and ID before writing.
      TField field = new TField();
      if (__isset.type) {
        field.Name = "type";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Type);
        oprot.WriteFieldEnd();
      }
      // A null Destination is omitted even when its flag is set.
      if (Destination != null && __isset.destination) {
        field.Name = "destination";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Destination);
        oprot.WriteFieldEnd();
      }
      if (__isset.gachaId) {
        field.Name = "gachaId";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GachaId);
        oprot.WriteFieldEnd();
      }
      if (__isset.regionId) {
        field.Name = "regionId";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RegionId);
        oprot.WriteFieldEnd();
      }
      if (__isset.isActive) {
        field.Name = "isActive";
        field.Type = TType.Bool;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(IsActive);
        oprot.WriteFieldEnd();
      }
      if (Title != null && __isset.title) {
        field.Name = "title";
        field.Type = TType.String;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Title);
        oprot.WriteFieldEnd();
      }
      if (Message != null && __isset.message) {
        field.Name = "message";
        field.Type = TType.String;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Message);
        oprot.WriteFieldEnd();
      }
      // The stop marker is what ends the reader's field loop.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
