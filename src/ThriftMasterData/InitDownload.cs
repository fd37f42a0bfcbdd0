/*
 * Holds an integer version, a list of integer character entries and a string title, and reads or
 * writes them as a Thrift struct with field ids 1, 2 and 3. Each setter raises a flag in __isset.
 * Read assigns through the setters, and Write emits only flagged fields, skipping reference fields
 * that are null. The list travels as a Thrift list header (element type and count) followed by
 * that many 32-bit values.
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
  public partial class InitDownload : TAbstractBase, TBase
  {
    private int _version;
    private List<int> _characters;
    private string _title;

    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool version;
      public bool characters;
      public bool title;
    }

    public InitDownload() {
    }

    public int Version {
      get {
        return _version;
      }
      set {
        __isset.version = true;
        this._version = value;
      }
    }

    public List<int> Characters {
      get {
        return _characters;
      }
      set {
        __isset.characters = true;
        this._characters = value;
      }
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
            if (field.Type == TType.I32) {
              Version = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              // A fresh list replaces any earlier one, so if field 2 appears twice, only the
              // elements of the last occurrence are kept.
              Characters = new List<int>();
              TList _list1 = iprot.ReadListBegin();
              // The loop count comes from the list header: for a header announcing 3 elements,
              // exactly three ReadI32 calls run before ReadListEnd.
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                int _elem3;
                _elem3 = iprot.ReadI32();
                Characters.Add(_elem3);
              }
              iprot.ReadListEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              Title = iprot.ReadString();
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
      TStruct struc = new TStruct("InitDownload");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Version is written whenever flagged, including a value of 0 that was set explicitly.
      if (__isset.version) {
        field.Name = "version";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Version);
        oprot.WriteFieldEnd();
      }
      if (Characters != null && __isset.characters) {
        field.Name = "characters";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        // The header count is taken from Characters.Count before iterating. An empty list still
        // writes a header with count 0 and no elements.
        oprot.WriteListBegin(new TList(TType.I32, Characters.Count));
        foreach (int _iter4 in Characters)
        {
          oprot.WriteI32(_iter4);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      // A Title assigned null keeps its flag raised, yet it is left off the wire.
      if (Title != null && __isset.title) {
        field.Name = "title";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Title);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
