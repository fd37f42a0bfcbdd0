/*
 * Carries ten 32-bit enemy stats, paired as a minimum and a growth amount for HP, attack, defense,
 * wisdom and experience, and converts them to and from a Thrift protocol. Every property setter
 * also raises the matching flag in __isset, and that flag alone decides whether Write emits the
 * field. So a stat of 0 that was assigned is still sent, while one never assigned is left out.
 * Read assigns through the same setters, so after reading, the flags show exactly which IDs from 1
 * to 10 appeared in the stream.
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
  public partial class EnemyClass : TAbstractBase, TBase
  {
    /// <summary>
    /// Backing fields start at 0; the paired Isset flag, not the value, tells whether a stat was
    /// supplied.
    /// </summary>
    private int _minHP;
    private int _growthHP;
    private int _minAttack;
    private int _growthAttack;
    private int _minDefense;
    private int _growthDefense;
    private int _minWisdom;
    private int _growthWisdom;
    private int _minExp;
    private int _growthExp;

    /// <summary>
    /// This is public and mutable: clearing a flag here hides the field from Write without touching
    /// its value.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool minHP;
      public bool growthHP;
      public bool minAttack;
      public bool growthAttack;
      public bool minDefense;
      public bool growthDefense;
      public bool minWisdom;
      public bool growthWisdom;
      public bool minExp;
      public bool growthExp;
    }

    public EnemyClass() {
    }

    /// <summary>
    /// Writing this property, even with its current value, marks the stat as present.
    /// </summary>
    public int MinHP {
      get {
        return _minHP;
      }
      set {
        // The flag is raised before the value is stored, and both happen on every assignment,
        // including those made by Read.
        __isset.minHP = true;
        this._minHP = value;
      }
    }

    public int GrowthHP {
      get {
        return _growthHP;
      }
      set {
        __isset.growthHP = true;
        this._growthHP = value;
      }
    }

    public int MinAttack {
      get {
        return _minAttack;
      }
      set {
        __isset.minAttack = true;
        this._minAttack = value;
      }
    }

    public int GrowthAttack {
      get {
        return _growthAttack;
      }
      set {
        __isset.growthAttack = true;
        this._growthAttack = value;
      }
    }

    public int MinDefense {
      get {
        return _minDefense;
      }
      set {
        __isset.minDefense = true;
        this._minDefense = value;
      }
    }

    public int GrowthDefense {
      get {
        return _growthDefense;
      }
      set {
        __isset.growthDefense = true;
        this._growthDefense = value;
      }
    }

    public int MinWisdom {
      get {
        return _minWisdom;
      }
      set {
        __isset.minWisdom = true;
        this._minWisdom = value;
      }
    }

    public int GrowthWisdom {
      get {
        return _growthWisdom;
      }
      set {
        __isset.growthWisdom = true;
        this._growthWisdom = value;
      }
    }

    public int MinExp {
      get {
        return _minExp;
      }
      set {
        __isset.minExp = true;
        this._minExp = value;
      }
    }

    public int GrowthExp {
      get {
        return _growthExp;
      }
      set {
        __isset.growthExp = true;
        this._growthExp = value;
      }
    }

    /// <summary>
    /// Reads field headers until the Stop marker. Each known ID with type I32 is stored; anything
    /// else is passed to TProtocolUtil.Skip so the rest of the stream stays aligned. Nothing is
    /// reset first, so fields absent from the stream keep whatever the instance already held, and a
    /// repeated ID overwrites the earlier value.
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
            // An ID with a type other than I32, for example field 1 sent as a string, is skipped
            // rather than converted, and MinHP and its flag stay unchanged.
            if (field.Type == TType.I32) {
              MinHP = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              GrowthHP = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              MinAttack = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              GrowthAttack = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              MinDefense = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              GrowthDefense = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32) {
              MinWisdom = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32) {
              GrowthWisdom = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.I32) {
              MinExp = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.I32) {
              GrowthExp = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs, such as those above 10, are skipped, so data carrying extra fields still
          // reads.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Emits fields in ID order from 1 to 10, each guarded only by its flag. Int values cannot be
    /// null, so unlike string fields there is no null check.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("EnemyClass");
      oprot.WriteStructBegin(struc);
      // One TField is reused for every field, so Name, Type and ID must all be set again in each
      // block before WriteFieldBegin.
      TField field = new TField();
      if (__isset.minHP) {
        field.Name = "minHP";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MinHP);
        oprot.WriteFieldEnd();
      }
      if (__isset.growthHP) {
        field.Name = "growthHP";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GrowthHP);
        oprot.WriteFieldEnd();
      }
      if (__isset.minAttack) {
        field.Name = "minAttack";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MinAttack);
        oprot.WriteFieldEnd();
      }
      if (__isset.growthAttack) {
        field.Name = "growthAttack";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GrowthAttack);
        oprot.WriteFieldEnd();
      }
      if (__isset.minDefense) {
        field.Name = "minDefense";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MinDefense);
        oprot.WriteFieldEnd();
      }
      if (__isset.growthDefense) {
        field.Name = "growthDefense";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GrowthDefense);
        oprot.WriteFieldEnd();
      }
      if (__isset.minWisdom) {
        field.Name = "minWisdom";
        field.Type = TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MinWisdom);
        oprot.WriteFieldEnd();
      }
      if (__isset.growthWisdom) {
        field.Name = "growthWisdom";
        field.Type = TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GrowthWisdom);
        oprot.WriteFieldEnd();
      }
      if (__isset.minExp) {
        field.Name = "minExp";
        field.Type = TType.I32;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MinExp);
        oprot.WriteFieldEnd();
      }
      if (__isset.growthExp) {
        field.Name = "growthExp";
        field.Type = TType.I32;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GrowthExp);
        oprot.WriteFieldEnd();
      }
      // The Stop marker ends the field list; Read leaves its loop only when it meets this marker.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
