/*
 * Holds two integers, PathId and ChestPathId, and moves them to and from a Thrift protocol stream.
 * Each property setter raises its flag in __isset. Read assigns through those setters, so decoded
 * values get flagged as well. Write emits only flagged values, so an object read from a stream
 * writes back the same fields it received. A new instance has no flags set and writes an empty
 * struct holding only the Stop marker.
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
  public partial class RaidBossAssetDefinition : TAbstractBase, TBase
  {
    private int _pathId;
    private int _chestPathId;

    /// <summary>
    /// Flags start false and only the property setters raise them; nothing here clears them, so a
    /// value once assigned is always written.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool pathId;
      public bool chestPathId;
    }

    public RaidBossAssetDefinition() {
    }

    public int PathId {
      get {
        return _pathId;
      }
      set {
        __isset.pathId = true;
        this._pathId = value;
      }
    }

    public int ChestPathId {
      get {
        return _chestPathId;
      }
      set {
        __isset.chestPathId = true;
        this._chestPathId = value;
      }
    }

    /// <summary>
    /// Loops until the Stop marker. IDs 1 and 2 are taken only when the wire type is I32; other
    /// types and unknown IDs are skipped. Fields absent from the stream keep their current value
    /// and flag.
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
              PathId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              ChestPathId = iprot.ReadI32();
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
      TStruct struc = new TStruct("RaidBossAssetDefinition");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // The flag, not the value, decides, so an assigned 0 is still written.
      if (__isset.pathId) {
        field.Name = "pathId";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(PathId);
        oprot.WriteFieldEnd();
      }
      if (__isset.chestPathId) {
        field.Name = "chestPathId";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ChestPathId);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
