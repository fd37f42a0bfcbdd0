/*
 * Holds an event ID, a tier and a map from race key to a double bonus, all three required on the
 * wire. The properties are plain auto-properties with no presence flags. Read tracks presence in
 * local booleans and throws TProtocolException with INVALID_DATA once the struct ends if any field
 * was missing. Write always emits all three fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ThriftMasterData
{
  [Serializable]
  public partial class EventPvpBoost : TAbstractBase, TBase
  {
    public EventPvpBoost() {
    }

    public int EventId { get; set; }

    public int Tier { get; set; }

    /// <summary>
    /// RaceBonus must be non-null before Write, which reads RaceBonus.Count without a check.
    /// </summary>
    public Dictionary<int, double> RaceBonus { get; set; }

    public void Read (TProtocol iprot) {
      bool isset_eventId = false;
      bool isset_tier = false;
      bool isset_raceBonus = false;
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
              EventId = iprot.ReadI32();
              isset_eventId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              Tier = iprot.ReadI32();
              isset_tier = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Map) {
              // A fresh dictionary replaces any earlier one, so if field 3 is repeated only the
              // last map read is kept.
              RaceBonus = new Dictionary<int, double>();
              TMap _map1 = iprot.ReadMapBegin();
              // Reads Count pairs in order, an I32 key and then a double. With Count 0 the result
              // is an empty but present map, which passes the required check.
              for( int _i2 = 0; _i2 < _map1.Count; ++_i2)
              {
                int _key3;
                double _val4;
                _key3 = iprot.ReadI32();
                _val4 = iprot.ReadDouble();
                // Indexer assignment lets a duplicate key overwrite: the pairs (1, 0.5) then (1,
                // 0.8) leave RaceBonus[1] equal to 0.8.
                RaceBonus[_key3] = _val4;
              }
              iprot.ReadMapEnd();
              isset_raceBonus = true;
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
      // These checks run after ReadStructEnd, so a missing field is reported only after the whole
      // struct is consumed. A field sent with the wrong type was skipped and counts as missing.
      if (!isset_eventId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_tier)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_raceBonus)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("EventPvpBoost");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "eventId";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(EventId);
      oprot.WriteFieldEnd();
      field.Name = "tier";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Tier);
      oprot.WriteFieldEnd();
      field.Name = "raceBonus";
      field.Type = TType.Map;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteMapBegin(new TMap(TType.I32, TType.Double, RaceBonus.Count));
      foreach (int _iter5 in RaceBonus.Keys)
      {
        oprot.WriteI32(_iter5);
        oprot.WriteDouble(RaceBonus[_iter5]);
      }
      oprot.WriteMapEnd();
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
