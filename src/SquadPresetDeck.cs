/*
 * Deck built from a saved squad preset that keeps a SquadPresetCharacterStats for each slot beside
 * the ids, so preset data exists even when the gamer does not own a character. GetCharacterStatsAt
 * returns the cached entry after syncing it with the gamer, and ShiftDeckLeft realigns the cache
 * with the compacted ids. The missing-level and counting methods check slots against the gamer's
 * characters and, through the cached stats, their equipment.
 */
using BridaFen.Common;
using System;
using UnityEngine;

public class SquadPresetDeck : Deck
{
    private SquadPresetCharacterStats[] _cachedStats;

    public SquadPresetDeck(SquadPresetSlot.SquadContent content)
    {
        // The cache is allocated before the null check, so an empty preset still yields a
        // full-length array of nulls.
        _cachedStats = new SquadPresetCharacterStats[CharacterIds.Length];

        if (content == null || content.Characters == null)
        {
            return;
        }

        for (var i = 0; i < content.Characters.Length; ++i)
        {
            // Preset entries beyond the deck size or null are skipped, so those slots keep id 0
            // and a null cache entry.
            if (ValidateSlotIndex(i) && content.Characters[i] != null)
            {
                this.CharacterIds[i] = content.Characters[i].CharacterId;
                // Pairs a minimal Gamer.Character that carries only the id with the preset entry.
                _cachedStats[i] = new SquadPresetCharacterStats(new Gamer.Character { CharacterId = this.CharacterIds[i] }, content.Characters[i]);
            }
        }
    }

    public override void ShiftDeckLeft()
    {
        base.ShiftDeckLeft();

        // Sync cache with new array
        for (var i = 0; i < CharacterIds.Length; ++i)
        {
            if (CharacterIds[i] > 0)
            {
                // After the base compaction, each filled slot finds its stats by id and swaps them
                // into place. Example: ids [0,5] become [5,0]; stats for 5 are found at index 1
                // and swapped to index 0.
                var index = Array.FindIndex(_cachedStats, (s) => s != null && s.Id == CharacterIds[i]);
                if (index != i)
                {
                    var temp = _cachedStats[index];
                    _cachedStats[index] = _cachedStats[i];
                    _cachedStats[i] = temp;
                }
            }
        }
    }

    public override CharacterStats GetCharacterStatsAt(int index)
    {
        // Only valid, filled slots return stats; each read syncs and returns the shared cached
        // instance.
        var character = ValidateSlotIndex(index) && CharacterIds[index] > 0 ? _cachedStats[index] : null;
        if (character != null)
        {
            character.SyncWithGamer();
        }
        return character;
    }

    public bool IsCharacterMissing(int index)
    {
        // A slot counts as missing when its positive id, as a decimal string, is not a key in the
        // gamer's Characters.
        return
            ValidateSlotIndex(index) &&
            CharacterIds[index] > 0 &&
            !SuperNovaModelManager.Instance.Get<Gamer>().Characters.ContainsKey(CharacterIds[index].ToString());
    }

    public MissingLevel GetMissingLevel()
    {
        // Returns the first level other than NONE in slot order: missing equipment in slot 0 is
        // returned even if slot 2 lacks its character.
        for (var i = 0; i < CharacterIds.Length; ++i)
        {
            var level = GetMissingLevel(i);
            if (level != MissingLevel.NONE)
            {
                return level;
            }
        }

        return MissingLevel.NONE;
    }

    public MissingLevel GetMissingLevel(int index)
    {
        // A missing character takes precedence over missing equipment in the same slot.
        if (IsCharacterMissing(index))
        {
            return MissingLevel.CHARACTER;
        }

        var characterStats = GetCharacterStatsAt(index) as SquadPresetCharacterStats;
        if (characterStats != null && characterStats.IsAnyEquipmentMissing())
        {
            return MissingLevel.EQUIPMENT;
        }
        return MissingLevel.NONE;
    }

    public MissingCounter CountMissingObjects()
    {
        var counter = new MissingCounter();
        for (var i = 0; i < CharacterIds.Length; ++i)
        {
            // Each slot adds to only one counter: a missing character counts once and its
            // equipment is not inspected; otherwise each missing equipment slot adds one.
            if (IsCharacterMissing(i))
            {
                counter.characters++;
            }
            else
            {
                var characterStats = GetCharacterStatsAt(i) as SquadPresetCharacterStats;
                if (characterStats != null)
                {
                    for (var j = 0; j < characterStats.Character.NumberOfEquipmentSlots; ++j)
                    {
                        if (characterStats.IsEquipmentMissing(j))
                        {
                            counter.equipments++;
                        }
                    }
                }
            }
        }
        return counter;
    }

    public class MissingCounter
    {
        public int characters = 0;
        public int equipments = 0;
    }

    public enum MissingLevel
    {
        NONE,
        CHARACTER,
        EQUIPMENT
    }
}
