/*
 * Holds one notification record with six optional fields and converts it to and from a Thrift
 * protocol stream. Each property setter raises its flag in __isset, and Read assigns through the
 * setters. Write sends only flagged fields and leaves out string fields that are null. Field IDs
 * follow declaration order, so IsActive travels as ID 1 and Id as ID 4, and the other side must
 * use the same numbers. No field is required, so an empty struct is valid in both directions.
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
  public partial class Notification : TAbstractBase, TBase
  {
    private bool _isActive;
    private string _message;
    private string _background;
    private int _id;
    private string _name;
    private string _title;

    /// <summary>
    /// Flags start false, and only the setters raise them. Nothing here clears them, so once a
    /// field is set it is written on every later Write.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool isActive;
      public bool message;
      public bool background;
      public bool id;
      public bool name;
      public bool title;
    }

    public Notification() {
    }

    public bool IsActive {
      get {
        return _isActive;
      }
      set {
        __isset.isActive = true;
        this._isActive = value;
      }
    }

    public string Message {
      get {
        return _message;
      }
      set {
        // An empty string is flagged and non-null, so it is written as an empty string. A null
        // Message, by contrast, is omitted.
        __isset.message = true;
        this._message = value;
      }
    }

    public string Background {
      get {
        return _background;
      }
      set {
        __isset.background = true;
        this._background = value;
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

    public string Title {
      get {
        return _title;
      }
      set {
        __isset.title = true;
        this._title = value;
      }
    }

    /// <summary>
    /// Reads until the Stop header. Only fields present in the stream are assigned, so on a reused
    /// instance any absent field keeps its earlier value and flag.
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
            // IsActive must arrive as Bool. Any other type under ID 1 is skipped, and IsActive
            // keeps its current value.
            if (field.Type == TType.Bool) {
              IsActive = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              Message = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              Background = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            // Id is read under ID 4, not 1. An integer sent under ID 1 is skipped, because ID 1
            // expects Bool.
            if (field.Type == TType.I32) {
              Id = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.String) {
              Name = iprot.ReadString();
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
          // Unrecognised IDs are consumed by Skip, so the next header read starts at the right
          // place.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("Notification");
      oprot.WriteStructBegin(struc);
      // The same TField instance is refilled for each field that is written.
      TField field = new TField();
      if (__isset.isActive) {
        field.Name = "isActive";
        field.Type = TType.Bool;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(IsActive);
        oprot.WriteFieldEnd();
      }
      if (Message != null && __isset.message) {
        field.Name = "message";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Message);
        oprot.WriteFieldEnd();
      }
      if (Background != null && __isset.background) {
        field.Name = "background";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Background);
        oprot.WriteFieldEnd();
      }
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      if (Name != null && __isset.name) {
        field.Name = "name";
        field.Type = TType.String;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Name);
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
      // The stop marker is written even when no field was sent. The smallest possible output is
      // therefore an empty struct, which Read accepts.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
