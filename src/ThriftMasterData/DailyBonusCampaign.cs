/*
 * Holds an optional string title and an integer campaign ID and moves them to and from a Thrift
 * protocol. Setters flag each field in __isset. Write emits only flagged fields, and the title
 * only when it is also non-null. Read sets values through the setters, so the fields it decodes
 * end up flagged.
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
  public partial class DailyBonusCampaign : TAbstractBase, TBase
  {
    private string _title;
    private int _campaignId;

    /// <summary>
    /// Both flags start false and turn on only through the property setters; assigning CampaignId =
    /// 0 still marks it for writing.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool title;
      public bool campaignId;
    }

    public DailyBonusCampaign() {
    }

    public string Title {
      get {
        return _title;
      }
      set {
        __isset.title = true;
        this._title = value;
      }
    }

    public int CampaignId {
      get {
        return _campaignId;
      }
      set {
        __isset.campaignId = true;
        this._campaignId = value;
      }
    }

    /// <summary>
    /// Reads until Stop. A title sent with a non-string wire type, or a campaign ID that is not
    /// I32, is skipped, and that property keeps its earlier value and flag.
    /// </summary>
    public void Read (TProtocol iprot) {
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
            if (field.Type == TType.String) {
              Title = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              CampaignId = iprot.ReadI32();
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
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("DailyBonusCampaign");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // A title set to null is left out even though its flag is on, so the reader sees no field 1
      // and keeps its own Title.
      if (Title != null && __isset.title) {
        field.Name = "title";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Title);
        oprot.WriteFieldEnd();
      }
      if (__isset.campaignId) {
        field.Name = "campaignId";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CampaignId);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
