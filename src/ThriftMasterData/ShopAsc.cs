using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ThriftMasterData
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public class ShopAsc : TAbstractBase, TBase {
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool mostPopular;
      public bool bestPrice;
      public bool discount;
    }

    private bool _mostPopular;
    private bool _bestPrice;
    private int _discount;

    public ShopAsc() {
    }

    public ShopAsc(int shopItemId, int order, int assetId) : this() {
      this.ShopItemId = shopItemId;
      this.Order = order;
      this.AssetId = assetId;
    }

    public int ShopItemId { get; set; }

    public bool MostPopular {
      get {
        return _mostPopular;
      }
      set {
        __isset.mostPopular = true;
        this._mostPopular = value;
      }
    }

    public bool BestPrice {
      get {
        return _bestPrice;
      }
      set {
        __isset.bestPrice = true;
        this._bestPrice = value;
      }
    }

    public int Discount {
      get {
        return _discount;
      }
      set {
        __isset.discount = true;
        this._discount = value;
      }
    }

    public int Order { get; set; }

    public int AssetId { get; set; }

    public static ShopAsc GeShopAsc(string newSku)
    {
        MasterData shopMasterData = BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>();
        foreach(ShopItem si in shopMasterData.ShopItem.Values)
        {
            string sc = si.Skus.Find(s => s == newSku);
            if(!string.IsNullOrEmpty(sc))
            {
                ShopAsc asc;
                shopMasterData.ShopAsc.TryGetValue(si.Id, out asc);
                return asc;
            }
        }
        return null;
    }

    public void Read (TProtocol iprot)
    {
      bool isset_shopItemId = false;
      bool isset_order = false;
      bool isset_assetId = false;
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
              ShopItemId = iprot.ReadI32();
              isset_shopItemId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Bool) {
              MostPopular = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Bool) {
              BestPrice = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              Discount = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              Order = iprot.ReadI32();
              isset_order = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              AssetId = iprot.ReadI32();
              isset_assetId = true;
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
      if (!isset_shopItemId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_order)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_assetId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("ShopAsc");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "shopItemId";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(ShopItemId);
      oprot.WriteFieldEnd();
      if (__isset.mostPopular) {
        field.Name = "mostPopular";
        field.Type = TType.Bool;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(MostPopular);
        oprot.WriteFieldEnd();
      }
      if (__isset.bestPrice) {
        field.Name = "bestPrice";
        field.Type = TType.Bool;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(BestPrice);
        oprot.WriteFieldEnd();
      }
      if (__isset.discount) {
        field.Name = "discount";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Discount);
        oprot.WriteFieldEnd();
      }
      field.Name = "order";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Order);
      oprot.WriteFieldEnd();
      field.Name = "assetId";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(AssetId);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("ShopAsc(");
      __sb.Append("ShopItemId: ");
      __sb.Append(ShopItemId);
      __sb.Append(",MostPopular: ");
      __sb.Append(MostPopular);
      __sb.Append(",BestPrice: ");
      __sb.Append(BestPrice);
      __sb.Append(",Discount: ");
      __sb.Append(Discount);
      __sb.Append(",Order: ");
      __sb.Append(Order);
      __sb.Append(",AssetId: ");
      __sb.Append(AssetId);
      __sb.Append(")");
      return __sb.ToString();
    }

    public Isset __isset;
  }
}
