/*
 * Represents a guild bank trade entry of four ints and serializes it over a Thrift protocol.
 * Setting any property raises its __isset flag, and Read uses those setters, so decoded values are
 * flagged. Write sends only flagged fields, using IDs 1 to 4 with type I32. Those are the IDs and
 * types Read checks, so a write followed by a read restores every assigned value.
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
  public partial class GuildBankTrade : TAbstractBase, TBase
  {
    private int _productType;
    private int _productId;
    private int _buyAmount;
    private int _donateAmount;

    /// <summary>
    /// One flag per field, raised by the setters and not cleared by this class. It is the only
    /// thing Write checks, because all fields are ints.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool productType;
      public bool productId;
      public bool buyAmount;
      public bool donateAmount;
    }

    public GuildBankTrade() {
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

    public int ProductId {
      get {
        return _productId;
      }
      set {
        __isset.productId = true;
        this._productId = value;
      }
    }

    public int BuyAmount {
      get {
        return _buyAmount;
      }
      set {
        __isset.buyAmount = true;
        this._buyAmount = value;
      }
    }

    public int DonateAmount {
      get {
        return _donateAmount;
      }
      set {
        __isset.donateAmount = true;
        this._donateAmount = value;
      }
    }

    /// <summary>
    /// Reads headers until Stop, dispatching on field ID. A recognized ID is assigned only when its
    /// wire type is I32, and otherwise it is skipped. Fields absent from the stream keep their
    /// current values.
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
            // A type check before ReadI32 keeps the stream in step. Reading an I32 from a field of
            // another type would take the wrong number of bytes.
            if (field.Type == TType.I32) {
              ProductType = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              ProductId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              BuyAmount = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              DonateAmount = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unrecognized IDs are skipped whole, so extra fields from other writers are tolerated.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes each flagged int field in ID order through a single reused TField.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("GuildBankTrade");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // An unassigned ProductType is not sent, and the receiving side keeps whatever it already
      // holds. An explicit ProductType = 0 is sent.
      if (__isset.productType) {
        field.Name = "productType";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ProductType);
        oprot.WriteFieldEnd();
      }
      if (__isset.productId) {
        field.Name = "productId";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ProductId);
        oprot.WriteFieldEnd();
      }
      if (__isset.buyAmount) {
        field.Name = "buyAmount";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BuyAmount);
        oprot.WriteFieldEnd();
      }
      if (__isset.donateAmount) {
        field.Name = "donateAmount";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(DonateAmount);
        oprot.WriteFieldEnd();
      }
      // The stop marker closes the field list, and Read exits on it.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
