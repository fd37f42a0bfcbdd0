/*
 * Holds one record with an integer type and a string content, and converts it to and from a Thrift
 * protocol stream. The property setters raise matching flags in __isset. Write checks those flags
 * to decide which fields to emit. Read fills the object through the same setters, so a decoded
 * record flags only the fields actually present on the wire. Fields are identified by number (1
 * for type, 2 for content), not by name.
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
  public partial class InfoSource : TAbstractBase, TBase
  {
    private int _type;
    private string _content;

    /// <summary>
    /// Presence flags start false, and nothing here clears them once a setter has run.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool type;
      public bool content;
    }

    public InfoSource() {
    }

    public int Type {
      get {
        return _type;
      }
      set {
        __isset.type = true;
        this._type = value;
      }
    }

    public string Content {
      get {
        return _content;
      }
      set {
        __isset.content = true;
        this._content = value;
      }
    }

    public void Read (TProtocol iprot) {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // A Stop marker ends the field list. Before it, fields may arrive in any order, because
        // the switch dispatches on the field id.
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              Type = iprot.ReadI32();
            } else { 
              // A field with the right number but the wrong wire type is consumed and ignored
              // rather than assigned.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              Content = iprot.ReadString();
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
      TStruct struc = new TStruct("InfoSource");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.type) {
        field.Name = "type";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Type);
        oprot.WriteFieldEnd();
      }
      // A Content set to null still has its flag raised but is left out, whereas Type is written
      // whenever flagged, even as 0.
      if (Content != null && __isset.content) {
        field.Name = "content";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Content);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
