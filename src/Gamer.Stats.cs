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
    /// <summary>The stats of this commander as the player owns it.</summary>
    public CharacterStats GetStats()
    {
      return new CharacterStats(this);
    }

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

  /// <summary>
  /// Puts on the commander the equipment the stats show, slot by slot, and takes off what it
  /// wore before; null stats take everything off. Worn items get EquippedBy set to the commander.
  /// </summary>
  public void EquipCharacter(int characterId, CharacterStats stats)
  {
    Character character = GamerCharacterForId(characterId);
    if (character == null) return;
    foreach (Equipment equipment in Souls.Values) {
      if (equipment.EquippedBy == characterId) equipment.EquippedBy = 0;
    }
    foreach (Equipment equipment in Gear.Values) {
      if (equipment.EquippedBy == characterId) equipment.EquippedBy = 0;
    }
    character.Equipments = new Dictionary<string, Character.CharacterEquipment>();
    if (stats == null) return;
    for (int i = 0; i < stats.EquipmentCount; i++) {
      EquipmentStats worn = stats.GetEquipmentAtIndex(i);
      if (worn == null) continue;
      string uuid = worn.UUID.ToString();
      Equipment equipment;
      EquipmentMasterData.EquipmentType type = EquipmentMasterData.EquipmentType.SOUL;
      if (!Souls.TryGetValue(uuid, out equipment)) {
        type = EquipmentMasterData.EquipmentType.EQUIPMENT;
        if (!Gear.TryGetValue(uuid, out equipment)) continue;
      }
      equipment.EquippedBy = characterId;
      character.Equipments[i.ToString()] = new Character.CharacterEquipment { Type = (int)type, UUID = worn.UUID };
    }
  }

  /// <summary>The uuids the stats put on the commander that it does not wear now.</summary>
  public int[] EquipCharacterDelta(int characterId, CharacterStats stats)
  {
    var added = new List<int>();
    Character character = GamerCharacterForId(characterId);
    if (character == null || stats == null) return added.ToArray();
    var current = new HashSet<int>();
    if (character.Equipments != null) {
      foreach (Character.CharacterEquipment equipment in character.Equipments.Values) current.Add(equipment.UUID);
    }
    for (int i = 0; i < stats.EquipmentCount; i++) {
      EquipmentStats worn = stats.GetEquipmentAtIndex(i);
      if (worn != null && !current.Contains(worn.UUID)) added.Add(worn.UUID);
    }
    return added.ToArray();
  }

  /// <summary>Ids of the badges the player has seen and removed (BadgeRemoveRequest).</summary>
  [Newtonsoft.Json.JsonProperty("removedBadges")]
  public List<int> RemovedBadges { get; set; } = new List<int>();

  /// <summary>The master data badges the player has not removed yet, in table order.</summary>
  public List<Badge> GetActiveBadgeList()
  {
    List<Badge> badges = SuperNovaModelManager.Instance.Get<MasterData>().Badge;
    var active = new List<Badge>();
    if (badges == null) return active;
    foreach (Badge badge in badges) {
      if (RemovedBadges == null || !RemovedBadges.Contains(badge.Id)) active.Add(badge);
    }
    return active;
  }
}
