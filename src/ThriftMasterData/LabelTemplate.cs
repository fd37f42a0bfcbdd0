/*
 * Holds three strings (a template name, a key and a text) and serializes them as a Thrift struct
 * with field ids 1, 2 and 3. Each setter raises a flag in __isset. Read decodes fields in whatever
 * order they arrive and assigns them through the setters. Write emits the flagged, non-null
 * strings in id order, followed by a Stop marker.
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
  public partial class LabelTemplate : TAbstractBase, TBase
  {
    private string _templateName;
    private string _key;
    private string _text;

    /// <summary>
    /// The flags tell a field that was never set apart from one set to null, but Write treats both
    /// as absent.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool templateName;
      public bool key;
      public bool text;
    }

    public LabelTemplate() {
    }

    public string TemplateName {
      get {
        return _templateName;
      }
      set {
        __isset.templateName = true;
        this._templateName = value;
      }
    }

    public string Key {
      get {
        return _key;
      }
      set {
        __isset.key = true;
        this._key = value;
      }
    }

    public string Text {
      get {
        return _text;
      }
      set {
        __isset.text = true;
        this._text = value;
      }
    }

    public void Read (TProtocol iprot) {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // The loop has no field count; only the Stop marker ends it.
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.String) {
              TemplateName = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              Key = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              Text = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            // Ids beyond 3 are consumed with Skip, so data carrying extra field ids still decodes.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("LabelTemplate");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Each string is checked separately. For example, TemplateName and Text set with Key
      // untouched produce fields 1 and 3 only.
      if (TemplateName != null && __isset.templateName) {
        field.Name = "templateName";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(TemplateName);
        oprot.WriteFieldEnd();
      }
      if (Key != null && __isset.key) {
        field.Name = "key";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Key);
        oprot.WriteFieldEnd();
      }
      if (Text != null && __isset.text) {
        field.Name = "text";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Text);
        oprot.WriteFieldEnd();
      }
      // The Stop marker is always written, even when no field was emitted, so the reading loop on
      // the other side has an end.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
