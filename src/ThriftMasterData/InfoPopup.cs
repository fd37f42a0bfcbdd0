/*
 * Holds three strings, url, title and message, and moves them over a Thrift protocol. Setters
 * raise __isset flags, and Read assigns through them, so decoded strings are flagged. Write sends
 * a string only when its flag is raised and it is non-null, using IDs 1 to 3. Those are the IDs
 * and type Read expects.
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
  public partial class InfoPopup : TAbstractBase, TBase
  {
    private string _url;
    private string _title;
    private string _message;

    /// <summary>
    /// Raised by each setter and never cleared. For strings, Write also requires a non-null value
    /// before a field is sent.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool url;
      public bool title;
      public bool message;
    }

    public InfoPopup() {
    }

    public string Url {
      get {
        return _url;
      }
      set {
        __isset.url = true;
        this._url = value;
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
    /// Reads until Stop, assigning IDs 1 to 3 only when they are tagged String and skipping
    /// everything else. Strings missing from the stream are left unchanged.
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
            // The type check comes before ReadString. Reading another wire type as a string would
            // consume the wrong bytes.
            if (field.Type == TType.String) {
              Url = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              Title = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              Message = iprot.ReadString();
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

    /// <summary>
    /// Emits each flagged, non-null string in ID order, using a single reused TField.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("InfoPopup");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Url = null raises the flag but leaves field 1 out, so the receiver keeps its prior value.
      if (Url != null && __isset.url) {
        field.Name = "url";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Url);
        oprot.WriteFieldEnd();
      }
      if (Title != null && __isset.title) {
        field.Name = "title";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Title);
        oprot.WriteFieldEnd();
      }
      if (Message != null && __isset.message) {
        field.Name = "message";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Message);
        oprot.WriteFieldEnd();
      }
      // Closes the field list, and Read on the other side stops on this marker.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
