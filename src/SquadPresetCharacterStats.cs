using System.Collections.Generic;
using BridaFen.Common;

/// <summary>
/// A member of a saved squad preset: the commander as the player owns it now, wearing the
/// equipment saved in the preset, which may since have been sold or converted.
/// </summary>
public class SquadPresetCharacterStats : CharacterStats
{
    private readonly SquadPresetSlot.SquadContent.CharacterContent content;

    public SquadPresetCharacterStats(Gamer.Character character, SquadPresetSlot.SquadContent.CharacterContent content)
        : base(character)
    {
        this.content = content;
        SyncWithGamer();
    }

    /// <summary>
    /// Takes level and ascension from the player's own copy of the commander (when still owned)
    /// and puts the preset's equipment on it.
    /// </summary>
    public void SyncWithGamer()
    {
        Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
        Gamer.Character owned = gamer == null ? null : gamer.GamerCharacterForId(Id);
        var character = owned != null ? (Gamer.Character)owned.Clone() : new Gamer.Character { CharacterId = gamerCharacter.CharacterId, Xp = gamerCharacter.Xp, Ascension = gamerCharacter.Ascension };
        character.Equipments = new Dictionary<string, Gamer.Character.CharacterEquipment>();
        if (content != null && content.Equipment != null) {
            foreach (KeyValuePair<int, SquadPresetSlot.SquadContent.CharacterContent.EquipmentContent> slot in content.Equipment) {
                character.Equipments[slot.Key.ToString()] = new Gamer.Character.CharacterEquipment { Type = slot.Value.Type, UUID = slot.Value.UUID };
            }
        }
        gamerCharacter = character;
    }

    /// <summary>True when the preset puts equipment in the slot that the player no longer owns.</summary>
    public bool IsEquipmentMissing(int slotIndex)
    {
        SquadPresetSlot.SquadContent.CharacterContent.EquipmentContent equipment;
        if (content == null || content.Equipment == null || !content.Equipment.TryGetValue(slotIndex, out equipment) || equipment == null) {
            return false;
        }
        Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
        string uuid = equipment.UUID.ToString();
        return gamer == null || !(gamer.Souls.ContainsKey(uuid) || gamer.Gear.ContainsKey(uuid));
    }

    public bool IsAnyEquipmentMissing()
    {
        if (content == null || content.Equipment == null) {
            return false;
        }
        foreach (int slotIndex in content.Equipment.Keys) {
            if (IsEquipmentMissing(slotIndex)) {
                return true;
            }
        }
        return false;
    }
}
