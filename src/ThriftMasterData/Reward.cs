/*
 * Holds a reward row of six fields: product type, product id, a 64-bit reward id, quantity, a
 * description string and a repeat flag. It reads and writes them through a Thrift protocol.
 * Setters mark fields in __isset, Read assigns through the setters, and Write emits only marked
 * fields, in ID order 1 to 6. Desc is the only reference field, so it alone also needs a non-null
 * value to be written.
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
  public partial class Reward : TAbstractBase, TBase
  {
    private int _productType;
    private int _productId;
    private long _rewardId;
    private int _quantity;
    private string _desc;
    private bool _repeat;

    /// <summary>
    /// Because Repeat and the integers are value types, the flags are the only way to tell an
    /// assigned false or 0 from one never set.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool productType;
      public bool productId;
      public bool rewardId;
      public bool quantity;
      public bool desc;
      public bool repeat;
    }

    public Reward() {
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

    public long RewardId {
      get {
        return _rewardId;
      }
      set {
        __isset.rewardId = true;
        this._rewardId = value;
      }
    }

    public int Quantity {
      get {
        return _quantity;
      }
      set {
        __isset.quantity = true;
        this._quantity = value;
      }
    }

    public string Desc {
      get {
        return _desc;
      }
      set {
        __isset.desc = true;
        this._desc = value;
      }
    }

    public bool Repeat {
      get {
        return _repeat;
      }
      set {
        __isset.repeat = true;
        this._repeat = value;
      }
    }

    /// <summary>
    /// Loops over field headers until Stop. Each ID from 1 to 6 is taken only when the wire type
    /// matches its property, and anything else is skipped. Fields not present keep whatever the
    /// object held before.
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
            // RewardId alone is 64-bit. A field 3 sent as I32 does not match, so it is skipped and
            // RewardId stays unset.
            if (field.Type == TType.I64) {
              RewardId = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              Quantity = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.String) {
              Desc = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            // An explicit false from the stream still marks Repeat, so it is written back as
            // false.
            if (field.Type == TType.Bool) {
              Repeat = iprot.ReadBool();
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
      TStruct struc = new TStruct("Reward");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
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
      // Written with WriteI64 to match the I64 read in Read; changing either side alone would make
      // the field skip on decode.
      if (__isset.rewardId) {
        field.Name = "rewardId";
        field.Type = TType.I64;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(RewardId);
        oprot.WriteFieldEnd();
      }
      if (__isset.quantity) {
        field.Name = "quantity";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Quantity);
        oprot.WriteFieldEnd();
      }
      // A Desc set to null is marked but omitted here, so a round trip turns it into a missing
      // field.
      if (Desc != null && __isset.desc) {
        field.Name = "desc";
        field.Type = TType.String;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Desc);
        oprot.WriteFieldEnd();
      }
      // Output depends only on the flag, so Repeat = false assigned explicitly appears in the
      // output.
      if (__isset.repeat) {
        field.Name = "repeat";
        field.Type = TType.Bool;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Repeat);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
