/*
 * Holds one optional string, Google, and moves it to and from a Thrift stream. The setter marks
 * the field in __isset. Read assigns through the setter when field 1 arrives as a String, and
 * skips everything else. Write emits the field only when it is marked and non-null.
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
  public partial class SocialAchievement : TAbstractBase, TBase
  {
    private string _google;

    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool google;
    }

    public SocialAchievement() {
    }

    public string Google {
      get {
        return _google;
      }
      set {
        __isset.google = true;
        this._google = value;
      }
    }

    /// <summary>
    /// Field 1 is stored only with wire type String. Other types and IDs are skipped, and if the
    /// field is missing, Google keeps its value.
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
              Google = iprot.ReadString();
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
      TStruct struc = new TStruct("SocialAchievement");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Assigning null raises the flag, but this null check still keeps WriteString from being
      // called.
      if (Google != null && __isset.google) {
        field.Name = "google";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Google);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
