/*
 * Carries a material's id and its gold price as a Thrift struct that can be written to and read
 * back from a Thrift protocol. Write always emits both values as 32-bit integers with field ids 1
 * and 2. Read accepts the fields in any order, skips any it does not recognise, and throws if
 * either one is missing.
 */
namespace ThriftMasterData {

  /// <summary>
  /// Material Price
  /// </summary>
  [System.Serializable]
  public class MaterialPrice : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase {

    public MaterialPrice() {
    }

    /// <summary>
    /// Sets both values, which Read treats as required.
    /// </summary>
    public MaterialPrice(int materialId, int goldPrice) : this() {
      this.MaterialId = materialId;
      this.GoldPrice = goldPrice;
    }

    // MaterialId
    public int MaterialId { get; set; }

    // Gold Price
    public int GoldPrice { get; set; }

    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      // These flags record which required fields arrived, because the int values themselves cannot
      // show this: 0 is a legal id or price.
      bool isset_materialId = false;
      bool isset_goldPrice = false;
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        // A Stop marker ends the struct, and this is the loop's only exit.
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == Thrift.Protocol.TType.I32) {
              MaterialId = iprot.ReadI32();
              isset_materialId = true;
            } else { 
              // A known id with the wrong type is skipped and its flag stays false, so Read throws
              // once the struct has been consumed.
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
          // Unknown ids are skipped, so fields this class does not define are tolerated.
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // These checks run after ReadStructEnd, so a missing field fails only after the whole struct
      // has been read, and any field already read keeps its value.
      if (!isset_materialId)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_goldPrice)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
    }

    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("MaterialPrice");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      field.Name = "materialId";
      field.Type = Thrift.Protocol.TType.I32;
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
      // Read's loop needs this Stop marker to terminate.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// For example, id 5 and price 120 give "MaterialPrice(MaterialId: 5,GoldPrice: 120)".
    /// </summary>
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

}
