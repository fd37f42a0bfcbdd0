/*
 * Holds one gacha offer master-data record and converts it to and from a Thrift protocol stream.
 * The four values the constructor takes (offer id, name, layout prefab path, template name) are
 * plain properties. Read requires them and Write always emits them. The other six strings go
 * through setters that raise a flag in the public Isset struct, and Write emits each one only when
 * it is flagged and non-null. Read assigns through those same setters, so an optional field read
 * from the stream is also marked as set.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ThriftMasterData
{
  [Serializable]
  public class GachaOfferDetail : TAbstractBase, TBase {
    /// <summary>
    /// Backing fields for the optional strings; their setters also record presence in __isset.
    /// </summary>
    private string _cellPrefabFilePath;
    private string _text1;
    private string _text2;
    private string _text3;
    private string _text4;
    private string _text5;

    /// <summary>
    /// One presence flag per optional field. Only the setters set a flag, and no method here clears
    /// one. Assigning null still raises the flag, which is why Write also tests for null.
    /// </summary>
    [Serializable]
    public struct Isset {
      public bool cellPrefabFilePath;
      public bool text1;
      public bool text2;
      public bool text3;
      public bool text4;
      public bool text5;
    }

    /// <summary>
    /// Leaves the required values at their defaults (0 and null) and every presence flag false.
    /// </summary>
    public GachaOfferDetail() {
    }

    /// <summary>
    /// Sets only the four required values, so the optional fields stay unflagged and Write omits
    /// them until assigned.
    /// </summary>
    public GachaOfferDetail(int gachaOfferId, string name, string layoutPrefabFilePath, string templateName) : this() {
      this.GachaOfferId = gachaOfferId;
      this.Name = name;
      this.LayoutPrefabFilePath = layoutPrefabFilePath;
      this.TemplateName = templateName;
    }

    /// <summary>
    /// Required field 1; it has no presence flag because Read enforces it and Write always sends
    /// it.
    /// </summary>
    public int GachaOfferId { get; set; }

    public string Name { get; set; }

    public string LayoutPrefabFilePath { get; set; }

    /// <summary>
    /// Optional field 4; assigning any value, including null, raises its flag.
    /// </summary>
    public string CellPrefabFilePath {
      get {
        return _cellPrefabFilePath;
      }
      set {
        __isset.cellPrefabFilePath = true;
        this._cellPrefabFilePath = value;
      }
    }

    public string TemplateName { get; set; }

    public string Text1 {
      get {
        return _text1;
      }
      set {
        __isset.text1 = true;
        this._text1 = value;
      }
    }

    public string Text2 {
      get {
        return _text2;
      }
      set {
        __isset.text2 = true;
        this._text2 = value;
      }
    }

    public string Text3 {
      get {
        return _text3;
      }
      set {
        __isset.text3 = true;
        this._text3 = value;
      }
    }

    public string Text4 {
      get {
        return _text4;
      }
      set {
        __isset.text4 = true;
        this._text4 = value;
      }
    }

    public string Text5 {
      get {
        return _text5;
      }
      set {
        __isset.text5 = true;
        this._text5 = value;
      }
    }

    /// <summary>
    /// Public so a caller can change flags directly. Clearing text1, for example, drops field 6
    /// from Write output even while Text1 still holds a value.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Reads fields until the Stop marker and dispatches on field ID. A known ID with an unexpected
    /// wire type, or an unknown ID, is skipped. Only fields present in the stream are assigned, so
    /// reusing an instance keeps earlier optional values and flags.
    /// </summary>
    public void Read (TProtocol iprot) {
      // These locals track the required fields for this call only and are separate from __isset.
      bool isset_gachaOfferId = false;
      bool isset_name = false;
      bool isset_layoutPrefabFilePath = false;
      bool isset_templateName = false;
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
            // A field 1 that arrives with a non-I32 type is skipped, leaves isset_gachaOfferId
            // false, and makes the check after the loop throw.
            if (field.Type == TType.I32) {
              GachaOfferId = iprot.ReadI32();
              isset_gachaOfferId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              Name = iprot.ReadString();
              isset_name = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              LayoutPrefabFilePath = iprot.ReadString();
              isset_layoutPrefabFilePath = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String) {
              CellPrefabFilePath = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.String) {
              TemplateName = iprot.ReadString();
              isset_templateName = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.String) {
              Text1 = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.String) {
              Text2 = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.String) {
              Text3 = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.String) {
              Text4 = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.String) {
              Text5 = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Skipping consumes the unknown field's bytes, so the next ReadFieldBegin starts on a
          // field header.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // These checks run after the whole struct is consumed. When one throws, the fields that were
      // read have already been assigned to this instance.
      if (!isset_gachaOfferId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_name)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_layoutPrefabFilePath)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_templateName)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Writes fields in ascending ID order. IDs 1, 2, 3 and 5 are written unconditionally, and the
    /// optional ones are written only when both the value and its flag allow it.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("GachaOfferDetail");
      oprot.WriteStructBegin(struc);
      // One TField is reused, and each block overwrites its name, type and ID before
      // WriteFieldBegin.
      TField field = new TField();
      field.Name = "gachaOfferId";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(GachaOfferId);
      oprot.WriteFieldEnd();
      field.Name = "name";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Name);
      oprot.WriteFieldEnd();
      field.Name = "layoutPrefabFilePath";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(LayoutPrefabFilePath);
      oprot.WriteFieldEnd();
      // Both conditions are needed: the flag alone may accompany a null assignment, and a non-null
      // value alone may have had its flag cleared.
      if (CellPrefabFilePath != null && __isset.cellPrefabFilePath) {
        field.Name = "cellPrefabFilePath";
        field.Type = TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(CellPrefabFilePath);
        oprot.WriteFieldEnd();
      }
      field.Name = "templateName";
      field.Type = TType.String;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(TemplateName);
      oprot.WriteFieldEnd();
      if (Text1 != null && __isset.text1) {
        field.Name = "text1";
        field.Type = TType.String;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Text1);
        oprot.WriteFieldEnd();
      }
      if (Text2 != null && __isset.text2) {
        field.Name = "text2";
        field.Type = TType.String;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Text2);
        oprot.WriteFieldEnd();
      }
      if (Text3 != null && __isset.text3) {
        field.Name = "text3";
        field.Type = TType.String;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Text3);
        oprot.WriteFieldEnd();
      }
      if (Text4 != null && __isset.text4) {
        field.Name = "text4";
        field.Type = TType.String;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Text4);
        oprot.WriteFieldEnd();
      }
      if (Text5 != null && __isset.text5) {
        field.Name = "text5";
        field.Type = TType.String;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Text5);
        oprot.WriteFieldEnd();
      }
      // The Stop marker is what ends the field loop in Read.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints all ten values whatever the flags say; StringBuilder appends nothing for null. new
    /// GachaOfferDetail(7, "A", "L", "T") gives "GachaOfferDetail(GachaOfferId: 7,Name:
    /// A,LayoutPrefabFilePath: L,CellPrefabFilePath: ,TemplateName: T,Text1: ,Text2: ,Text3:
    /// ,Text4: ,Text5: )".
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("GachaOfferDetail(");
      __sb.Append("GachaOfferId: ");
      __sb.Append(GachaOfferId);
      __sb.Append(",Name: ");
      __sb.Append(Name);
      __sb.Append(",LayoutPrefabFilePath: ");
      __sb.Append(LayoutPrefabFilePath);
      __sb.Append(",CellPrefabFilePath: ");
      __sb.Append(CellPrefabFilePath);
      __sb.Append(",TemplateName: ");
      __sb.Append(TemplateName);
      __sb.Append(",Text1: ");
      __sb.Append(Text1);
      __sb.Append(",Text2: ");
      __sb.Append(Text2);
      __sb.Append(",Text3: ");
      __sb.Append(Text3);
      __sb.Append(",Text4: ");
      __sb.Append(Text4);
      __sb.Append(",Text5: ");
      __sb.Append(Text5);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
