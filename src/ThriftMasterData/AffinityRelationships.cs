/*
 * Holds a record of two integers and three doubles and converts it to and from a Thrift protocol
 * stream. Read consumes fields by numeric ID until the stop marker and skips any it does not
 * recognise. It then throws unless all five fields were seen. Write emits all five fields in ID
 * order followed by a stop marker, so its output always passes Read's checks. The wire IDs are 1
 * AffinityId, 2 Affinity1, 3 Affinity0, 4 Affinity3 and 5 Affinity2, so the numeric suffixes do
 * not follow ID order.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Protocol;

namespace ThriftMasterData {
  [Serializable]
  public class AffinityRelationships : TAbstractBase, TBase {
    public AffinityRelationships() {
    }

    /// <summary>
    /// Parameters follow field-ID order (1 to 5), not the numeric suffix of the property names.
    /// </summary>
    public AffinityRelationships(
      int affinityId, 
      int affinity1, 
      double affinity0, 
      double affinity3, 
      double affinity2) : this() {
      this.AffinityId = affinityId;
      this.Affinity1 = affinity1;
      this.Affinity0 = affinity0;
      this.Affinity3 = affinity3;
      this.Affinity2 = affinity2;
    }

    public int AffinityId { get; set; }

    public int Affinity1 { get; set; }

    public double Affinity0 { get; set; }

    public double Affinity3 { get; set; }

    public double Affinity2 { get; set; }

    public void Read (TProtocol iprot)
    {
      // Presence flags are kept separately because a default value such as 0 or 0.0 cannot show
      // whether a field actually arrived.
      bool isset_AffinityId = false;
      bool isset_Affinity1 = false;
      bool isset_Affinity0 = false;
      bool isset_Affinity3 = false;
      bool isset_Affinity2 = false;
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // The stop marker is the only way out of this loop; Write always emits one.
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            // A field with the expected ID but the wrong wire type is skipped, so its flag stays
            // false and the check after the loop throws.
            if (field.Type == TType.I32) {
              AffinityId = iprot.ReadI32();
              isset_AffinityId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              Affinity1 = iprot.ReadI32();
              isset_Affinity1 = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Double) {
              Affinity0 = iprot.ReadDouble();
              isset_Affinity0 = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Double) {
              Affinity3 = iprot.ReadDouble();
              isset_Affinity3 = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Double) {
              Affinity2 = iprot.ReadDouble();
              isset_Affinity2 = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown field IDs are skipped, so data carrying extra fields still reads.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // Properties are assigned as fields arrive, so a failed read leaves this instance partly
      // updated. For example, a stream holding only IDs 1 to 4 sets four properties and then
      // throws INVALID_DATA here.
      if (!isset_AffinityId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_Affinity1)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_Affinity0)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_Affinity3)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_Affinity2)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("AffinityRelationships");
      oprot.WriteStructBegin(struc);
      // One TField instance is reused for all five fields, so its name, type and ID must all be
      // reset before each WriteFieldBegin.
      TField field = new TField();
      field.Name = "affinityId";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(AffinityId);
      oprot.WriteFieldEnd();
      field.Name = "affinity1";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Affinity1);
      oprot.WriteFieldEnd();
      field.Name = "affinity0";
      field.Type = TType.Double;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Affinity0);
      oprot.WriteFieldEnd();
      field.Name = "affinity3";
      field.Type = TType.Double;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Affinity3);
      oprot.WriteFieldEnd();
      field.Name = "affinity2";
      field.Type = TType.Double;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Affinity2);
      oprot.WriteFieldEnd();
      // Without this stop marker, Read on the other side would not know where the struct ends.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Append(double) formats with the current culture, so the decimal separator in this text can
    /// vary by machine.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("AffinityRelationships(");
      __sb.Append("AffinityId: ");
      __sb.Append(AffinityId);
      __sb.Append(",Affinity1: ");
      __sb.Append(Affinity1);
      __sb.Append(",Affinity0: ");
      __sb.Append(Affinity0);
      __sb.Append(",Affinity3: ");
      __sb.Append(Affinity3);
      __sb.Append(",Affinity2: ");
      __sb.Append(Affinity2);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
