/*
 * Holds an integer destination type, four optional strings and a list of integer codes, and moves
 * them to and from a Thrift protocol. Setters flag each field in __isset. Write sends a field only
 * when it is flagged and, for the strings and the list, non-null. Read decodes through the
 * setters. The list is read element by element into a new List<int>, and it is written as a list
 * header with element type I32 and the count, followed by the values.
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
  public partial class DefeatInfo : TAbstractBase, TBase
  {
    private int _destinationType;
    private string _destination;
    private string _imageId;
    private string _name;
    private string _helpText;
    /// <summary>
    /// Holds a reference to the caller's list, so changes made to that list after assignment show
    /// up in the next Write.
    /// </summary>
    private List<int> _defeatTypes;

    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool destinationType;
      public bool destination;
      public bool imageId;
      public bool name;
      public bool helpText;
      public bool defeatTypes;
    }

    public DefeatInfo() {
    }

    public int DestinationType {
      get {
        return _destinationType;
      }
      set {
        __isset.destinationType = true;
        this._destinationType = value;
      }
    }

    public string Destination {
      get {
        return _destination;
      }
      set {
        __isset.destination = true;
        this._destination = value;
      }
    }

    public string ImageId {
      get {
        return _imageId;
      }
      set {
        __isset.imageId = true;
        this._imageId = value;
      }
    }

    public string Name {
      get {
        return _name;
      }
      set {
        __isset.name = true;
        this._name = value;
      }
    }

    public string HelpText {
      get {
        return _helpText;
      }
      set {
        __isset.helpText = true;
        this._helpText = value;
      }
    }

    /// <summary>
    /// The flag is set only when the list is assigned. Adding items to the returned list changes
    /// its contents without touching the flag.
    /// </summary>
    public List<int> DefeatTypes {
      get {
        return _defeatTypes;
      }
      set {
        __isset.defeatTypes = true;
        this._defeatTypes = value;
      }
    }

    /// <summary>
    /// Reads until Stop. Each known ID is decoded only when its wire type matches; otherwise it is
    /// skipped. Fields not in the stream keep their prior values.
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
            if (field.Type == TType.I32) {
              DestinationType = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              Destination = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              ImageId = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String) {
              Name = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.String) {
              HelpText = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.List) {
              // A new list is assigned before reading, so a repeated field 6 replaces the earlier
              // list rather than appending to it. A count of 0 yields an empty, non-null, flagged
              // list.
              DefeatTypes = new List<int>();
              TList _list1 = iprot.ReadListBegin();
              // Reads exactly the count given in the list header, one I32 per element; for a count
              // of 3 the loop runs three times.
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                int _elem3;
                _elem3 = iprot.ReadI32();
                DefeatTypes.Add(_elem3);
              }
              iprot.ReadListEnd();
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
      TStruct struc = new TStruct("DefeatInfo");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.destinationType) {
        field.Name = "destinationType";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(DestinationType);
        oprot.WriteFieldEnd();
      }
      if (Destination != null && __isset.destination) {
        field.Name = "destination";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Destination);
        oprot.WriteFieldEnd();
      }
      if (ImageId != null && __isset.imageId) {
        field.Name = "imageId";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(ImageId);
        oprot.WriteFieldEnd();
      }
      if (Name != null && __isset.name) {
        field.Name = "name";
        field.Type = TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Name);
        oprot.WriteFieldEnd();
      }
      if (HelpText != null && __isset.helpText) {
        field.Name = "helpText";
        field.Type = TType.String;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(HelpText);
        oprot.WriteFieldEnd();
      }
      // A null list, or an unflagged field, means no field 6 on the wire. An empty list is still
      // written as a header with count 0.
      if (DefeatTypes != null && __isset.defeatTypes) {
        field.Name = "defeatTypes";
        field.Type = TType.List;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        // Example: DefeatTypes [2, 7] writes a header (I32, 2), then 2 and 7, then the list end.
        oprot.WriteListBegin(new TList(TType.I32, DefeatTypes.Count));
        foreach (int _iter4 in DefeatTypes)
        {
          oprot.WriteI32(_iter4);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
