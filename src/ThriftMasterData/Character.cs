/*
 * Holds one character record as a Thrift struct of 38 optional fields and converts it to and from
 * any TProtocol. Every property setter raises a matching flag in __isset, and those flags link the
 * two directions. Read assigns through the setters, so each field it decodes becomes marked. Write
 * emits only marked fields, and strings also need a non-null value. Fields absent from the input
 * keep the value and flag the instance already had, so reading into a reused object mixes old and
 * new data. Read, Write and the peer that produces or consumes the bytes must agree on each
 * field's numeric ID and wire type.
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
  public partial class Character : TAbstractBase, TBase
  {
    /// <summary>
    /// Only the getters read these backing fields, and all assignments go through the properties so
    /// each value stays in step with its presence flag. A field that was never assigned holds its
    /// C# default (0, false or null), and Write does not send it.
    /// </summary>
    private int _skillSpeed;
    private int _id;
    private bool _facingRight;
    private int _maxAsc;
    private int _activeSkillId;
    private int _leaderSkillId;
    private string _skillStat;
    private string _name;
    private string _description;
    private int _numberOfEquipmentSlots;
    private int _evolveSoulId;
    private int _race;
    private int _rarity;
    private int _evolutionSteps;
    private int _dismissGold;
    private int _awakening;
    private int _affinity;
    private bool _isSpirit;
    private int _maxMaxLevel;
    private int _minHP;
    private int _maxHP;
    private int _minAttack;
    private int _maxAttack;
    private int _minDefense;
    private int _maxDefense;
    private int _minWisdom;
    private int _maxWisdom;
    private int _passiveSkillId;
    private bool _passiveSkill;
    private int _evo;
    private string _secondaryTitle;
    private int _evolvesInto;
    private int _minMaxLevel;
    private int _baseFriendliness;
    private bool _realCommander;
    private bool _enabled;
    private bool _isCommanderEgg;
    private int _ugsPower;

    /// <summary>
    /// This is public and mutable. A caller can clear a flag to drop a field from the next Write
    /// without changing the stored value, or set one to send a value that was never assigned. As a
    /// struct field it starts with every flag false.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool skillSpeed;
      public bool id;
      public bool facingRight;
      public bool maxAsc;
      public bool activeSkillId;
      public bool leaderSkillId;
      public bool skillStat;
      public bool name;
      public bool description;
      public bool numberOfEquipmentSlots;
      public bool evolveSoulId;
      public bool race;
      public bool rarity;
      public bool evolutionSteps;
      public bool dismissGold;
      public bool awakening;
      public bool affinity;
      public bool isSpirit;
      public bool maxMaxLevel;
      public bool minHP;
      public bool maxHP;
      public bool minAttack;
      public bool maxAttack;
      public bool minDefense;
      public bool maxDefense;
      public bool minWisdom;
      public bool maxWisdom;
      public bool passiveSkillId;
      public bool passiveSkill;
      public bool evo;
      public bool secondaryTitle;
      public bool evolvesInto;
      public bool minMaxLevel;
      public bool baseFriendliness;
      public bool realCommander;
      public bool enabled;
      public bool isCommanderEgg;
      public bool ugsPower;
    }

    /// <summary>
    /// Leaves every value at its default and every flag false, so writing a fresh instance produces
    /// only the struct header and the stop marker.
    /// </summary>
    public Character() {
    }

    /// <summary>
    /// Assigning any value, even 0, marks the field as present, so new Character { SkillSpeed = 0 }
    /// still writes field 1 with value 0. The getter ignores the flag and cannot tell an unset 0
    /// from a received one.
    /// </summary>
    public int SkillSpeed {
      get {
        return _skillSpeed;
      }
      set {
        __isset.skillSpeed = true;
        this._skillSpeed = value;
      }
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

    public bool FacingRight {
      get {
        return _facingRight;
      }
      set {
        __isset.facingRight = true;
        this._facingRight = value;
      }
    }

    public int MaxAsc {
      get {
        return _maxAsc;
      }
      set {
        __isset.maxAsc = true;
        this._maxAsc = value;
      }
    }

    public int ActiveSkillId {
      get {
        return _activeSkillId;
      }
      set {
        __isset.activeSkillId = true;
        this._activeSkillId = value;
      }
    }

    public int LeaderSkillId {
      get {
        return _leaderSkillId;
      }
      set {
        __isset.leaderSkillId = true;
        this._leaderSkillId = value;
      }
    }

    /// <summary>
    /// For string properties, assigning null still raises the flag, but Write also checks for null
    /// and skips the field, so a set flag alone does not guarantee output.
    /// </summary>
    public string SkillStat {
      get {
        return _skillStat;
      }
      set {
        __isset.skillStat = true;
        this._skillStat = value;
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

    public string Description {
      get {
        return _description;
      }
      set {
        __isset.description = true;
        this._description = value;
      }
    }

    public int NumberOfEquipmentSlots {
      get {
        return _numberOfEquipmentSlots;
      }
      set {
        __isset.numberOfEquipmentSlots = true;
        this._numberOfEquipmentSlots = value;
      }
    }

    public int EvolveSoulId {
      get {
        return _evolveSoulId;
      }
      set {
        __isset.evolveSoulId = true;
        this._evolveSoulId = value;
      }
    }

    public int Race {
      get {
        return _race;
      }
      set {
        __isset.race = true;
        this._race = value;
      }
    }

    public int Rarity {
      get {
        return _rarity;
      }
      set {
        __isset.rarity = true;
        this._rarity = value;
      }
    }

    public int EvolutionSteps {
      get {
        return _evolutionSteps;
      }
      set {
        __isset.evolutionSteps = true;
        this._evolutionSteps = value;
      }
    }

    public int DismissGold {
      get {
        return _dismissGold;
      }
      set {
        __isset.dismissGold = true;
        this._dismissGold = value;
      }
    }

    public int Awakening {
      get {
        return _awakening;
      }
      set {
        __isset.awakening = true;
        this._awakening = value;
      }
    }

    public int Affinity {
      get {
        return _affinity;
      }
      set {
        __isset.affinity = true;
        this._affinity = value;
      }
    }

    public bool IsSpirit {
      get {
        return _isSpirit;
      }
      set {
        __isset.isSpirit = true;
        this._isSpirit = value;
      }
    }

    /// <summary>
    /// MaxMaxLevel and MinMaxLevel (field 33) are stored and written as given, and no code here
    /// checks how the two relate.
    /// </summary>
    public int MaxMaxLevel {
      get {
        return _maxMaxLevel;
      }
      set {
        __isset.maxMaxLevel = true;
        this._maxMaxLevel = value;
      }
    }

    /// <summary>
    /// No check ties MinHP to MaxHP or any other min/max pair; any two ints are accepted and sent
    /// unchanged.
    /// </summary>
    public int MinHP {
      get {
        return _minHP;
      }
      set {
        __isset.minHP = true;
        this._minHP = value;
      }
    }

    public int MaxHP {
      get {
        return _maxHP;
      }
      set {
        __isset.maxHP = true;
        this._maxHP = value;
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

    public int MaxAttack {
      get {
        return _maxAttack;
      }
      set {
        __isset.maxAttack = true;
        this._maxAttack = value;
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

    public int MaxDefense {
      get {
        return _maxDefense;
      }
      set {
        __isset.maxDefense = true;
        this._maxDefense = value;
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

    public int MaxWisdom {
      get {
        return _maxWisdom;
      }
      set {
        __isset.maxWisdom = true;
        this._maxWisdom = value;
      }
    }

    public int PassiveSkillId {
      get {
        return _passiveSkillId;
      }
      set {
        __isset.passiveSkillId = true;
        this._passiveSkillId = value;
      }
    }

    public bool PassiveSkill {
      get {
        return _passiveSkill;
      }
      set {
        __isset.passiveSkill = true;
        this._passiveSkill = value;
      }
    }

    public int Evo {
      get {
        return _evo;
      }
      set {
        __isset.evo = true;
        this._evo = value;
      }
    }

    /// <summary>
    /// Same string rule as the others: a null assigned here marks the field, but Write leaves it
    /// out.
    /// </summary>
    public string SecondaryTitle {
      get {
        return _secondaryTitle;
      }
      set {
        __isset.secondaryTitle = true;
        this._secondaryTitle = value;
      }
    }

    public int EvolvesInto {
      get {
        return _evolvesInto;
      }
      set {
        __isset.evolvesInto = true;
        this._evolvesInto = value;
      }
    }

    public int MinMaxLevel {
      get {
        return _minMaxLevel;
      }
      set {
        __isset.minMaxLevel = true;
        this._minMaxLevel = value;
      }
    }

    public int BaseFriendliness {
      get {
        return _baseFriendliness;
      }
      set {
        __isset.baseFriendliness = true;
        this._baseFriendliness = value;
      }
    }

    public bool RealCommander {
      get {
        return _realCommander;
      }
      set {
        __isset.realCommander = true;
        this._realCommander = value;
      }
    }

    public bool Enabled {
      get {
        return _enabled;
      }
      set {
        __isset.enabled = true;
        this._enabled = value;
      }
    }

    public bool IsCommanderEgg {
      get {
        return _isCommanderEgg;
      }
      set {
        __isset.isCommanderEgg = true;
        this._isCommanderEgg = value;
      }
    }

    public int UgsPower {
      get {
        return _ugsPower;
      }
      set {
        __isset.ugsPower = true;
        this._ugsPower = value;
      }
    }

    /// <summary>
    /// Decodes fields in whatever order the input lists them until the protocol reports a Stop
    /// field, so the protocol must be positioned at the start of a Character struct. A field whose
    /// ID is known but whose wire type differs is skipped rather than converted; for example, field
    /// 2 arriving as a string leaves Id and its flag untouched. If an ID appears twice, it is
    /// assigned twice and the last occurrence wins.
    /// </summary>
    public void Read (TProtocol iprot) {
      TField field;
      iprot.ReadStructBegin();
      // The Stop check below is the loop's only normal exit; otherwise it ends only when a
      // protocol call throws.
      while (true)
      {
        // Only the header's Type and ID are used from here on; the name it carries is never
        // consulted.
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        // Dispatch uses the numeric ID alone. Renaming a property leaves the wire format
        // unchanged, but changing a case number stops existing data under the old ID from reaching
        // that property.
        switch (field.ID)
        {
          case 1:
            // Every case follows this pattern: read the value only when the wire type matches,
            // otherwise skip the payload so the stream stays aligned for the next field header.
            if (field.Type == TType.I32) {
              SkillSpeed = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              Id = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            // Bool fields must arrive as TType.Bool; an integer 0 or 1 under ID 3 is skipped, not
            // converted.
            if (field.Type == TType.Bool) {
              FacingRight = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              MaxAsc = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              ActiveSkillId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              LeaderSkillId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            // Any string the protocol returns, including an empty one, is stored and marked like
            // any other value.
            if (field.Type == TType.String) {
              SkillStat = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.String) {
              Name = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.String) {
              Description = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.I32) {
              NumberOfEquipmentSlots = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.I32) {
              EvolveSoulId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.I32) {
              Race = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.I32) {
              Rarity = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.I32) {
              EvolutionSteps = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == TType.I32) {
              DismissGold = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == TType.I32) {
              Awakening = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 17:
            if (field.Type == TType.I32) {
              Affinity = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 18:
            if (field.Type == TType.Bool) {
              IsSpirit = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 19:
            if (field.Type == TType.I32) {
              MaxMaxLevel = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 20:
            if (field.Type == TType.I32) {
              MinHP = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 21:
            if (field.Type == TType.I32) {
              MaxHP = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 22:
            if (field.Type == TType.I32) {
              MinAttack = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 23:
            if (field.Type == TType.I32) {
              MaxAttack = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 24:
            if (field.Type == TType.I32) {
              MinDefense = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 25:
            if (field.Type == TType.I32) {
              MaxDefense = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 26:
            if (field.Type == TType.I32) {
              MinWisdom = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 27:
            if (field.Type == TType.I32) {
              MaxWisdom = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 28:
            if (field.Type == TType.I32) {
              PassiveSkillId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 29:
            if (field.Type == TType.Bool) {
              PassiveSkill = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 30:
            if (field.Type == TType.I32) {
              Evo = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 31:
            if (field.Type == TType.String) {
              SecondaryTitle = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 32:
            if (field.Type == TType.I32) {
              EvolvesInto = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 33:
            if (field.Type == TType.I32) {
              MinMaxLevel = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 34:
            if (field.Type == TType.I32) {
              BaseFriendliness = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 35:
            if (field.Type == TType.Bool) {
              RealCommander = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 36:
            if (field.Type == TType.Bool) {
              Enabled = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 37:
            if (field.Type == TType.Bool) {
              IsCommanderEgg = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 38:
            if (field.Type == TType.I32) {
              UgsPower = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // IDs outside 1 to 38 are skipped whole, payload included, so the remaining fields of
          // the struct still parse.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Balances the ReadFieldBegin above for every field, whether it was read, type-mismatched
        // or unknown.
        iprot.ReadFieldEnd();
      }
      // Reached only after the Stop marker, and closes the struct opened by ReadStructBegin.
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Emits fields in ascending ID order, each only if its flag is set, with values taken through
    /// the getters. For example, an instance where only Id = 7 and Name = "x" were assigned writes
    /// field 2 (I32 7), then field 8 (String "x"), then Stop.
    /// </summary>
    public void Write(TProtocol oprot) {
      // The name goes into the struct header; Read discards what ReadStructBegin returns and
      // matches fields by ID alone.
      TStruct struc = new TStruct("Character");
      oprot.WriteStructBegin(struc);
      // A single TField is reused for every field. Each block overwrites Name, Type and ID before
      // WriteFieldBegin, so a new block must set all three or it would carry a stale value from
      // the previous field.
      TField field = new TField();
      // The ID and type here must equal what Read expects in case 1. Otherwise the receiving side
      // skips the value as a type mismatch or an unknown ID.
      if (__isset.skillSpeed) {
        field.Name = "skillSpeed";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(SkillSpeed);
        oprot.WriteFieldEnd();
      }
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      if (__isset.facingRight) {
        field.Name = "facingRight";
        field.Type = TType.Bool;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(FacingRight);
        oprot.WriteFieldEnd();
      }
      if (__isset.maxAsc) {
        field.Name = "maxAsc";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MaxAsc);
        oprot.WriteFieldEnd();
      }
      if (__isset.activeSkillId) {
        field.Name = "activeSkillId";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ActiveSkillId);
        oprot.WriteFieldEnd();
      }
      if (__isset.leaderSkillId) {
        field.Name = "leaderSkillId";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(LeaderSkillId);
        oprot.WriteFieldEnd();
      }
      // String fields need both a set flag and a non-null value; a null assigned through the
      // setter is omitted rather than written.
      if (SkillStat != null && __isset.skillStat) {
        field.Name = "skillStat";
        field.Type = TType.String;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(SkillStat);
        oprot.WriteFieldEnd();
      }
      if (Name != null && __isset.name) {
        field.Name = "name";
        field.Type = TType.String;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Name);
        oprot.WriteFieldEnd();
      }
      if (Description != null && __isset.description) {
        field.Name = "description";
        field.Type = TType.String;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Description);
        oprot.WriteFieldEnd();
      }
      if (__isset.numberOfEquipmentSlots) {
        field.Name = "numberOfEquipmentSlots";
        field.Type = TType.I32;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NumberOfEquipmentSlots);
        oprot.WriteFieldEnd();
      }
      if (__isset.evolveSoulId) {
        field.Name = "evolveSoulId";
        field.Type = TType.I32;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(EvolveSoulId);
        oprot.WriteFieldEnd();
      }
      if (__isset.race) {
        field.Name = "race";
        field.Type = TType.I32;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Race);
        oprot.WriteFieldEnd();
      }
      if (__isset.rarity) {
        field.Name = "rarity";
        field.Type = TType.I32;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Rarity);
        oprot.WriteFieldEnd();
      }
      if (__isset.evolutionSteps) {
        field.Name = "evolutionSteps";
        field.Type = TType.I32;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(EvolutionSteps);
        oprot.WriteFieldEnd();
      }
      if (__isset.dismissGold) {
        field.Name = "dismissGold";
        field.Type = TType.I32;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(DismissGold);
        oprot.WriteFieldEnd();
      }
      if (__isset.awakening) {
        field.Name = "awakening";
        field.Type = TType.I32;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Awakening);
        oprot.WriteFieldEnd();
      }
      if (__isset.affinity) {
        field.Name = "affinity";
        field.Type = TType.I32;
        field.ID = 17;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Affinity);
        oprot.WriteFieldEnd();
      }
      // The stored bool is written even when false, as long as the flag is set, and a reader
      // receiving it marks isSpirit as present.
      if (__isset.isSpirit) {
        field.Name = "isSpirit";
        field.Type = TType.Bool;
        field.ID = 18;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(IsSpirit);
        oprot.WriteFieldEnd();
      }
      if (__isset.maxMaxLevel) {
        field.Name = "maxMaxLevel";
        field.Type = TType.I32;
        field.ID = 19;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MaxMaxLevel);
        oprot.WriteFieldEnd();
      }
      if (__isset.minHP) {
        field.Name = "minHP";
        field.Type = TType.I32;
        field.ID = 20;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MinHP);
        oprot.WriteFieldEnd();
      }
      if (__isset.maxHP) {
        field.Name = "maxHP";
        field.Type = TType.I32;
        field.ID = 21;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MaxHP);
        oprot.WriteFieldEnd();
      }
      if (__isset.minAttack) {
        field.Name = "minAttack";
        field.Type = TType.I32;
        field.ID = 22;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MinAttack);
        oprot.WriteFieldEnd();
      }
      if (__isset.maxAttack) {
        field.Name = "maxAttack";
        field.Type = TType.I32;
        field.ID = 23;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MaxAttack);
        oprot.WriteFieldEnd();
      }
      if (__isset.minDefense) {
        field.Name = "minDefense";
        field.Type = TType.I32;
        field.ID = 24;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MinDefense);
        oprot.WriteFieldEnd();
      }
      if (__isset.maxDefense) {
        field.Name = "maxDefense";
        field.Type = TType.I32;
        field.ID = 25;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MaxDefense);
        oprot.WriteFieldEnd();
      }
      if (__isset.minWisdom) {
        field.Name = "minWisdom";
        field.Type = TType.I32;
        field.ID = 26;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MinWisdom);
        oprot.WriteFieldEnd();
      }
      if (__isset.maxWisdom) {
        field.Name = "maxWisdom";
        field.Type = TType.I32;
        field.ID = 27;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MaxWisdom);
        oprot.WriteFieldEnd();
      }
      // PassiveSkillId (28) and PassiveSkill (29) are independent fields; Write can send either
      // one without the other, and nothing ties their values together.
      if (__isset.passiveSkillId) {
        field.Name = "passiveSkillId";
        field.Type = TType.I32;
        field.ID = 28;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(PassiveSkillId);
        oprot.WriteFieldEnd();
      }
      if (__isset.passiveSkill) {
        field.Name = "passiveSkill";
        field.Type = TType.Bool;
        field.ID = 29;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(PassiveSkill);
        oprot.WriteFieldEnd();
      }
      if (__isset.evo) {
        field.Name = "evo";
        field.Type = TType.I32;
        field.ID = 30;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Evo);
        oprot.WriteFieldEnd();
      }
      // The same null-and-flag rule applies as for the other strings; an empty string is still
      // written.
      if (SecondaryTitle != null && __isset.secondaryTitle) {
        field.Name = "secondaryTitle";
        field.Type = TType.String;
        field.ID = 31;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(SecondaryTitle);
        oprot.WriteFieldEnd();
      }
      if (__isset.evolvesInto) {
        field.Name = "evolvesInto";
        field.Type = TType.I32;
        field.ID = 32;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(EvolvesInto);
        oprot.WriteFieldEnd();
      }
      if (__isset.minMaxLevel) {
        field.Name = "minMaxLevel";
        field.Type = TType.I32;
        field.ID = 33;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MinMaxLevel);
        oprot.WriteFieldEnd();
      }
      if (__isset.baseFriendliness) {
        field.Name = "baseFriendliness";
        field.Type = TType.I32;
        field.ID = 34;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BaseFriendliness);
        oprot.WriteFieldEnd();
      }
      if (__isset.realCommander) {
        field.Name = "realCommander";
        field.Type = TType.Bool;
        field.ID = 35;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(RealCommander);
        oprot.WriteFieldEnd();
      }
      // A false Enabled is sent when flagged. A reader that never receives field 36 also sees
      // false, but with the flag clear, which the getter alone cannot tell apart.
      if (__isset.enabled) {
        field.Name = "enabled";
        field.Type = TType.Bool;
        field.ID = 36;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Enabled);
        oprot.WriteFieldEnd();
      }
      if (__isset.isCommanderEgg) {
        field.Name = "isCommanderEgg";
        field.Type = TType.Bool;
        field.ID = 37;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(IsCommanderEgg);
        oprot.WriteFieldEnd();
      }
      // This is the last field, ID 38. A new field must take an unused ID with the same wire type
      // in both Read and Write to round-trip.
      if (__isset.ugsPower) {
        field.Name = "ugsPower";
        field.Type = TType.I32;
        field.ID = 38;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(UgsPower);
        oprot.WriteFieldEnd();
      }
      // The stop marker is what ends the Read loop on the receiving side; without it the reader
      // would keep consuming bytes past this struct.
      oprot.WriteFieldStop();
      // Closes the struct begun by WriteStructBegin. Unset fields produce no bytes, so the
      // smallest output is header, stop marker and end.
      oprot.WriteStructEnd();
    }

  }
}
