/*
 * Holds one PvP tier master-data row (an id, a name and a list of icon color ids) and moves it to
 * and from a Thrift protocol. Read walks the incoming fields until the Stop marker. It matches
 * each field by id and wire type and skips anything it does not recognise, then throws if any of
 * the three fields never arrived. Write emits fields 1 to 3 in that order and then a Stop marker,
 * so its output reads back through Read.
 */
namespace ThriftMasterData {

  /// <summary>
  /// PvP Tier reward managing
  /// </summary>
  [System.Serializable]
  public class PvpTier : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase {

    public PvpTier() {
    }

    /// <summary>
    /// Stores the caller's list reference itself, so later changes to that list show up in this
    /// row.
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

    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      // These flags are local, so a Read on a reused object still needs all three fields to appear
      // in this stream.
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
            // A field with the right id but the wrong wire type is skipped, not read; its flag
            // stays false and the check after the loop throws.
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
                // A new list replaces any earlier one, so if field 3 arrives twice only the
                // elements of the last one are kept.
                IconColor = new System.Collections.Generic.List<int>();
                Thrift.Protocol.TList _list10 = iprot.ReadListBegin();
                for( int _i11 = 0; _i11 < _list10.Count; ++_i11)
                {
                  int _elem12 = 0;
                  _elem12 = iprot.ReadI32();
                  IconColor.Add(_elem12);
                }
                iprot.ReadListEnd();
              }
              isset_iconColor = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown field ids are skipped, so a stream carrying extra fields still loads.
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // The checks run only after the whole struct has been consumed, so properties read before a
      // missing field keep their values when this throws.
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
        // IconColor must be non-null here, since its Count is written as the list header before
        // any element.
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
      // Append(object) calls List<int>.ToString, which gives the type name rather than the
      // elements.
      __sb.Append(IconColor);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
