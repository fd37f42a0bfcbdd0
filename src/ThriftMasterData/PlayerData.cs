/*
 * A user data record (a master data id, an optional deck, a quantity and a product type and id)
 * that reads and writes itself through a Thrift protocol. Read and Write agree on the field ids 1
 * to 5, all 32-bit integers. Only the deck is optional: its __isset flag, set by the Deck setter,
 * decides whether Write sends it, while the other four must be present on Read or it throws.
 */
namespace ThriftMasterData {

  /// <summary>
  /// User Data
  /// </summary>
  [System.Serializable]
  public class PlayerData : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase {

    public PlayerData() {
    }

    /// <summary>
    /// Sets the four required fields only; Deck stays unflagged, so Write leaves out field 2 until
    /// Deck is assigned.
    /// </summary>
    public PlayerData(int id, int qty, int productType, int productId) : this() {
      this.Id = id;
      this.Qty = qty;
      this.ProductType = productType;
      this.ProductId = productId;
    }

    // Master Data Id
    public int Id { get; set; }

    private int _deck;
    // Deck
    public int Deck {
      get {
        return _deck;
      }
      // Any assignment flags the deck, 0 included, so the flag rather than the value decides
      // whether Write sends it.
      set {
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
    /// Tracks only deck; the other fields have no flag and are always written.
    /// </summary>
    public Isset __isset;

    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      // Each of these turns true when its field arrives with the right type; Deck needs none
      // because it is optional.
      bool isset_id = false;
      bool isset_qty = false;
      bool isset_productType = false;
      bool isset_productId = false;
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        // The Stop marker ends the struct; the checks after the loop run only then.
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            // A known id with an unexpected wire type is skipped, leaving the property as it was
            // and its required flag false.
            if (field.Type == Thrift.Protocol.TType.I32) {
              Id = iprot.ReadI32();
              isset_id = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.I32) {
              // Goes through the setter, so a deck read here is flagged and written again by
              // Write.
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
          // Unknown field ids are skipped.
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // A missing id, qty, productType or productId throws INVALID_DATA; a missing deck does not.
      if (!isset_id)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_qty)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_productType)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_productId)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Writes the fields in id order, with deck only when flagged, then the Stop marker.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("PlayerData");
      oprot.WriteStructBegin(struc);
      // One TField is reused; each field sets its name, type and id before WriteFieldBegin.
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      field.Name = "id";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Id);
      oprot.WriteFieldEnd();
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

    /// <summary>
    /// Deck is printed even when unflagged, showing its current value, 0 if never set.
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("PlayerData(");
      __sb.Append("Id: ");
      __sb.Append(Id);
      __sb.Append(",Deck: ");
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

}
