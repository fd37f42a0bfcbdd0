/*
 * Holds eleven optional fields (integers, strings and one boolean) and moves them to and from a
 * Thrift protocol. Property setters mark each field in __isset. Write consults those flags and,
 * for the string fields, also requires a non-null value. Read assigns through the setters, so
 * every field it decodes becomes flagged. Wire IDs run from 1 to 11 in declaration order, and
 * Write emits them in that order followed by the stop marker.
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
  public partial class Cutin : TAbstractBase, TBase
  {
    private int _charId;
    private string _text;
    private int _numChoices;
    private int _id;
    private int _cutinId;
    private string _templateType;
    private bool _skippable;
    private string _cutinBgImageId;
    private string _choiceText1;
    private string _choiceText2;
    private string _choiceText3;

    /// <summary>
    /// One flag per field, false on construction. A setter sets its flag even for a null or default
    /// value, and no code here clears it.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool charId;
      public bool text;
      public bool numChoices;
      public bool id;
      public bool cutinId;
      public bool templateType;
      public bool skippable;
      public bool cutinBgImageId;
      public bool choiceText1;
      public bool choiceText2;
      public bool choiceText3;
    }

    /// <summary>
    /// A new instance has every flag false, so writing it at once yields only the struct framing
    /// and the stop marker.
    /// </summary>
    public Cutin() {
    }

    public int CharId {
      get {
        return _charId;
      }
      set {
        __isset.charId = true;
        this._charId = value;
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

    public int NumChoices {
      get {
        return _numChoices;
      }
      set {
        __isset.numChoices = true;
        this._numChoices = value;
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

    public int CutinId {
      get {
        return _cutinId;
      }
      set {
        __isset.cutinId = true;
        this._cutinId = value;
      }
    }

    public string TemplateType {
      get {
        return _templateType;
      }
      set {
        __isset.templateType = true;
        this._templateType = value;
      }
    }

    public bool Skippable {
      get {
        return _skippable;
      }
      set {
        __isset.skippable = true;
        this._skippable = value;
      }
    }

    public string CutinBgImageId {
      get {
        return _cutinBgImageId;
      }
      set {
        __isset.cutinBgImageId = true;
        this._cutinBgImageId = value;
      }
    }

    public string ChoiceText1 {
      get {
        return _choiceText1;
      }
      set {
        __isset.choiceText1 = true;
        this._choiceText1 = value;
      }
    }

    public string ChoiceText2 {
      get {
        return _choiceText2;
      }
      set {
        __isset.choiceText2 = true;
        this._choiceText2 = value;
      }
    }

    public string ChoiceText3 {
      get {
        return _choiceText3;
      }
      set {
        __isset.choiceText3 = true;
        this._choiceText3 = value;
      }
    }

    /// <summary>
    /// Loops over fields until Stop. Each case checks the wire type before decoding; for example,
    /// an I32 arriving for Text (ID 2) is skipped, and Text keeps whatever it held. Unknown IDs are
    /// skipped too, and a repeated ID overwrites the earlier value. Fields not present are left
    /// untouched, not reset.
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
            // The type is checked before reading, so a mismatched value is consumed by Skip and
            // the stream stays aligned for the next field header.
            if (field.Type == TType.I32) {
              CharId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              Text = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              NumChoices = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              Id = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              CutinId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.String) {
              TemplateType = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            // Skippable is the only boolean field and is decoded with ReadBool. If field 7 is
            // missing, a new instance keeps false with its flag off.
            if (field.Type == TType.Bool) {
              Skippable = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.String) {
              CutinBgImageId = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.String) {
              ChoiceText1 = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.String) {
              ChoiceText2 = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.String) {
              ChoiceText3 = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // ReadFieldEnd runs after every field, whether decoded or skipped, closing it before the
        // next header is read.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Emits flagged fields in ID order, reusing one TField by overwriting Name, Type and ID before
    /// each WriteFieldBegin. Example: after CharId = 5 and Text = null, __isset.text is true but
    /// the null check drops it, so only field 1 is written, followed by the stop marker.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("Cutin");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Value fields such as the ints and the bool need only their flag, since they cannot be
      // null.
      if (__isset.charId) {
        field.Name = "charId";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CharId);
        oprot.WriteFieldEnd();
      }
      // Strings need both a flag and a non-null value. A null with the flag set is silently
      // omitted rather than written.
      if (Text != null && __isset.text) {
        field.Name = "text";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Text);
        oprot.WriteFieldEnd();
      }
      if (__isset.numChoices) {
        field.Name = "numChoices";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NumChoices);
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
      if (__isset.cutinId) {
        field.Name = "cutinId";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CutinId);
        oprot.WriteFieldEnd();
      }
      if (TemplateType != null && __isset.templateType) {
        field.Name = "templateType";
        field.Type = TType.String;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(TemplateType);
        oprot.WriteFieldEnd();
      }
      if (__isset.skippable) {
        field.Name = "skippable";
        field.Type = TType.Bool;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Skippable);
        oprot.WriteFieldEnd();
      }
      if (CutinBgImageId != null && __isset.cutinBgImageId) {
        field.Name = "cutinBgImageId";
        field.Type = TType.String;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(CutinBgImageId);
        oprot.WriteFieldEnd();
      }
      // The three choice texts are handled independently; nothing here ties how many of them are
      // written to NumChoices.
      if (ChoiceText1 != null && __isset.choiceText1) {
        field.Name = "choiceText1";
        field.Type = TType.String;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(ChoiceText1);
        oprot.WriteFieldEnd();
      }
      if (ChoiceText2 != null && __isset.choiceText2) {
        field.Name = "choiceText2";
        field.Type = TType.String;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(ChoiceText2);
        oprot.WriteFieldEnd();
      }
      if (ChoiceText3 != null && __isset.choiceText3) {
        field.Name = "choiceText3";
        field.Type = TType.String;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(ChoiceText3);
        oprot.WriteFieldEnd();
      }
      // The stop marker ends the field list; on the receiving side, Read relies on it to leave its
      // loop.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
