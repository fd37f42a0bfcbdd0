using System.Collections.Generic;
using BridaFen.Common;
using ThriftMasterData;

/// <summary>
/// Gamer members that join the player's state to the master data and the stats classes.
/// </summary>
public partial class Gamer
{
  public partial class Character
  {
    /// <summary>The master data row of this commander.</summary>
    public ThriftMasterData.Character Master {
      get { return SuperNovaModelManager.Instance.Get<MasterData>().Character[CharacterId]; }
    }

    /// <summary>
    /// The soul or gear worn in the slot, looked up by its uuid among the player's souls, then
    /// gear; null for an empty slot or an item no longer owned.
    /// </summary>
    public EquipmentStats GetEquipmentAtIndex(int index, Dictionary<string, Equipment> souls, Dictionary<string, Equipment> gear)
    {
      CharacterEquipment slot;
      if (Equipments == null || !Equipments.TryGetValue(index.ToString(), out slot)) {
        return null;
      }
      string uuid = slot.UUID.ToString();
      Equipment equipment;
      if (souls != null && souls.TryGetValue(uuid, out equipment)) {
        return new SoulStats(equipment);
      }
      if (gear != null && gear.TryGetValue(uuid, out equipment)) {
        return new GearStats(equipment);
      }
      return null;
    }
  }

  /// <summary>Stats of the characters of all squads of the mode, squad by squad, empty slots skipped.</summary>
  public CharacterStats[] GetSquadCharacterStats(Const.DeckType deckType)
  {
    IGamerDeck decks;
    switch (deckType) {
      case Const.DeckType.Pvp: decks = PvpDecks; break;
      case Const.DeckType.Ugs: decks = UgsDecks; break;
      case Const.DeckType.Platoon: decks = PlatoonDecks; break;
      case Const.DeckType.RaidBoss: decks = RaidDecks; break;
      default: decks = Decks; break;
    }
    var stats = new List<CharacterStats>();
    foreach (int characterId in decks.GetAllCharactersInDecks()) {
      Character character = GamerCharacterForId(characterId);
      if (character != null) {
        stats.Add(new CharacterStats(character));
      }
    }
    return stats.ToArray();
  }

  /// <summary>True when the player owns a soul that may be sacrificed into the stat in place of the current one.</summary>
  public bool HasMatchingSacrificeSoul(CharacterAwakening requirement, Const.Stats stat, SoulStats currentSoul)
  {
    foreach (Equipment soul in Souls.Values) {
      if (soul.EquippedBy == 0 && requirement.IsSoulValid(currentSoul, new SoulStats(soul), stat)) {
        return true;
      }
    }
    return false;
  }
}
