using BridaFen.Common;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// Squad of character ids in fixed slots; a value of zero or below marks an empty slot.
/// </summary>
public class DeckBase : ICloneable
{
    public DeckBase()
    {
        // Five slots by default, all starting empty (0).
        CharacterIds = new int[5];
    }

    /// <summary>
    /// Gets the array of character IDs.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("chars")]
    public int[] CharacterIds { get; set; }

    /// <summary>
    /// Gets a value indicating whether this deck is empty.
    /// </summary>
    /// <value><c>true</c> if is empty; otherwise, <c>false</c>.</value>
    public bool IsEmpty
    {
        get
        {
            foreach (int character in CharacterIds)
            {
                if (character > 0)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// True when an empty slot comes before a filled one, e.g. [3,0,7,0,0] needs shifting but
    /// [3,7,0,0,0] does not.
    /// </summary>
    public bool ShouldShiftDeck
    {
        get
        {
            var hasGap = false;
            foreach (var character in CharacterIds)
            {
                if (character <= 0)
                {
                    hasGap = true;
                }
                else if (hasGap)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this deck is full
    /// </summary>
    public bool IsFull
    {
        get
        {
            foreach (int character in CharacterIds)
            {
                // Only exactly 0 counts as empty here, unlike IsEmpty, which treats any id of zero
                // or below as empty.
                if (character == 0)
                {
                    return false;
                }
            }
            return true;
        }
    }
    /// <summary>
    /// Sums base HP of owned characters only; ids missing from the roster add nothing.
    /// </summary>
    public int GetTotalBaseHP()
    {
        var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
        var baseHp = 0;
        foreach (var characterId in CharacterIds)
        {
            if (characterId > 0)
            {
                var gamerCharacter = gamer.Characters.TryGetValue(characterId.ToString());
                if (gamerCharacter != null)
                {
                    baseHp += new CharacterStats(gamerCharacter).Hp;
                }
            }
        }

        return baseHp;
    }

    /// <summary>
    /// Applies the slot 0 leader's HP boost to the squad's base HP, truncated to int; e.g. base
    /// 1000 with a 0.15 boost gives 1150.
    /// </summary>
    public int GetTotalHP()
    {
        var leaderId = CharacterIds[0];
        var leaderHpBoost = 0f;
        if (leaderId > 0)
        {
            var leader = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().Character[leaderId];
            if (leader != null && leader.LeaderSkillId > 0)
            {
                var leaderSkill = ThriftMasterData.LeaderSkill.GetLeaderSkill(leader.LeaderSkillId);
                leaderHpBoost = ThriftMasterData.LeaderSkill.GetHpBoost(leaderSkill.Id);
            }
        }

        var totalHp = (int)(GetTotalBaseHP() * (1 + leaderHpBoost));
        return totalHp;
    }
    /// <summary>
    /// Returns the index if a character is in the decks slots
    /// </summary>
    /// <returns>The index if the character belongs to this deck</returns>
    public int GetCharacterIndex(int characterId)
    {
        // Returns the first matching slot; searching for 0 finds the first empty slot.
        for (var i = 0; i < CharacterIds.Length; ++i)
        {
            if (CharacterIds[i] == characterId)
            {
                return i; //for loop index con only be positive
            }
        }

        return -1;
    }

    /// <summary>
    /// Returns the characterStats by index
    /// </summary>
    /// <param name="index">The index of the character character</param>
    /// <returns>The character stats at the index provided if exists</returns>
    public virtual CharacterStats GetCharacterStatsAt(int index)
    {
        if (this.ValidateSlotIndex(index))
        {
            var gamerId = CharacterIds[index];
            if (gamerId > 0)
            {
                return GetCharacterStatsFromGamer(gamerId);
            }
        }

        return null;
    }
    /// <summary>
    /// Gets the current cooldown for a character.
    /// </summary>
    /// <returns>The time left till this character can be active again in this deck.</returns>
    /// <param name="characterId">Character identifier.</param>
    public virtual int GetCurrentCooldownForCharacter(int characterId)
    {
        CharacterStats characterStats = GetCharacterStatsFromGamer(characterId);
        return characterStats != null ? characterStats.Cooldown : -1;
    }
    /// <summary>
    /// Returns true if a character is in this deck
    /// </summary>
    /// <param name="characterId">The character's id</param>
    /// <returns>If the character belongs to this deck</returns>
    public bool HasCharacter(int characterId)
    {
        return GetCharacterIndex(characterId) >= 0;
    }

    /// <summary>
    /// Gets all characters from the deck
    /// </summary>
    /// <returns>Returns a list of all characters</returns>
    public List<int> GetAllCharacters()
    {
        var characters = new List<int>();
        foreach (int charId in CharacterIds)
        {
            if (charId > 0)
            {
                characters.Add(charId);
            }
        }
        return characters;
    }

    /// <summary>
    /// Clone of the object
    /// Note: it does not change the original base!
    /// </summary>
    /// <returns>A clone of the base</returns>
    public virtual object Clone()
    {
        // Always produces a plain Deck regardless of the runtime type, and copies the id array so
        // edits to the clone don't affect this deck.
        var clone = new Deck();
        clone.CharacterIds = (int[])this.CharacterIds.Clone();
        return clone;
    }

    public bool ValidateSlotIndex(int index)
    {
        return index >= 0 && index < CharacterIds.Length;
    }

    public virtual void AssignCharacter(int slotIndex, IGamerCharacterStats characterStats)
    {
        if (this.ValidateSlotIndex(slotIndex))
        {
            // Passing null clears the slot.
            var id = characterStats == null ? 0 : characterStats.Id;
            CharacterIds[slotIndex] = id;
        }
    }

    /// <summary>
    /// Compacts non-zero ids to the front in their original order, e.g. [0,4,0,9,0] becomes
    /// [4,9,0,0,0].
    /// </summary>
    public virtual void ShiftDeckLeft()
    {
        var position = 0;
        for (var i = 0; i < CharacterIds.Length; i++)
        {
            var characterId = CharacterIds[i];
            if (characterId != 0)
            {
                if (position < i)
                {
                    CharacterIds[position] = characterId;
                    CharacterIds[i] = 0;
                }

                position++;
            }
        }
    }

    protected CharacterStats GetCharacterStatsFromGamer(int charId)
    {
        var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
        var gamerChar = gamer.Characters.TryGetValue(charId.ToString());
        CharacterStats stats = null;
        if (gamerChar != null)
        {
            stats = new CharacterStats(gamerChar);
        }

        return stats;
    }
}
