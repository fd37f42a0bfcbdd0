/*
 * Thrift struct pairing an integer version with a map from string keys to WarehouseEntry records.
 * Read consumes fields by ID until the Stop marker, skipping unknown IDs or fields of an
 * unexpected type, then rejects data lacking either field; Write emits both fields in ID order
 * followed by Stop, so the two round-trip.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Thrift.Protocol;
using Thrift.Transport;

namespace Tanuki.Warehouse
{
  [Serializable] public class WarehouseIndex : TAbstractBase, TBase
  {
    public WarehouseIndex() {
    }

    public WarehouseIndex(int version, Dictionary<string, WarehouseEntry> index) : this() {
      this.Version = version;
      this.Index = index;
    }

    public int Version { get; set; }

    public Dictionary<string, WarehouseEntry> Index { get; set; }

    /// <summary>
    /// A field whose ID matches but whose wire type differs is skipped and not marked as set, so it
    /// ends in the INVALID_DATA exception below.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      bool isset_version = false;
      bool isset_index = false;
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
              isset_version = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Map) {
              {
                // A fresh dictionary replaces any earlier one, and a duplicate key in the stream
                // overwrites the earlier entry through the indexer instead of throwing.
                Index = new Dictionary<string, WarehouseEntry>();
                TMap _map0 = iprot.ReadMapBegin();
                for( int _i1 = 0; _i1 < _map0.Count; ++_i1)
                {
                  string _key2;
                  WarehouseEntry _val3;
                  _key2 = iprot.ReadString();
                  _val3 = new WarehouseEntry();
                  // Each value is a nested struct read in place, so the stream must hold every key
                  // string immediately followed by its whole entry.
                  _val3.Read(iprot);
                  Index[_key2] = _val3;
                }
                iprot.ReadMapEnd();
              }
              isset_index = true;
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
      if (!isset_version)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_index)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("WarehouseIndex");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "version";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Version);
      oprot.WriteFieldEnd();
      field.Name = "index";
      field.Type = TType.Map;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      // The map header declares string keys, struct values and Index.Count entries; Index must be
      // non-null here or the Count access throws.
      oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, Index.Count));
      foreach (string _iter4 in Index.Keys)
      {
        oprot.WriteString(_iter4);
        Index[_iter4].Write(oprot);
      }
      oprot.WriteMapEnd();
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("WarehouseIndex(");
      __sb.Append("Version: ");
      __sb.Append(Version);
      __sb.Append(",Index: ");
      // This appends the dictionary object itself, so the text shows its type name rather than its
      // entries.
      __sb.Append(Index);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
