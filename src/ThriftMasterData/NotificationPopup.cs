/*
 * Holds one popup record with three required fields, Id, Title and Description, and converts it to
 * and from a Thrift protocol stream. Read fills the auto-properties as fields arrive in any order
 * and notes each one in a local flag. Once the struct ends, it throws if any field is missing.
 * Write always sends all three in ID order with no presence test, and ToString renders them on one
 * line.
 */
namespace ThriftMasterData {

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

    /// <summary>
    /// Assigns the three values as given. Required fields are enforced only when reading, not here.
    /// </summary>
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
      // These flags are local to each call, so a previously filled object must still receive all
      // three fields in the stream to pass.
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
          // IDs beyond 3 are skipped and never counted, so they neither satisfy nor break the
          // required checks.
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // The checks follow ReadStructEnd, so the stream is fully consumed even for a bad record.
      // For example, a stream with only IDs 1 and 3 sets Id and Description on the object and then
      // throws at the Title check.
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

    /// <summary>
    /// Produces text such as NotificationPopup(Id: 5,Title: a,Description: b).
    /// </summary>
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

}
