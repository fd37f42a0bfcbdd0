/*
 * Holds a single optional string, Icon, and moves it to and from a Thrift stream. The setter marks
 * the field in __isset. Read assigns through the setter when field 1 arrives as a String. Write
 * emits the field only if it is marked and non-null, otherwise just the Stop marker.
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
  public partial class ResearchEffect : TAbstractBase, TBase
  {
    private string _icon;

    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool icon;
    }

    public ResearchEffect() {
    }

    public string Icon {
      get {
        return _icon;
      }
      set {
        __isset.icon = true;
        this._icon = value;
      }
    }

    /// <summary>
    /// Field 1 is stored only when its wire type is String; a different type or any other ID is
    /// skipped, leaving Icon as it was.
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
              Icon = iprot.ReadString();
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
      TStruct struc = new TStruct("ResearchEffect");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Both checks are needed: the flag may be true after Icon = null, and WriteString is then
      // never reached.
      if (Icon != null && __isset.icon) {
        field.Name = "icon";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Icon);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
