/*
 * Holds one purchase-to-reward mapping with four required fields, Id, Sku, RewardId and
 * ShopItemId, and converts it to and from a Thrift protocol stream. Read fills the auto-properties
 * and tracks which fields arrived in local flags. Once the struct ends, it throws a
 * TProtocolException if any field is missing. Write always sends all four in ID order, and
 * ToString prints them on one line.
 */
namespace ThriftMasterData {

  /// <summary>
  /// PurchaseReward
  /// </summary>
  [System.Serializable]
  public class PurchaseReward : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase {

    /// <summary>
    /// Purchase mapping in which id, sku, rewardId and shopItemId are all required.
    /// </summary>
    public PurchaseReward() {
    }

    /// <summary>
    /// Stores the arguments as given with no validation. Required fields are enforced only in Read.
    /// </summary>
    public PurchaseReward(int id, string sku, int rewardId, int shopItemId) : this() {
      this.Id = id;
      this.Sku = sku;
      this.RewardId = rewardId;
      this.ShopItemId = shopItemId;
    }

    // Master Data Id
    public int Id { get; set; }

    // Sku
    public string Sku { get; set; }

    // Reward Id
    public int RewardId { get; set; }

    // Shop Item Id
    public int ShopItemId { get; set; }

    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      // These local flags start false on every call. Values left on the object by a constructor or
      // an earlier Read never count toward the required checks.
      bool isset_id = false;
      bool isset_sku = false;
      bool isset_rewardId = false;
      bool isset_shopItemId = false;
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == Thrift.Protocol.TType.I32) {
              Id = iprot.ReadI32();
              isset_id = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            // Sku is the only string field here. The other three are I32, and a type mismatch on
            // any of them fails the read.
            if (field.Type == Thrift.Protocol.TType.String) {
              Sku = iprot.ReadString();
              isset_sku = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            // RewardId and ShopItemId are both I32 and are told apart only by ID, 3 versus 4.
            if (field.Type == Thrift.Protocol.TType.I32) {
              RewardId = iprot.ReadI32();
              isset_rewardId = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == Thrift.Protocol.TType.I32) {
              ShopItemId = iprot.ReadI32();
              isset_shopItemId = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Extra IDs are skipped and do not affect the required checks.
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // Fields are checked in ID order after the whole struct is consumed, and every failure
      // raises the same INVALID_DATA type. For example, a stream with IDs 1, 2 and 4 leaves Id,
      // Sku and ShopItemId assigned and then throws at the RewardId check.
      if (!isset_id)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_sku)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_rewardId)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_shopItemId)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PurchaseReward");
      oprot.WriteStructBegin(struc);
      // One TField is reused and refilled before each WriteFieldBegin, so Name, Type and ID must
      // all change together.
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      field.Name = "id";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Id);
      oprot.WriteFieldEnd();
      field.Name = "sku";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Sku);
      oprot.WriteFieldEnd();
      field.Name = "rewardId";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(RewardId);
      oprot.WriteFieldEnd();
      field.Name = "shopItemId";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(ShopItemId);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Yields text such as PurchaseReward(Id: 1,Sku: s,RewardId: 2,ShopItemId: 3).
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("PurchaseReward(");
      __sb.Append("Id: ");
      __sb.Append(Id);
      __sb.Append(",Sku: ");
      __sb.Append(Sku);
      __sb.Append(",RewardId: ");
      __sb.Append(RewardId);
      __sb.Append(",ShopItemId: ");
      __sb.Append(ShopItemId);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
