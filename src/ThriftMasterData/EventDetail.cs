/*
 * Holds two optional strings, a progress background and a tips URL, and moves them through a
 * Thrift protocol as string fields 1 and 2. Property setters mark each value as present in
 * __isset. Write needs both that flag and a non-null value before it emits a field, and Read
 * restores values through the setters.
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
  public partial class EventDetail : TAbstractBase, TBase
  {
    private string _eventProgressBg;
    private string _eventTipsURL;

    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool eventProgressBg;
      public bool eventTipsURL;
    }

    public EventDetail() {
    }

    public string EventProgressBg {
      get {
        return _eventProgressBg;
      }
      set {
        __isset.eventProgressBg = true;
        this._eventProgressBg = value;
      }
    }

    public string EventTipsURL {
      get {
        return _eventTipsURL;
      }
      set {
        __isset.eventTipsURL = true;
        this._eventTipsURL = value;
      }
    }

    /// <summary>
    /// Loops over field headers until Stop. Unmatched IDs and non-string types are skipped, and
    /// fields missing from the stream keep their earlier values.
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
              EventProgressBg = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              EventTipsURL = iprot.ReadString();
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
      TStruct struc = new TStruct("EventDetail");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // The flag stays true after null is assigned, so this null test is what leaves such a field
      // out of the output.
      if (EventProgressBg != null && __isset.eventProgressBg) {
        field.Name = "eventProgressBg";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(EventProgressBg);
        oprot.WriteFieldEnd();
      }
      // Field 2 does not depend on field 1; either, both or neither may appear.
      if (EventTipsURL != null && __isset.eventTipsURL) {
        field.Name = "eventTipsURL";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(EventTipsURL);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
