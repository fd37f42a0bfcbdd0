/*
 * Holds a set of optional squad restrictions (three lists of 32-bit integers and five boolean
 * requirements) and serializes them over a Thrift protocol. Each setter marks its __isset flag,
 * and Write emits only flagged fields in ID order, with the lists also required to be non-null.
 * Read rebuilds each list element by element from a count-prefixed list header and assigns the
 * booleans directly. It skips any field with an unknown ID or an unexpected wire type. Values
 * absent from the stream keep whatever the instance held before Read.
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
  public partial class SquadRestriction : TAbstractBase, TBase
  {
    private List<int> _requiredRace;
    private List<int> _requiredRarity;
    private List<int> _requiredAffinity;
    private bool _requiresHeroic;
    private bool _requiresQuickStrike;
    private bool _requiresNonQuickStrike;
    private bool _requiresMaxLevel;
    private bool _requiresMaxASC;

    /// <summary>
    /// Flags record which fields were assigned; a list property assigned null is flagged but still
    /// omitted by Write.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool requiredRace;
      public bool requiredRarity;
      public bool requiredAffinity;
      public bool requiresHeroic;
      public bool requiresQuickStrike;
      public bool requiresNonQuickStrike;
      public bool requiresMaxLevel;
      public bool requiresMaxASC;
    }

    public SquadRestriction() {
    }

    /// <summary>
    /// The getter hands out the stored list itself, so a caller that adds to it changes what Write
    /// later sends without touching the flag.
    /// </summary>
    public List<int> RequiredRace {
      get {
        return _requiredRace;
      }
      set {
        __isset.requiredRace = true;
        this._requiredRace = value;
      }
    }

    public List<int> RequiredRarity {
      get {
        return _requiredRarity;
      }
      set {
        __isset.requiredRarity = true;
        this._requiredRarity = value;
      }
    }

    public List<int> RequiredAffinity {
      get {
        return _requiredAffinity;
      }
      set {
        __isset.requiredAffinity = true;
        this._requiredAffinity = value;
      }
    }

    public bool RequiresHeroic {
      get {
        return _requiresHeroic;
      }
      set {
        __isset.requiresHeroic = true;
        this._requiresHeroic = value;
      }
    }

    public bool RequiresQuickStrike {
      get {
        return _requiresQuickStrike;
      }
      set {
        __isset.requiresQuickStrike = true;
        this._requiresQuickStrike = value;
      }
    }

    public bool RequiresNonQuickStrike {
      get {
        return _requiresNonQuickStrike;
      }
      set {
        __isset.requiresNonQuickStrike = true;
        this._requiresNonQuickStrike = value;
      }
    }

    public bool RequiresMaxLevel {
      get {
        return _requiresMaxLevel;
      }
      set {
        __isset.requiresMaxLevel = true;
        this._requiresMaxLevel = value;
      }
    }

    public bool RequiresMaxASC {
      get {
        return _requiresMaxASC;
      }
      set {
        __isset.requiresMaxASC = true;
        this._requiresMaxASC = value;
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
              // A fresh list is assigned before reading, so a second occurrence of ID 1, or a Read
              // on a filled instance, replaces the old list rather than appending to it.
              RequiredRace = new List<int>();
              TList _list1 = iprot.ReadListBegin();
              // The header's Count drives the loop; for example, a header with Count 3 reads
              // exactly three I32 values, and Count 0 leaves an empty but flagged list.
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                int _elem3;
                _elem3 = iprot.ReadI32();
                RequiredRace.Add(_elem3);
              }
              // ReadListEnd must follow the last element so the protocol is positioned at the next
              // field header.
              iprot.ReadListEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              RequiredRarity = new List<int>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                int _elem6;
                _elem6 = iprot.ReadI32();
                RequiredRarity.Add(_elem6);
              }
              iprot.ReadListEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.List) {
              RequiredAffinity = new List<int>();
              TList _list7 = iprot.ReadListBegin();
              for( int _i8 = 0; _i8 < _list7.Count; ++_i8)
              {
                int _elem9;
                _elem9 = iprot.ReadI32();
                RequiredAffinity.Add(_elem9);
              }
              iprot.ReadListEnd();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // The five boolean requirements at IDs 4 to 8 are read independently; nothing here
          // prevents RequiresQuickStrike and RequiresNonQuickStrike from both being true.
          case 4:
            if (field.Type == TType.Bool) {
              RequiresHeroic = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Bool) {
              RequiresQuickStrike = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.Bool) {
              RequiresNonQuickStrike = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.Bool) {
              RequiresMaxLevel = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.Bool) {
              RequiresMaxASC = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs, and IDs 1 to 8 arriving with the wrong wire type, are consumed by Skip so
          // the loop can continue to the next header.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("SquadRestriction");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // The null check comes first so that RequiredRace.Count below is never read from a null
      // list.
      if (RequiredRace != null && __isset.requiredRace) {
        field.Name = "requiredRace";
        field.Type = TType.List;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        // The list header declares I32 elements and the current Count; the foreach must then write
        // exactly that many values, so the list must not change during Write.
        oprot.WriteListBegin(new TList(TType.I32, RequiredRace.Count));
        foreach (int _iter10 in RequiredRace)
        {
          oprot.WriteI32(_iter10);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      // RequiredRarity and RequiredAffinity follow the same rule: an empty list is still written
      // as a list of length 0, while a null one is omitted.
      if (RequiredRarity != null && __isset.requiredRarity) {
        field.Name = "requiredRarity";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.I32, RequiredRarity.Count));
        foreach (int _iter11 in RequiredRarity)
        {
          oprot.WriteI32(_iter11);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if (RequiredAffinity != null && __isset.requiredAffinity) {
        field.Name = "requiredAffinity";
        field.Type = TType.List;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.I32, RequiredAffinity.Count));
        foreach (int _iter12 in RequiredAffinity)
        {
          oprot.WriteI32(_iter12);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      // A flagged false is written as false, so readers can tell an explicit false from an unset
      // requirement.
      if (__isset.requiresHeroic) {
        field.Name = "requiresHeroic";
        field.Type = TType.Bool;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(RequiresHeroic);
        oprot.WriteFieldEnd();
      }
      if (__isset.requiresQuickStrike) {
        field.Name = "requiresQuickStrike";
        field.Type = TType.Bool;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(RequiresQuickStrike);
        oprot.WriteFieldEnd();
      }
      if (__isset.requiresNonQuickStrike) {
        field.Name = "requiresNonQuickStrike";
        field.Type = TType.Bool;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(RequiresNonQuickStrike);
        oprot.WriteFieldEnd();
      }
      if (__isset.requiresMaxLevel) {
        field.Name = "requiresMaxLevel";
        field.Type = TType.Bool;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(RequiresMaxLevel);
        oprot.WriteFieldEnd();
      }
      if (__isset.requiresMaxASC) {
        field.Name = "requiresMaxASC";
        field.Type = TType.Bool;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(RequiresMaxASC);
        oprot.WriteFieldEnd();
      }
      // The stop marker closes the field sequence and is what ends the reading loop in Read.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
