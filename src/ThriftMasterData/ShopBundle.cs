using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using BridaFen.MVP;
using BridaFen.Supernova.Client;

namespace ThriftMasterData
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public class ShopBundle : TAbstractBase, TBase {
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool endAt;
      public bool startAt;
    }

    private int _endAt;
    private int _startAt;

    public ShopBundle() {
    }

    public ShopBundle(int shopItemId, int order, int assetId, int homeOrder) : this() {
      this.ShopItemId = shopItemId;
      this.Order = order;
      this.AssetId = assetId;
      this.HomeOrder = homeOrder;
    }

    public int ShopItemId { get; set; }

    public int EndAt {
      get {
        return _endAt;
      }
      set {
        __isset.endAt = true;
        this._endAt = value;
      }
    }

    public int Order { get; set; }

    public int AssetId { get; set; }

    public int HomeOrder { get; set; }

    public int StartAt {
      get {
        return _startAt;
      }
      set {
        __isset.startAt = true;
        this._startAt = value;
      }
    }

    public bool IsInSELLEVAN
    {
        get
        {
            return (Singleton<SELLEVANController>.Instance.BankCache.GetBundleFromShopItemId(ShopItemId) != null);
        }
    }
 
    public bool IsAvailable
    {
        get
        {
            if(!HasTimer)
            {
                return true;
            }
            return _startAt <= ServerTime.CurrentServerUnixTime && ServerTime.CurrentServerUnixTime <= _endAt;
        }
    }
 
    public bool HasTimer
    {
        get
        {
            return _endAt > 0 && _startAt > 0;
        }
    }
 
    public int PurchaseLimit
    {
        get
        {
            MasterData masterData = BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>();
            ShopItem si = masterData.ShopItem.TryGetValue(ShopItemId);
            if(si != null)
            {
                return si.PurchaseLimit;
            }
            return -1;
        }
    }
    public int PurchasesLeft
    {
        get
        {
            int pl = PurchaseLimit;
            // no limit or error
            if(pl <= 0)
            {
                return int.MaxValue;
            }
            MasterData masterData = BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>();
            ShopItem si = masterData.ShopItem.TryGetValue(ShopItemId);
            if (si != null)
            {
                Gamer g = BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>();
                int purchased = g.ShopItemPurchases.TryGetValue(si.Id.ToString(),0);
                
                return pl - purchased;
            }
            return -1;
        }
    }
 
    public bool IsValid
    {
        get
        {
            return IsAvailable && PurchasesLeft > 0;
        }
    }
 
    public static ShopBundle GetShopBundle(string newSku)
    {
        MasterData shopMasterData = BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>();
        foreach (ShopItem si in shopMasterData.ShopItem.Values)
        {
            string sc = si.Skus.Find(s => s == newSku);
            if (!string.IsNullOrEmpty(sc))
            {
                return shopMasterData.ShopBundle.TryGetValue(si.Id);
            }
        }
        return null;
    }
 
    public static List<ShopBundle> GetAllAvailableBundles(bool forHomeScene)
    {
        List<ShopBundle> bundles = new List<ShopBundle>(BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>().ShopBundle.Values);
        bundles = bundles.FindAll(i => i.IsValid && i.IsInSELLEVAN);
        if (forHomeScene)
        {
            bundles.RemoveAll(i => i.HomeOrder < 0);
        }
        bundles.Sort((a, b) => { return a.HomeOrder - b.HomeOrder; });
        
        return bundles;
    }
 
    public static ShopBundle GetNextHomeBundle()
    {
        List<ShopBundle> bundles = GetAllAvailableBundles(true);
        if(bundles.Count == 0)
        {
            return null;
        }
        return bundles[0];
    }

    public void Read (TProtocol iprot)
    {
      bool isset_shopItemId = false;
      bool isset_order = false;
      bool isset_assetId = false;
      bool isset_homeOrder = false;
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
            if (field.Type == TType.I32) {
              EndAt = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              Order = iprot.ReadI32();
              isset_order = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              AssetId = iprot.ReadI32();
              isset_assetId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              HomeOrder = iprot.ReadI32();
              isset_homeOrder = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32) {
              StartAt = iprot.ReadI32();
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
      if (!isset_homeOrder)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("ShopBundle");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "shopItemId";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(ShopItemId);
      oprot.WriteFieldEnd();
      if (__isset.endAt) {
        field.Name = "endAt";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(EndAt);
        oprot.WriteFieldEnd();
      }
      field.Name = "order";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Order);
      oprot.WriteFieldEnd();
      field.Name = "assetId";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(AssetId);
      oprot.WriteFieldEnd();
      field.Name = "homeOrder";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(HomeOrder);
      oprot.WriteFieldEnd();
      if (__isset.startAt) {
        field.Name = "startAt";
        field.Type = TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(StartAt);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("ShopBundle(");
      __sb.Append("ShopItemId: ");
      __sb.Append(ShopItemId);
      __sb.Append(",EndAt: ");
      __sb.Append(EndAt);
      __sb.Append(",Order: ");
      __sb.Append(Order);
      __sb.Append(",AssetId: ");
      __sb.Append(AssetId);
      __sb.Append(",HomeOrder: ");
      __sb.Append(HomeOrder);
      __sb.Append(",StartAt: ");
      __sb.Append(StartAt);
      __sb.Append(")");
      return __sb.ToString();
    }

    public Isset __isset;
  }
}
