/*
 * Carries one record of eleven optional attributes (a string, nine 32-bit integers and a boolean)
 * and serializes it over a Thrift protocol. Each setter marks its __isset flag, and Write emits
 * fields in ID order 1 to 11, each only when flagged and the string only when it is also non-null.
 * Read consumes fields until the stop marker and checks each field's wire type before reading, so
 * an unknown ID or a type mismatch is skipped instead of failing. Read only ever sets values, so
 * calling it on a filled instance merges the stream over the existing data.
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
  public partial class Souls : TAbstractBase, TBase
  {
    private string _name;
    private int _rarity;
    private int _hp;
    private int _attack;
    private int _defense;
    private int _wisdom;
    private int _sellValue;
    private int _affinity;
    private int _race;
    private int _charId;
    private bool _craftable;

    /// <summary>
    /// Presence flags used by Write; assigning a property, even to null or 0, sets its flag to
    /// true, and only a direct write to this struct can clear it.
    /// </summary>
    public Isset __isset;

    [Serializable]
    public struct Isset {
      public bool name;
      public bool rarity;
      public bool hp;
      public bool attack;
      public bool defense;
      public bool wisdom;
      public bool sellValue;
      public bool affinity;
      public bool race;
      public bool charId;
      public bool craftable;
    }

    public Souls() {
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

    public int Rarity {
      get {
        return _rarity;
      }
      set {
        __isset.rarity = true;
        this._rarity = value;
      }
    }

    public int Hp {
      get {
        return _hp;
      }
      set {
        __isset.hp = true;
        this._hp = value;
      }
    }

    public int Attack {
      get {
        return _attack;
      }
      set {
        __isset.attack = true;
        this._attack = value;
      }
    }

    public int Defense {
      get {
        return _defense;
      }
      set {
        __isset.defense = true;
        this._defense = value;
      }
    }

    public int Wisdom {
      get {
        return _wisdom;
      }
      set {
        __isset.wisdom = true;
        this._wisdom = value;
      }
    }

    public int SellValue {
      get {
        return _sellValue;
      }
      set {
        __isset.sellValue = true;
        this._sellValue = value;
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

    public int Race {
      get {
        return _race;
      }
      set {
        __isset.race = true;
        this._race = value;
      }
    }

    public int CharId {
      get {
        return _charId;
      }
      set {
        __isset.charId = true;
        this._charId = value;
      }
    }

    public bool Craftable {
      get {
        return _craftable;
      }
      set {
        __isset.craftable = true;
        this._craftable = value;
      }
    }

    /// <summary>
    /// A field ID that appears twice in the stream is assigned twice through its setter, so the
    /// later value wins.
    /// </summary>
    public void Read (TProtocol iprot) {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        // ReadFieldBegin returns the next field header; a Stop type ends the struct, and
        // ReadStructEnd must follow it to keep the protocol in step.
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            // A string arriving under ID 1 is stored; if ID 1 arrives as another type, Skip
            // consumes that value so the next field header is read from the right position.
            if (field.Type == TType.String) {
              Name = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            // Rarity, like the other integer fields at IDs 2 to 10, is read only from an I32
            // value; a mismatched type leaves the property and its flag as they were.
            if (field.Type == TType.I32) {
              Rarity = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              Hp = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              Attack = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              Defense = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              Wisdom = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32) {
              SellValue = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32) {
              Affinity = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.I32) {
              Race = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.I32) {
              CharId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.Bool) {
              Craftable = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // IDs outside 1 to 11 are skipped whole, so a stream with extra fields still reads;
          // their data is discarded, and Write will not send it back.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("Souls");
      oprot.WriteStructBegin(struc);
      // One TField instance is reused for every field; each block overwrites Name, Type and ID
      // before WriteFieldBegin, so none of the three may be left out when adding a field.
      TField field = new TField();
      // Assigning Name = null sets the flag but writes nothing here, so after a round trip the
      // reader sees __isset.name as false.
      if (Name != null && __isset.name) {
        field.Name = "name";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Name);
        oprot.WriteFieldEnd();
      }
      if (__isset.rarity) {
        field.Name = "rarity";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Rarity);
        oprot.WriteFieldEnd();
      }
      if (__isset.hp) {
        field.Name = "hp";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Hp);
        oprot.WriteFieldEnd();
      }
      if (__isset.attack) {
        field.Name = "attack";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Attack);
        oprot.WriteFieldEnd();
      }
      if (__isset.defense) {
        field.Name = "defense";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Defense);
        oprot.WriteFieldEnd();
      }
      if (__isset.wisdom) {
        field.Name = "wisdom";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Wisdom);
        oprot.WriteFieldEnd();
      }
      if (__isset.sellValue) {
        field.Name = "sellValue";
        field.Type = TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(SellValue);
        oprot.WriteFieldEnd();
      }
      if (__isset.affinity) {
        field.Name = "affinity";
        field.Type = TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Affinity);
        oprot.WriteFieldEnd();
      }
      if (__isset.race) {
        field.Name = "race";
        field.Type = TType.I32;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Race);
        oprot.WriteFieldEnd();
      }
      if (__isset.charId) {
        field.Name = "charId";
        field.Type = TType.I32;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CharId);
        oprot.WriteFieldEnd();
      }
      // False is still written when the flag is set, so a reader can tell an explicit false from
      // an absent Craftable.
      if (__isset.craftable) {
        field.Name = "craftable";
        field.Type = TType.Bool;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Craftable);
        oprot.WriteFieldEnd();
      }
      // The stop marker is what ends Read's loop on the receiving side; without it, the reader
      // would take the following bytes as another field header.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }
}
