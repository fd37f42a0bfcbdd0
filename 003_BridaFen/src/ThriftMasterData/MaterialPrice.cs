namespace ThriftMasterData {

  /// <summary>
  /// Material Price
  /// </summary>
  [System.Serializable]
  public class MaterialPrice : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase {

    /// <summary>
    /// Price record with two required I32 fields: 1 is the material id and 2 is the gold price.
    /// Read throws INVALID_DATA if either is absent.
    /// </summary>
    public MaterialPrice() {
    }

    public MaterialPrice(int materialId, int goldPrice) : this() {
      this.MaterialId = materialId;
      this.GoldPrice = goldPrice;
    }

    // MaterialId
    public int MaterialId { get; set; }

    // Gold Price
    public int GoldPrice { get; set; }

    /// <summary>
    /// Fields are read until the Stop marker and matched on both ID and wire type, never on name. A
    /// known ID that arrives with another type is skipped rather than converted. Its flag then
    /// stays false, so the checks at the end throw.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      bool isset_materialId = false;
      bool isset_goldPrice = false;
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        // If an ID appears twice, the later value wins.
        switch (field.ID)
        {
          case 1:
            if (field.Type == Thrift.Protocol.TType.I32) {
              MaterialId = iprot.ReadI32();
              isset_materialId = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.I32) {
              GoldPrice = iprot.ReadI32();
              isset_goldPrice = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are skipped, so data carrying extra fields still parses.
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // The required checks run after ReadStructEnd, so the whole struct is consumed before
      // INVALID_DATA is thrown. All failures raise the same exception type, and the order of
      // checks only decides which missing field is reported first.
      if (!isset_materialId)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_goldPrice)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Every field is written in ascending ID order, with no check that a value was ever assigned.
    /// An unassigned int goes out as 0 and then passes Read's required checks.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("MaterialPrice");
      oprot.WriteStructBegin(struc);
      // One TField instance is reused for every field, and only its ID and type are matched by
      // Read.
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      field.Name = "materialId";
      field.Type = Thrift.Protocol.TType.I32;
      // IDs here must stay in step with the case labels in Read. Renumbering a field makes data
      // written before the change fail the required checks.
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(MaterialId);
      oprot.WriteFieldEnd();
      field.Name = "goldPrice";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(GoldPrice);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("MaterialPrice(");
      __sb.Append("MaterialId: ");
      __sb.Append(MaterialId);
      __sb.Append(",GoldPrice: ");
      __sb.Append(GoldPrice);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

  /// <summary>
  /// News Content
  /// </summary>
  [System.Serializable]
  public class NewsContent : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase {

    /// <summary>
    /// News text record in which id, newsId, key and text are all required.
    /// </summary>
    public NewsContent() {
    }

    public NewsContent(int id, int newsId, string key, string text) : this() {
      this.Id = id;
      this.NewsId = newsId;
      this.Key = key;
      this.Text = text;
    }

    // Id
    public int Id { get; set; }

    // News Id
    public int NewsId { get; set; }

    // Key
    public string Key { get; set; }

    // Text
    public string Text { get; set; }

    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      bool isset_id = false;
      bool isset_newsId = false;
      bool isset_key = false;
      bool isset_text = false;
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
            if (field.Type == Thrift.Protocol.TType.I32) {
              NewsId = iprot.ReadI32();
              isset_newsId = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            // Key and Text must arrive as strings. Any other wire type is skipped, and the record
            // then fails the checks after ReadStructEnd.
            if (field.Type == Thrift.Protocol.TType.String) {
              Key = iprot.ReadString();
              isset_key = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == Thrift.Protocol.TType.String) {
              Text = iprot.ReadString();
              isset_text = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      if (!isset_id)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_newsId)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_key)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_text)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Fields go out in the order 1 to 4 with no presence check, so Key and Text are written
    /// exactly as they stand.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("NewsContent");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      field.Name = "id";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Id);
      oprot.WriteFieldEnd();
      field.Name = "newsId";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(NewsId);
      oprot.WriteFieldEnd();
      field.Name = "key";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Key);
      oprot.WriteFieldEnd();
      field.Name = "text";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Text);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("NewsContent(");
      __sb.Append("Id: ");
      __sb.Append(Id);
      __sb.Append(",NewsId: ");
      __sb.Append(NewsId);
      __sb.Append(",Key: ");
      __sb.Append(Key);
      __sb.Append(",Text: ");
      __sb.Append(Text);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

  /// <summary>
  /// Notification Popup
  /// </summary>
  [System.Serializable]
  public partial class NotificationPopup : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase {

    /// <summary>
    /// Popup record in which id, title and description are all required.
    /// </summary>
    public NotificationPopup() {
    }

    public NotificationPopup(int id, string title, string description) : this() {
      this.Id = id;
      this.Title = title;
      this.Description = description;
    }

    // Id
    public int Id { get; set; }

    // Title
    public string Title { get; set; }

    // Description
    public string Description { get; set; }

    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      bool isset_id = false;
      bool isset_title = false;
      bool isset_description = false;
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
            // Title and Description must both be strings on the wire. An I32 or other type under
            // IDs 2 or 3 leaves the record incomplete.
            if (field.Type == Thrift.Protocol.TType.String) {
              Title = iprot.ReadString();
              isset_title = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == Thrift.Protocol.TType.String) {
              Description = iprot.ReadString();
              isset_description = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      if (!isset_id)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_title)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_description)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("NotificationPopup");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      field.Name = "id";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Id);
      oprot.WriteFieldEnd();
      field.Name = "title";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Title);
      oprot.WriteFieldEnd();
      field.Name = "description";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Description);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("NotificationPopup(");
      __sb.Append("Id: ");
      __sb.Append(Id);
      __sb.Append(",Title: ");
      __sb.Append(Title);
      __sb.Append(",Description: ");
      __sb.Append(Description);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

  /// <summary>
  /// User Data
  /// </summary>
  [System.Serializable]
  public class PlayerData : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase {

    /// <summary>
    /// Player item record with required fields 1, 3, 4 and 5 and optional field 2. Read throws
    /// INVALID_DATA if any required field is missing.
    /// </summary>
    public PlayerData() {
    }

    /// <summary>
    /// Deck is not set here, so a record built with this constructor is written without field 2.
    /// </summary>
    public PlayerData(int id, int qty, int productType, int productId) : this() {
      this.Id = id;
      this.Qty = qty;
      this.ProductType = productType;
      this.ProductId = productId;
    }

    // Master Data Id
    public int Id { get; set; }

    /// <summary>
    /// Deck is the only optional field in PlayerData. Its setter records that it is present in
    /// __isset.deck, and Write emits field 2 only while that flag is true.
    /// </summary>
    private int _deck;
    // Deck
    public int Deck {
      get {
        return _deck;
      }
      set {
        // Any assignment marks the field present, including 0, so setting Deck to 0 still writes
        // field 2.
        __isset.deck = true;
        this._deck = value;
      }
    }

    // Quantity
    public int Qty { get; set; }

    // Product Type
    public int ProductType { get; set; }

    // Product Id
    public int ProductId { get; set; }


    [System.Serializable]
    public struct Isset {
      public bool deck;
    }

    /// <summary>
    /// Read sets this flag through the Deck setter but never clears it. An instance reused for a
    /// second read keeps the flag from the first one.
    /// </summary>
    public Isset __isset;

    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      bool isset_id = false;
      bool isset_qty = false;
      bool isset_productType = false;
      bool isset_productId = false;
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
            if (field.Type == Thrift.Protocol.TType.I32) {
              // Assigning through the property rather than _deck is what marks deck as present
              // after a read. There is no isset check for deck because a record without it is
              // valid.
              Deck = iprot.ReadI32();
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == Thrift.Protocol.TType.I32) {
              Qty = iprot.ReadI32();
              isset_qty = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == Thrift.Protocol.TType.I32) {
              ProductType = iprot.ReadI32();
              isset_productType = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == Thrift.Protocol.TType.I32) {
              ProductId = iprot.ReadI32();
              isset_productId = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      if (!isset_id)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_qty)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_productType)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_productId)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PlayerData");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      field.Name = "id";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Id);
      oprot.WriteFieldEnd();
      // When the flag is false, field 2 is left off entirely rather than written as 0, and a
      // reader then leaves Deck at 0 with its flag unset.
      if (__isset.deck) {
        field.Name = "deck";
        field.Type = Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Deck);
        oprot.WriteFieldEnd();
      }
      field.Name = "qty";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Qty);
      oprot.WriteFieldEnd();
      field.Name = "productType";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(ProductType);
      oprot.WriteFieldEnd();
      field.Name = "productId";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(ProductId);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("PlayerData(");
      __sb.Append("Id: ");
      __sb.Append(Id);
      __sb.Append(",Deck: ");
      // This prints 0 when deck was never set, so the text does not distinguish an unset deck from
      // a deck of 0.
      __sb.Append(Deck);
      __sb.Append(",Qty: ");
      __sb.Append(Qty);
      __sb.Append(",ProductType: ");
      __sb.Append(ProductType);
      __sb.Append(",ProductId: ");
      __sb.Append(ProductId);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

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
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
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

  /// <summary>
  /// PvP Tier reward managing
  /// </summary>
  [System.Serializable]
  public class PvpTier : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase {

    /// <summary>
    /// Tier record whose three fields are all required, with field 3 a list of I32 values.
    /// </summary>
    public PvpTier() {
    }

    /// <summary>
    /// The list is stored by reference, not copied, so later changes made through the caller's list
    /// show up in this record.
    /// </summary>
    public PvpTier(int id, string name, System.Collections.Generic.List<int> iconColor) : this() {
      this.Id = id;
      this.Name = name;
      this.IconColor = iconColor;
    }

    // Master Data Id
    public int Id { get; set; }

    // Tier Name
    public string Name { get; set; }

    // Tier Level Item Icon Color Id
    public System.Collections.Generic.List<int> IconColor { get; set; }

    /// <summary>
    /// A list under ID 3 is read element by element as I32 values.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      bool isset_id = false;
      bool isset_name = false;
      bool isset_iconColor = false;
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
            if (field.Type == Thrift.Protocol.TType.String) {
              Name = iprot.ReadString();
              isset_name = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == Thrift.Protocol.TType.List) {
              {
                // A new list replaces any earlier one, so elements never pile up across reads or a
                // repeated field 3.
                IconColor = new System.Collections.Generic.List<int>();
                Thrift.Protocol.TList _list10 = iprot.ReadListBegin();
                // The count comes from the list header. An empty list runs zero iterations and
                // still counts as present, so it passes the required check.
                for( int _i11 = 0; _i11 < _list10.Count; ++_i11)
                {
                  int _elem12 = 0;
                  _elem12 = iprot.ReadI32();
                  IconColor.Add(_elem12);
                }
                iprot.ReadListEnd();
              }
              // The list is marked present only after ReadListEnd, so a read that fails part-way
              // through the list never reaches the required checks.
              isset_iconColor = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      if (!isset_id)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_name)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_iconColor)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PvpTier");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      field.Name = "id";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Id);
      oprot.WriteFieldEnd();
      field.Name = "name";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Name);
      oprot.WriteFieldEnd();
      field.Name = "iconColor";
      field.Type = Thrift.Protocol.TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        // IconColor must be non-null here. A null list throws NullReferenceException on Count
        // after the field header has already been written.
        oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.I32, IconColor.Count));
        foreach (int _iter13 in IconColor)
        {
          oprot.WriteI32(_iter13);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("PvpTier(");
      __sb.Append("Id: ");
      __sb.Append(Id);
      __sb.Append(",Name: ");
      __sb.Append(Name);
      __sb.Append(",IconColor: ");
      __sb.Append(IconColor);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
