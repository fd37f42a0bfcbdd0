/*
 * Holds one news text entry with four required fields, Id, NewsId, Key and Text, and converts it
 * to and from a Thrift protocol stream. Read fills the auto-properties as fields arrive in any
 * order and tracks which ones came. Once the struct ends, it rejects the record if any field is
 * absent. Write always emits all four in ID order, and ToString renders them as one line of text.
 */
namespace ThriftMasterData {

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

    /// <summary>
    /// Sets all four properties at once without checking them, so a null Key or Text is stored as
    /// given.
    /// </summary>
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
      // Presence lives in these locals rather than on the object, so each Read starts with nothing
      // marked. Values from an earlier read or a constructor call cannot satisfy the required
      // checks.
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
              // NewsId, like Id, must arrive as I32. For example, an I64 under ID 2 is skipped and
              // the read then throws.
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
            // Unknown IDs are skipped whole and are never counted, so extra fields in the stream
            // do not cause a failure.
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // The checks run only after ReadStructEnd, so the whole struct has been consumed first.
      // Properties that did arrive stay assigned on the object when the exception is thrown. All
      // four cases raise the same INVALID_DATA type, so that type alone does not show which field
      // was missing.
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

    /// <summary>
    /// Builds text such as NewsContent(Id: 1,NewsId: 2,Key: k,Text: t), with no space after the
    /// commas.
    /// </summary>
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

}
