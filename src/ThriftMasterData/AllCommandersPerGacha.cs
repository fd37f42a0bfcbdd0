/*
 * Carries two sets of integer ids, Commanders and Featured, through a Thrift protocol. Read fills
 * each one from a Thrift set field, id 1 or 2, replacing the earlier set and raising its __isset
 * flag through the property. Write emits a set only when it is non-null and flagged, then writes
 * the Stop marker.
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
  public partial class AllCommandersPerGacha : TAbstractBase, TBase
  {
    /// <summary>
    /// THashSet keeps each id once, so a duplicate id on the wire collapses into one entry.
    /// </summary>
    private THashSet<int> _commanders;
    private THashSet<int> _featured;

    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool commanders;
      public bool featured;
    }

    public AllCommandersPerGacha() {
    }

    public THashSet<int> Commanders {
      get {
        return _commanders;
      }
      set {
        __isset.commanders = true;
        this._commanders = value;
      }
    }

    public THashSet<int> Featured {
      get {
        return _featured;
      }
      set {
        __isset.featured = true;
        this._featured = value;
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
            if (field.Type == TType.Set) {
              // The old set is replaced, not extended. The number of elements read comes from the
              // set header.
              Commanders = new THashSet<int>();
              TSet _list1 = iprot.ReadSetBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                int _elem3;
                _elem3 = iprot.ReadI32();
                Commanders.Add(_elem3);
              }
              iprot.ReadSetEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            // Featured is read the same way on its own. Nothing here requires its ids to also
            // appear in Commanders.
            if (field.Type == TType.Set) {
              Featured = new THashSet<int>();
              TSet _list4 = iprot.ReadSetBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                int _elem6;
                _elem6 = iprot.ReadI32();
                Featured.Add(_elem6);
              }
              iprot.ReadSetEnd();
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
      TStruct struc = new TStruct("AllCommandersPerGacha");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (Commanders != null && __isset.commanders) {
        field.Name = "commanders";
        field.Type = TType.Set;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        // The header count is taken from the set itself, so it matches the number of elements
        // written after it. A hash set's iteration order is not fixed, so two writes of the same
        // data may list the ids in different orders.
        oprot.WriteSetBegin(new TSet(TType.I32, Commanders.Count));
        foreach (int _iter7 in Commanders)
        {
          oprot.WriteI32(_iter7);
        }
        oprot.WriteSetEnd();
        oprot.WriteFieldEnd();
      }
      if (Featured != null && __isset.featured) {
        field.Name = "featured";
        field.Type = TType.Set;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteSetBegin(new TSet(TType.I32, Featured.Count));
        foreach (int _iter8 in Featured)
        {
          oprot.WriteI32(_iter8);
        }
        oprot.WriteSetEnd();
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
