/*
 * Holds one banner record, five integers and a destination string, and moves it through a Thrift
 * protocol. Each setter raises its __isset flag, and Read sets properties from fields 1 to 6 whose
 * types match. Write emits the flagged fields in id order, so the flags separate a zero that was
 * sent from one that never arrived. GachaId, RegionId and BundleId are separate fields; nothing
 * here ties any of them to Type.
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
  public partial class Banner : TAbstractBase, TBase
  {
    private int _id;
    private int _type;
    private string _destination;
    private int _gachaId;
    private int _regionId;
    private int _bundleId;

    /// <summary>
    /// A public struct field, so callers can set or clear flags directly. That changes what Write
    /// emits without touching the values.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool id;
      public bool type;
      public bool destination;
      public bool gachaId;
      public bool regionId;
      public bool bundleId;
    }

    public Banner() {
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

    public int Type {
      get {
        return _type;
      }
      set {
        __isset.type = true;
        this._type = value;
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

    public int GachaId {
      get {
        return _gachaId;
      }
      set {
        __isset.gachaId = true;
        this._gachaId = value;
      }
    }

    public int RegionId {
      get {
        return _regionId;
      }
      set {
        __isset.regionId = true;
        this._regionId = value;
      }
    }

    public int BundleId {
      get {
        return _bundleId;
      }
      set {
        __isset.bundleId = true;
        this._bundleId = value;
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
              Id = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              // Type is kept as a raw integer, and no range is checked when it is read.
              Type = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              // A string read from the protocol raises the flag. An empty string still counts as a
              // value and is written back.
              Destination = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              GachaId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              RegionId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              BundleId = iprot.ReadI32();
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
      TStruct struc = new TStruct("Banner");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Integer fields are emitted from the flag alone. For example, a banner read with only id 3
      // and gachaId 12 writes back fields 1 and 4 and nothing else.
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      if (__isset.type) {
        field.Name = "type";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Type);
        oprot.WriteFieldEnd();
      }
      // The only field that also checks for null. A flagged null Destination is dropped from the
      // output.
      if (Destination != null && __isset.destination) {
        field.Name = "destination";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Destination);
        oprot.WriteFieldEnd();
      }
      if (__isset.gachaId) {
        field.Name = "gachaId";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GachaId);
        oprot.WriteFieldEnd();
      }
      if (__isset.regionId) {
        field.Name = "regionId";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RegionId);
        oprot.WriteFieldEnd();
      }
      if (__isset.bundleId) {
        field.Name = "bundleId";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BundleId);
        oprot.WriteFieldEnd();
      }
      // The Stop marker closes the field list so the reader's loop ends.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
