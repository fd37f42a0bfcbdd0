/*
 * Holds an image template entry of three ints and two strings, and serializes it over a Thrift
 * protocol. Each setter raises its __isset flag, and Read uses the setters, so decoded values are
 * flagged. Write emits ints when flagged and strings when flagged and non-null, using IDs 1 to 5.
 * Read checks those same IDs and wire types when it reads them back.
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
  public partial class ImageTemplate : TAbstractBase, TBase
  {
    private int _category;
    private int _productType;
    private int _imageId;
    private string _templateName;
    private string _key;

    /// <summary>
    /// The flags record which fields were assigned. They are never cleared here, so a field once
    /// set stays eligible for writing.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool category;
      public bool productType;
      public bool imageId;
      public bool templateName;
      public bool key;
    }

    public ImageTemplate() {
    }

    public int Category {
      get {
        return _category;
      }
      set {
        __isset.category = true;
        this._category = value;
      }
    }

    public int ProductType {
      get {
        return _productType;
      }
      set {
        __isset.productType = true;
        this._productType = value;
      }
    }

    public int ImageId {
      get {
        return _imageId;
      }
      set {
        __isset.imageId = true;
        this._imageId = value;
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

    public string Key {
      get {
        return _key;
      }
      set {
        __isset.key = true;
        this._key = value;
      }
    }

    /// <summary>
    /// Reads headers until Stop and assigns by ID only when the wire type matches. Mismatched or
    /// unknown fields are skipped, and anything not present keeps its current value.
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
              Category = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              ProductType = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              ImageId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            // IDs 4 and 5 require String. A field 4 sent as I32, for example, is skipped, and
            // TemplateName keeps its earlier value.
            if (field.Type == TType.String) {
              TemplateName = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.String) {
              Key = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Skipping unknown IDs by type lets the reader pass over fields it does not define and
          // continue with the rest.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes flagged fields in ID order, reusing one TField with Name, Type and ID reset for each.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("ImageTemplate");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.category) {
        field.Name = "category";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Category);
        oprot.WriteFieldEnd();
      }
      if (__isset.productType) {
        field.Name = "productType";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ProductType);
        oprot.WriteFieldEnd();
      }
      if (__isset.imageId) {
        field.Name = "imageId";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ImageId);
        oprot.WriteFieldEnd();
      }
      // TemplateName = null raises the flag but still keeps field 4 out of the stream, so a reader
      // keeps its own value.
      if (TemplateName != null && __isset.templateName) {
        field.Name = "templateName";
        field.Type = TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(TemplateName);
        oprot.WriteFieldEnd();
      }
      // Key follows the same rule: it needs both the flag and a non-null value.
      if (Key != null && __isset.key) {
        field.Name = "key";
        field.Type = TType.String;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Key);
        oprot.WriteFieldEnd();
      }
      // The stop marker is required for Read to leave its loop.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
