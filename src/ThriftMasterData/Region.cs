/*
 * Holds a region's integer id and world id, a list of ints, a name string and a list of longs, and
 * serializes them through Thrift. Each setter marks its field in __isset. Read fills fields
 * through the setters, so decoded ones are marked. Write emits a field only when it is marked and,
 * for the lists and the string, also non-null. Fields are numbered 1 to 5, and Read and Write must
 * keep the same ID and wire type per field or data will be skipped on decode.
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
  public partial class Region : TAbstractBase, TBase
  {
    private int _id;
    private int _worldId;
    private List<int> _unlockedBy;
    private string _regionName;
    private List<long> _defaultStages;

    /// <summary>
    /// Assigning null to a reference property still raises its flag, but Write's null check keeps
    /// such a field out of the output.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool id;
      public bool worldId;
      public bool unlockedBy;
      public bool regionName;
      public bool defaultStages;
    }

    public Region() {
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

    public int WorldId {
      get {
        return _worldId;
      }
      set {
        __isset.worldId = true;
        this._worldId = value;
      }
    }

    public List<int> UnlockedBy {
      get {
        return _unlockedBy;
      }
      set {
        __isset.unlockedBy = true;
        this._unlockedBy = value;
      }
    }

    public string RegionName {
      get {
        return _regionName;
      }
      set {
        __isset.regionName = true;
        this._regionName = value;
      }
    }

    public List<long> DefaultStages {
      get {
        return _defaultStages;
      }
      set {
        __isset.defaultStages = true;
        this._defaultStages = value;
      }
    }

    /// <summary>
    /// Reads until Stop. A field is accepted only when its ID and wire type match (1 and 2 I32, 3
    /// and 5 List, 4 String); anything else is skipped. Fields missing from the input keep their
    /// previous values.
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
              Id = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              WorldId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            // A new list replaces any earlier one rather than being appended to, so a Region read
            // twice holds only the second list.
            if (field.Type == TType.List) {
              UnlockedBy = new List<int>();
              TList _list1 = iprot.ReadListBegin();
              // Count elements are read as I32; for example, a header with count 2 followed by 4
              // and 9 yields [4, 9], and a count of 0 yields an empty but non-null list.
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                int _elem3;
                _elem3 = iprot.ReadI32();
                UnlockedBy.Add(_elem3);
              }
              iprot.ReadListEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String) {
              RegionName = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.List) {
              // Mirrors field 3 but with 64-bit elements, and likewise replaces the previous list.
              DefaultStages = new List<long>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                long _elem6;
                _elem6 = iprot.ReadI64();
                DefaultStages.Add(_elem6);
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
      TStruct struc = new TStruct("Region");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      if (__isset.worldId) {
        field.Name = "worldId";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(WorldId);
        oprot.WriteFieldEnd();
      }
      // The list header carries element type I32 and the current Count, then each element follows
      // in list order; an empty list still writes a header with count 0.
      if (UnlockedBy != null && __isset.unlockedBy) {
        field.Name = "unlockedBy";
        field.Type = TType.List;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.I32, UnlockedBy.Count));
        foreach (int _iter7 in UnlockedBy)
        {
          oprot.WriteI32(_iter7);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if (RegionName != null && __isset.regionName) {
        field.Name = "regionName";
        field.Type = TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(RegionName);
        oprot.WriteFieldEnd();
      }
      // Elements are written as I64, matching the ReadI64 loop in Read, so stage values beyond the
      // 32-bit range survive a round trip.
      if (DefaultStages != null && __isset.defaultStages) {
        field.Name = "defaultStages";
        field.Type = TType.List;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.I64, DefaultStages.Count));
        foreach (long _iter8 in DefaultStages)
        {
          oprot.WriteI64(_iter8);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
