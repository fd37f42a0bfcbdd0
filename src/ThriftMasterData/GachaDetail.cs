/*
 * Holds display settings for one gacha entry: a group number and a position within it, header and
 * footer prefab paths, a template name, a flag for showing the offer list, and a news ID. It is
 * serialised with Thrift as seven optional fields, IDs 1 to 7, of types I32, string and bool. Each
 * setter raises its __isset flag. Write sends a field when its flag is set and, for the three
 * strings, only when the value is also non-null. Read restores values through the setters.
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
  public partial class GachaDetail : TAbstractBase, TBase
  {
    private int _group;
    private int _orderInGroup;
    private string _headerPrefabFilePath;
    private string _templateName;
    /// <summary>
    /// Defaults to false, so only the showOfferList flag tells an explicit false apart from a
    /// missing field.
    /// </summary>
    private bool _showOfferList;
    private string _footerPrefabFilePath;
    private int _newsId;

    /// <summary>
    /// One flag per backing field; the flags are public, so outside code can change what Write
    /// emits.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool group;
      public bool orderInGroup;
      public bool headerPrefabFilePath;
      public bool templateName;
      public bool showOfferList;
      public bool footerPrefabFilePath;
      public bool newsId;
    }

    public GachaDetail() {
    }

    /// <summary>
    /// Group and OrderInGroup are independent ints, and nothing here checks one against the other.
    /// </summary>
    public int Group {
      get {
        return _group;
      }
      set {
        __isset.group = true;
        this._group = value;
      }
    }

    public int OrderInGroup {
      get {
        return _orderInGroup;
      }
      set {
        __isset.orderInGroup = true;
        this._orderInGroup = value;
      }
    }

    public string HeaderPrefabFilePath {
      get {
        return _headerPrefabFilePath;
      }
      set {
        __isset.headerPrefabFilePath = true;
        this._headerPrefabFilePath = value;
      }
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

    public bool ShowOfferList {
      get {
        return _showOfferList;
      }
      set {
        __isset.showOfferList = true;
        this._showOfferList = value;
      }
    }

    public string FooterPrefabFilePath {
      get {
        return _footerPrefabFilePath;
      }
      set {
        __isset.footerPrefabFilePath = true;
        this._footerPrefabFilePath = value;
      }
    }

    public int NewsId {
      get {
        return _newsId;
      }
      set {
        __isset.newsId = true;
        this._newsId = value;
      }
    }

    /// <summary>
    /// Consumes field headers until Stop and matches each ID to its expected type. A type mismatch
    /// or an unknown ID is skipped, and fields not sent keep whatever the instance held before.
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
              Group = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              OrderInGroup = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              HeaderPrefabFilePath = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String) {
              TemplateName = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            // A bool is read only when the type is Bool. A 0 or 1 sent as I32 under ID 5 is
            // skipped, and ShowOfferList is left unchanged.
            if (field.Type == TType.Bool) {
              ShowOfferList = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.String) {
              FooterPrefabFilePath = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32) {
              NewsId = iprot.ReadI32();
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
    /// Output follows ID order, and the reused TField gets its Name, Type and ID reset in each
    /// block.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("GachaDetail");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.group) {
        field.Name = "group";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Group);
        oprot.WriteFieldEnd();
      }
      if (__isset.orderInGroup) {
        field.Name = "orderInGroup";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(OrderInGroup);
        oprot.WriteFieldEnd();
      }
      // A path set to null keeps its flag but is dropped here, so a fresh instance that reads this
      // output leaves the path unset.
      if (HeaderPrefabFilePath != null && __isset.headerPrefabFilePath) {
        field.Name = "headerPrefabFilePath";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(HeaderPrefabFilePath);
        oprot.WriteFieldEnd();
      }
      if (TemplateName != null && __isset.templateName) {
        field.Name = "templateName";
        field.Type = TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(TemplateName);
        oprot.WriteFieldEnd();
      }
      // Value-type fields need only their flag, so an explicit false is still written.
      if (__isset.showOfferList) {
        field.Name = "showOfferList";
        field.Type = TType.Bool;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(ShowOfferList);
        oprot.WriteFieldEnd();
      }
      if (FooterPrefabFilePath != null && __isset.footerPrefabFilePath) {
        field.Name = "footerPrefabFilePath";
        field.Type = TType.String;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(FooterPrefabFilePath);
        oprot.WriteFieldEnd();
      }
      // A NewsId of 0 is written once assigned; an unassigned NewsId is omitted.
      if (__isset.newsId) {
        field.Name = "newsId";
        field.Type = TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NewsId);
        oprot.WriteFieldEnd();
      }
      // Stop closes the field list, and Read ends its loop only at this marker.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
