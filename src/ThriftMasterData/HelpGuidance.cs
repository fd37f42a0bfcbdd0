/*
 * Holds an int Id and a list of string template IDs, and moves both over a Thrift protocol.
 * Setters raise __isset flags, and Read assigns through them. Write sends the list only when it is
 * flagged and non-null, framed by a header that carries the element type String and the count.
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
  public partial class HelpGuidance : TAbstractBase, TBase
  {
    private List<string> _templateIds;
    private int _id;

    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool templateIds;
      public bool id;
    }

    public HelpGuidance() {
    }

    public List<string> TemplateIds {
      get {
        return _templateIds;
      }
      set {
        __isset.templateIds = true;
        this._templateIds = value;
      }
    }

    public int Id {
      get {
        return _id;
      }
      set {
        __isset.id = true;
        this._id = value;
      }
    }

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
            if (field.Type == TType.List) {
              // Replaces any earlier list with a new one, so repeated reads do not accumulate
              // entries.
              TemplateIds = new List<string>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                string _elem3;
                // Each element is read as a string. The loop runs exactly the number of times
                // given in the header, so with a count of 0 the result is an empty list.
                _elem3 = iprot.ReadString();
                TemplateIds.Add(_elem3);
              }
              iprot.ReadListEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              Id = iprot.ReadI32();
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
      TStruct struc = new TStruct("HelpGuidance");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // A null list is omitted even when its flag is raised, whereas an empty list is written with
      // count 0.
      if (TemplateIds != null && __isset.templateIds) {
        field.Name = "templateIds";
        field.Type = TType.List;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        // The header count is taken from TemplateIds.Count before the loop, and the reader relies
        // on it to know how many strings follow.
        oprot.WriteListBegin(new TList(TType.String, TemplateIds.Count));
        foreach (string _iter4 in TemplateIds)
        {
          oprot.WriteString(_iter4);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      // Id is sent only after being assigned, and an explicit 0 counts as assigned.
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
