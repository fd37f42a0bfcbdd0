/*
 * Describes one tile entry: a 64-bit tile map id, a tile id, an area position string, an area type
 * and six related tile ids, carried as fields 1 to 10 of a Thrift struct. Every property setter
 * raises the matching isset flag. Read assigns through those setters, and Write walks the flags in
 * field-id order and emits only the fields that were set. Fields absent from the input keep their
 * defaults of 0 or null with their flags false, so a round trip reproduces exactly the fields that
 * arrived.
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
  public partial class TileMap : TAbstractBase, TBase
  {
    /// <summary>
    /// This is the only 64-bit field: it travels as I64, while every other numeric field travels as
    /// I32.
    /// </summary>
    private long _tileMapId;
    private int _tileId;
    private string _areaPos;
    private int _areaType;
    /// <summary>
    /// The six related tile ids sit in fixed slots rather than in a list. A slot left unset can be
    /// told apart from one set to 0 only by its isset flag.
    /// </summary>
    private int _relatedTileId1;
    private int _relatedTileId2;
    private int _relatedTileId3;
    private int _relatedTileId4;
    private int _relatedTileId5;
    private int _relatedTileId6;

    /// <summary>
    /// There is one flag per field. Flags are raised by setters and never lowered, so reading a
    /// second stream into the same instance keeps earlier values for fields the second stream
    /// lacks.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool tileMapId;
      public bool tileId;
      public bool areaPos;
      public bool areaType;
      public bool relatedTileId1;
      public bool relatedTileId2;
      public bool relatedTileId3;
      public bool relatedTileId4;
      public bool relatedTileId5;
      public bool relatedTileId6;
    }

    public TileMap() {
    }

    public long TileMapId {
      get {
        return _tileMapId;
      }
      set {
        __isset.tileMapId = true;
        this._tileMapId = value;
      }
    }

    public int TileId {
      get {
        return _tileId;
      }
      set {
        __isset.tileId = true;
        this._tileId = value;
      }
    }

    public string AreaPos {
      get {
        return _areaPos;
      }
      set {
        __isset.areaPos = true;
        this._areaPos = value;
      }
    }

    public int AreaType {
      get {
        return _areaType;
      }
      set {
        __isset.areaType = true;
        this._areaType = value;
      }
    }

    public int RelatedTileId1 {
      get {
        return _relatedTileId1;
      }
      set {
        __isset.relatedTileId1 = true;
        this._relatedTileId1 = value;
      }
    }

    public int RelatedTileId2 {
      get {
        return _relatedTileId2;
      }
      set {
        __isset.relatedTileId2 = true;
        this._relatedTileId2 = value;
      }
    }

    public int RelatedTileId3 {
      get {
        return _relatedTileId3;
      }
      set {
        __isset.relatedTileId3 = true;
        this._relatedTileId3 = value;
      }
    }

    public int RelatedTileId4 {
      get {
        return _relatedTileId4;
      }
      set {
        __isset.relatedTileId4 = true;
        this._relatedTileId4 = value;
      }
    }

    public int RelatedTileId5 {
      get {
        return _relatedTileId5;
      }
      set {
        __isset.relatedTileId5 = true;
        this._relatedTileId5 = value;
      }
    }

    public int RelatedTileId6 {
      get {
        return _relatedTileId6;
      }
      set {
        __isset.relatedTileId6 = true;
        this._relatedTileId6 = value;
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
            // Field 1 must arrive as I64. A sender that writes it as I32 has it skipped here,
            // which leaves TileMapId at 0 and its flag false.
            if (field.Type == TType.I64) {
              TileMapId = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              TileId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            // AreaPos is kept as the raw string; this class never parses its contents.
            if (field.Type == TType.String) {
              AreaPos = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              AreaType = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // RelatedTileId1 through RelatedTileId6 use field ids 5 through 10, so slot n is field n
          // + 4. For example, RelatedTileId3 is field 7.
          case 5:
            if (field.Type == TType.I32) {
              RelatedTileId1 = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              RelatedTileId2 = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32) {
              RelatedTileId3 = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32) {
              RelatedTileId4 = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.I32) {
              RelatedTileId5 = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.I32) {
              RelatedTileId6 = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            // Ids outside 1 to 10 are skipped together with their whole value, nested data
            // included, so input with extra fields still reads.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("TileMap");
      oprot.WriteStructBegin(struc);
      // The same TField instance is reused, and each block sets its name, type and id afresh
      // before WriteFieldBegin.
      TField field = new TField();
      if (__isset.tileMapId) {
        field.Name = "tileMapId";
        field.Type = TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(TileMapId);
        oprot.WriteFieldEnd();
      }
      if (__isset.tileId) {
        field.Name = "tileId";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(TileId);
        oprot.WriteFieldEnd();
      }
      // AreaPos is the only reference-typed field, so it alone also needs a non-null value. An
      // AreaPos explicitly set to null has its flag raised yet is omitted.
      if (AreaPos != null && __isset.areaPos) {
        field.Name = "areaPos";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(AreaPos);
        oprot.WriteFieldEnd();
      }
      if (__isset.areaType) {
        field.Name = "areaType";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(AreaType);
        oprot.WriteFieldEnd();
      }
      // Each related tile slot is written independently. A map with only RelatedTileId2 set emits
      // field 6 alone, and a reader then sees slot 1 and slots 3 to 6 as unset.
      if (__isset.relatedTileId1) {
        field.Name = "relatedTileId1";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RelatedTileId1);
        oprot.WriteFieldEnd();
      }
      if (__isset.relatedTileId2) {
        field.Name = "relatedTileId2";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RelatedTileId2);
        oprot.WriteFieldEnd();
      }
      if (__isset.relatedTileId3) {
        field.Name = "relatedTileId3";
        field.Type = TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RelatedTileId3);
        oprot.WriteFieldEnd();
      }
      if (__isset.relatedTileId4) {
        field.Name = "relatedTileId4";
        field.Type = TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RelatedTileId4);
        oprot.WriteFieldEnd();
      }
      if (__isset.relatedTileId5) {
        field.Name = "relatedTileId5";
        field.Type = TType.I32;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RelatedTileId5);
        oprot.WriteFieldEnd();
      }
      if (__isset.relatedTileId6) {
        field.Name = "relatedTileId6";
        field.Type = TType.I32;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RelatedTileId6);
        oprot.WriteFieldEnd();
      }
      // The stop marker is always written, even when no flag is set. An empty TileMap therefore
      // still forms a struct that Read finishes on its first field header.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
