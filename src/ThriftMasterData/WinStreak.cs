/*
 * Carries one required double, Multiplier, as Thrift field 1. Write always emits it, and Read
 * fills it from the stream and rejects a struct that lacks it.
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
  public partial class WinStreak : TAbstractBase, TBase
  {
    public WinStreak() {
    }

    public double Multiplier { get; set; }

    public void Read (TProtocol iprot) {
      // Tracks field 1 in a local, since a Multiplier of 0.0 can't be told apart from one that was
      // never read.
      bool isset_multiplier = false;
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
            // A field 1 of another wire type is skipped, not converted, and leaves
            // isset_multiplier false, so the check after the loop throws.
            if (field.Type == TType.Double) {
              Multiplier = iprot.ReadDouble();
              isset_multiplier = true;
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
      // The check runs after ReadStructEnd, so the whole struct is consumed first; a missing field
      // 1 then raises TProtocolException INVALID_DATA.
      if (!isset_multiplier)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("WinStreak");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "multiplier";
      field.Type = TType.Double;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Multiplier);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
