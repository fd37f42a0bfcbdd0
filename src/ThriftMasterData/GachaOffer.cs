/*
 * Defines a gacha offer record that converts to and from the Thrift wire format through a
 * TProtocol. It has nineteen required fields with IDs 1 to 19, which are plain properties, and six
 * optional fields with IDs 20 to 25, whose setters also raise a matching flag in the public
 * __isset struct. Read walks the incoming fields by numeric ID and assigns them through the
 * properties, so optional values read from the wire are flagged as present. After the struct ends,
 * Read throws if any required field was not seen. Write emits every required field and only those
 * optional fields whose flag is set. ToString prints all 25 values whether or not they are set.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ThriftMasterData
{
  /// <summary>
  /// Serializable, and its fields and properties follow the same numbering that Read and Write use
  /// on the wire.
  /// </summary>
  [Serializable]
  public class GachaOffer : TAbstractBase, TBase {

    /// <summary>
    /// Leaves every property at its type default and every __isset flag false. The full constructor
    /// chains here through this().
    /// </summary>
    public GachaOffer() {
    }

    /// <summary>
    /// Assigns only the nineteen required values. The six optional properties stay unassigned with
    /// their flags false, so Write omits them until a caller sets them.
    /// </summary>
    public GachaOffer(int id, int gachaWeightId, string name, int gachaId, int paymentType, int currencyId, int price, int spinCount, int maxBatchOfferClaim, int offerClaimLimit, int offerClaimLimitType, int nextOfferId, int displayOrder, int priority, int startAt, int endAt, int expireAt, int startHour, int endHour) : this() {
      this.Id = id;
      this.GachaWeightId = gachaWeightId;
      this.Name = name;
      this.GachaId = gachaId;
      this.PaymentType = paymentType;
      this.CurrencyId = currencyId;
      this.Price = price;
      this.SpinCount = spinCount;
      this.MaxBatchOfferClaim = maxBatchOfferClaim;
      this.OfferClaimLimit = offerClaimLimit;
      this.OfferClaimLimitType = offerClaimLimitType;
      this.NextOfferId = nextOfferId;
      this.DisplayOrder = displayOrder;
      this.Priority = priority;
      this.StartAt = startAt;
      this.EndAt = endAt;
      this.ExpireAt = expireAt;
      this.StartHour = startHour;
      this.EndHour = endHour;
    }

    /// <summary>
    /// Required properties have no presence flag. Write emits them on every call, so a value never
    /// assigned goes out as 0, which a reader cannot tell apart from a real 0.
    /// </summary>
    public int Id { get; set; }

    public int GachaWeightId { get; set; }

    /// <summary>
    /// The only required string. The constructor and Read do not check it for null, and Write
    /// passes it to WriteString as it is.
    /// </summary>
    public string Name { get; set; }

    public int GachaId { get; set; }

    public int PaymentType { get; set; }

    public int CurrencyId { get; set; }

    public int Price { get; set; }

    public int SpinCount { get; set; }

    public int MaxBatchOfferClaim { get; set; }

    public int OfferClaimLimit { get; set; }

    public int OfferClaimLimitType { get; set; }

    public int NextOfferId { get; set; }

    public int DisplayOrder { get; set; }

    public int Priority { get; set; }

    public int StartAt { get; set; }

    public int EndAt { get; set; }

    public int ExpireAt { get; set; }

    public int StartHour { get; set; }

    public int EndHour { get; set; }

    /// <summary>
    /// Backing field for an optional string. The setter raises __isset.templateName even when the
    /// value is null, but Write also checks for null, so a null value is still left off the wire.
    /// </summary>
    private string _templateName;
    public string TemplateName {
      get {
        return _templateName;
      }
      set {
        __isset.templateName = true;
        this._templateName = value;
      }
    }

    /// <summary>
    /// Same pattern as TemplateName: the flag is raised on every assignment, and Write needs both
    /// the flag and a non-null value to emit field 21.
    /// </summary>
    private string _prefabFilepath;
    public string PrefabFilepath {
      get {
        return _prefabFilepath;
      }
      set {
        __isset.prefabFilepath = true;
        this._prefabFilepath = value;
      }
    }

    /// <summary>
    /// Assigning false still raises __isset.primary, so Write then sends an explicit false. A
    /// Primary that was never assigned is not sent at all.
    /// </summary>
    private bool _primary;
    public bool Primary {
      get {
        return _primary;
      }
      set {
        __isset.primary = true;
        this._primary = value;
      }
    }

    /// <summary>
    /// For the three secondary int fields, presence depends only on the flag. Assigning 0 marks the
    /// field as present, and Write sends the 0.
    /// </summary>
    private int _secondaryPaymentType;
    public int SecondaryPaymentType {
      get {
        return _secondaryPaymentType;
      }
      set {
        __isset.secondaryPaymentType = true;
        this._secondaryPaymentType = value;
      }
    }

    /// <summary>
    /// Same as SecondaryPaymentType: any assignment, including 0, raises
    /// __isset.secondaryCurrencyId.
    /// </summary>
    private int _secondaryCurrencyId;
    public int SecondaryCurrencyId {
      get {
        return _secondaryCurrencyId;
      }
      set {
        __isset.secondaryCurrencyId = true;
        this._secondaryCurrencyId = value;
      }
    }

    /// <summary>
    /// Same as SecondaryPaymentType: any assignment, including 0, raises __isset.secondaryPrice.
    /// </summary>
    private int _secondaryPrice;
    public int SecondaryPrice {
      get {
        return _secondaryPrice;
      }
      set {
        __isset.secondaryPrice = true;
        this._secondaryPrice = value;
      }
    }

    /// <summary>
    /// A public field rather than a property, so a caller can write offer.__isset.primary = false
    /// to change the flag in place. Clearing a flag this way keeps the stored value but stops Write
    /// from emitting it.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      /// <summary>
      /// One flag per optional field, set only by the matching property setter or by direct
      /// assignment. Nothing in this class ever clears a flag.
      /// </summary>
      public bool templateName;
      public bool prefabFilepath;
      public bool primary;
      public bool secondaryPaymentType;
      public bool secondaryCurrencyId;
      public bool secondaryPrice;
    }

    /// <summary>
    /// Fills this instance from the protocol. Values are assigned as they arrive, so if a later
    /// check throws, the instance is left partly updated with whatever was read before the failure.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      // Local flags, one for each required field. They last only for this call and are not stored
      // on the instance, so a second Read on the same object has to see every required field
      // again.
      bool isset_id = false;
      bool isset_gachaWeightId = false;
      bool isset_name = false;
      bool isset_gachaId = false;
      bool isset_paymentType = false;
      bool isset_currencyId = false;
      bool isset_price = false;
      bool isset_spinCount = false;
      bool isset_maxBatchOfferClaim = false;
      bool isset_offerClaimLimit = false;
      bool isset_offerClaimLimitType = false;
      bool isset_nextOfferId = false;
      bool isset_displayOrder = false;
      bool isset_priority = false;
      bool isset_startAt = false;
      bool isset_endAt = false;
      bool isset_expireAt = false;
      bool isset_startHour = false;
      bool isset_endHour = false;
      TField field;
      // ReadStructBegin must come before the first ReadFieldBegin, and ReadStructEnd must come
      // after the Stop marker, or the protocol state falls out of step.
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // The Stop marker is the only way out of the loop. Write produces it with WriteFieldStop.
        if (field.Type == TType.Stop) { 
          break;
        }
        // Fields are matched by numeric ID alone, and arrival order does not matter. If an ID
        // repeats, the later value overwrites the earlier one.
        switch (field.ID)
        {
          case 1:
            // A field whose type does not match is skipped instead of converted. For example, if
            // ID 1 arrives as a String, it is skipped, isset_id stays false, and Read throws after
            // the loop.
            if (field.Type == TType.I32) {
              Id = iprot.ReadI32();
              isset_id = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              GachaWeightId = iprot.ReadI32();
              isset_gachaWeightId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              // ReadString yields the field's string value, and receiving it is what satisfies the
              // required-name check.
              Name = iprot.ReadString();
              isset_name = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              GachaId = iprot.ReadI32();
              isset_gachaId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              PaymentType = iprot.ReadI32();
              isset_paymentType = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              CurrencyId = iprot.ReadI32();
              isset_currencyId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32) {
              Price = iprot.ReadI32();
              isset_price = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32) {
              SpinCount = iprot.ReadI32();
              isset_spinCount = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.I32) {
              MaxBatchOfferClaim = iprot.ReadI32();
              isset_maxBatchOfferClaim = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.I32) {
              OfferClaimLimit = iprot.ReadI32();
              isset_offerClaimLimit = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.I32) {
              OfferClaimLimitType = iprot.ReadI32();
              isset_offerClaimLimitType = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.I32) {
              NextOfferId = iprot.ReadI32();
              isset_nextOfferId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.I32) {
              DisplayOrder = iprot.ReadI32();
              isset_displayOrder = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.I32) {
              Priority = iprot.ReadI32();
              isset_priority = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == TType.I32) {
              StartAt = iprot.ReadI32();
              isset_startAt = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == TType.I32) {
              EndAt = iprot.ReadI32();
              isset_endAt = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 17:
            if (field.Type == TType.I32) {
              ExpireAt = iprot.ReadI32();
              isset_expireAt = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 18:
            if (field.Type == TType.I32) {
              StartHour = iprot.ReadI32();
              isset_startHour = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 19:
            if (field.Type == TType.I32) {
              EndHour = iprot.ReadI32();
              isset_endHour = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Optional fields get no local flag. Assigning through the property raises the
          // instance's __isset flag, so a value read here is sent again by a later Write.
          case 20:
            if (field.Type == TType.String) {
              TemplateName = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 21:
            if (field.Type == TType.String) {
              PrefabFilepath = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 22:
            // The one boolean field. Like the other optional fields, a type mismatch simply leaves
            // the property and its flag unchanged.
            if (field.Type == TType.Bool) {
              Primary = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 23:
            if (field.Type == TType.I32) {
              SecondaryPaymentType = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 24:
            if (field.Type == TType.I32) {
              SecondaryCurrencyId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 25:
            if (field.Type == TType.I32) {
              SecondaryPrice = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are consumed and dropped, so a struct carrying extra fields still parses.
          // Those extra fields are lost on a later Write.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // ReadFieldEnd runs for every field, whether it was matched, skipped or unknown, which
        // keeps field framing balanced.
        iprot.ReadFieldEnd();
      }
      // The struct is fully consumed before validation starts, so when an exception is thrown, the
      // protocol is already positioned after this struct.
      iprot.ReadStructEnd();
      // Checks run in field order and all throw the same INVALID_DATA code, so the exception does
      // not say which required field was missing.
      if (!isset_id)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_gachaWeightId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_name)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_gachaId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_paymentType)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_currencyId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_price)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_spinCount)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_maxBatchOfferClaim)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_offerClaimLimit)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_offerClaimLimitType)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_nextOfferId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_displayOrder)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_priority)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_startAt)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_endAt)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_expireAt)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_startHour)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_endHour)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Writes the fields in ascending ID order: required fields 1 to 19 first, then any flagged
    /// optional fields from 20 to 25, then the Stop marker.
    /// </summary>
    public void Write(TProtocol oprot) {
      // Takes the struct name used in the begin-struct call from the class name.
      TStruct struc = new TStruct("GachaOffer");
      oprot.WriteStructBegin(struc);
      // One TField is reused for every field. Name, Type and ID are all overwritten before each
      // WriteFieldBegin, so none of them carries over from the previous field.
      TField field = new TField();
      field.Name = "id";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // Required values are written with no presence check. The Type given here must match the
      // type Read expects for the same ID, or Read will skip the field.
      oprot.WriteI32(Id);
      oprot.WriteFieldEnd();
      field.Name = "gachaWeightId";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(GachaWeightId);
      oprot.WriteFieldEnd();
      field.Name = "name";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      // Name is written with TType.String, matching the String check in Read's case 3.
      oprot.WriteString(Name);
      oprot.WriteFieldEnd();
      field.Name = "gachaId";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(GachaId);
      oprot.WriteFieldEnd();
      field.Name = "paymentType";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(PaymentType);
      oprot.WriteFieldEnd();
      field.Name = "currencyId";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(CurrencyId);
      oprot.WriteFieldEnd();
      field.Name = "price";
      field.Type = TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Price);
      oprot.WriteFieldEnd();
      field.Name = "spinCount";
      field.Type = TType.I32;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(SpinCount);
      oprot.WriteFieldEnd();
      field.Name = "maxBatchOfferClaim";
      field.Type = TType.I32;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(MaxBatchOfferClaim);
      oprot.WriteFieldEnd();
      field.Name = "offerClaimLimit";
      field.Type = TType.I32;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(OfferClaimLimit);
      oprot.WriteFieldEnd();
      field.Name = "offerClaimLimitType";
      field.Type = TType.I32;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(OfferClaimLimitType);
      oprot.WriteFieldEnd();
      field.Name = "nextOfferId";
      field.Type = TType.I32;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(NextOfferId);
      oprot.WriteFieldEnd();
      field.Name = "displayOrder";
      field.Type = TType.I32;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(DisplayOrder);
      oprot.WriteFieldEnd();
      field.Name = "priority";
      field.Type = TType.I32;
      field.ID = 14;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Priority);
      oprot.WriteFieldEnd();
      field.Name = "startAt";
      field.Type = TType.I32;
      field.ID = 15;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(StartAt);
      oprot.WriteFieldEnd();
      field.Name = "endAt";
      field.Type = TType.I32;
      field.ID = 16;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(EndAt);
      oprot.WriteFieldEnd();
      field.Name = "expireAt";
      field.Type = TType.I32;
      field.ID = 17;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(ExpireAt);
      oprot.WriteFieldEnd();
      field.Name = "startHour";
      field.Type = TType.I32;
      field.ID = 18;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(StartHour);
      oprot.WriteFieldEnd();
      field.Name = "endHour";
      field.Type = TType.I32;
      field.ID = 19;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(EndHour);
      oprot.WriteFieldEnd();
      // A string field needs both a non-null value and a raised flag. With the flag raised and a
      // null value, field 20 is left out entirely rather than written empty.
      if (TemplateName != null && __isset.templateName) {
        field.Name = "templateName";
        field.Type = TType.String;
        field.ID = 20;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(TemplateName);
        oprot.WriteFieldEnd();
      }
      // Same double check as field 20, applied to field 21.
      if (PrefabFilepath != null && __isset.prefabFilepath) {
        field.Name = "prefabFilepath";
        field.Type = TType.String;
        field.ID = 21;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(PrefabFilepath);
        oprot.WriteFieldEnd();
      }
      // Non-string optional fields are gated by their flag alone, because a bool or int cannot be
      // null.
      if (__isset.primary) {
        field.Name = "primary";
        field.Type = TType.Bool;
        field.ID = 22;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Primary);
        oprot.WriteFieldEnd();
      }
      // An explicitly assigned 0 is written here, because the flag, not the value, decides
      // presence.
      if (__isset.secondaryPaymentType) {
        field.Name = "secondaryPaymentType";
        field.Type = TType.I32;
        field.ID = 23;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(SecondaryPaymentType);
        oprot.WriteFieldEnd();
      }
      // Gated by __isset.secondaryCurrencyId alone, the same as field 23.
      if (__isset.secondaryCurrencyId) {
        field.Name = "secondaryCurrencyId";
        field.Type = TType.I32;
        field.ID = 24;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(SecondaryCurrencyId);
        oprot.WriteFieldEnd();
      }
      // Gated by __isset.secondaryPrice alone. Field 25 is the last optional field before the Stop
      // marker.
      if (__isset.secondaryPrice) {
        field.Name = "secondaryPrice";
        field.Type = TType.I32;
        field.ID = 25;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(SecondaryPrice);
        oprot.WriteFieldEnd();
      }
      // The Stop marker ends Read's loop on the other side. Without it, a reader would keep
      // reading the bytes that follow as more fields.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints all 25 values in field order, including optional ones with their flags false, so an
    /// unset SecondaryPrice and an explicit 0 look the same. A null string appends nothing, and
    /// bools print as True or False.
    /// </summary>
    public override string ToString() {
      // Output starts like "GachaOffer(Id: 5,GachaWeightId: 2,Name: ..." with no space after each
      // comma, and ends with a closing parenthesis.
      StringBuilder __sb = new StringBuilder("GachaOffer(");
      __sb.Append("Id: ");
      __sb.Append(Id);
      __sb.Append(",GachaWeightId: ");
      __sb.Append(GachaWeightId);
      __sb.Append(",Name: ");
      __sb.Append(Name);
      __sb.Append(",GachaId: ");
      __sb.Append(GachaId);
      __sb.Append(",PaymentType: ");
      __sb.Append(PaymentType);
      __sb.Append(",CurrencyId: ");
      __sb.Append(CurrencyId);
      __sb.Append(",Price: ");
      __sb.Append(Price);
      __sb.Append(",SpinCount: ");
      __sb.Append(SpinCount);
      __sb.Append(",MaxBatchOfferClaim: ");
      __sb.Append(MaxBatchOfferClaim);
      __sb.Append(",OfferClaimLimit: ");
      __sb.Append(OfferClaimLimit);
      __sb.Append(",OfferClaimLimitType: ");
      __sb.Append(OfferClaimLimitType);
      __sb.Append(",NextOfferId: ");
      __sb.Append(NextOfferId);
      __sb.Append(",DisplayOrder: ");
      __sb.Append(DisplayOrder);
      __sb.Append(",Priority: ");
      __sb.Append(Priority);
      __sb.Append(",StartAt: ");
      __sb.Append(StartAt);
      __sb.Append(",EndAt: ");
      __sb.Append(EndAt);
      __sb.Append(",ExpireAt: ");
      __sb.Append(ExpireAt);
      __sb.Append(",StartHour: ");
      __sb.Append(StartHour);
      __sb.Append(",EndHour: ");
      __sb.Append(EndHour);
      __sb.Append(",TemplateName: ");
      __sb.Append(TemplateName);
      __sb.Append(",PrefabFilepath: ");
      __sb.Append(PrefabFilepath);
      __sb.Append(",Primary: ");
      __sb.Append(Primary);
      __sb.Append(",SecondaryPaymentType: ");
      __sb.Append(SecondaryPaymentType);
      __sb.Append(",SecondaryCurrencyId: ");
      __sb.Append(SecondaryCurrencyId);
      __sb.Append(",SecondaryPrice: ");
      __sb.Append(SecondaryPrice);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
