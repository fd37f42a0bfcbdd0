/*
 * PvP deck that stores each slot's current cooldown beside its character id. AssignCharacter
 * records the character's CurrentCooldown, or -1 for no character, and ShiftDeckLeft moves
 * cooldowns with their characters. The lookups return -1 when the character is not in the deck,
 * and CanCoolDown is true when any slot holds a positive cooldown.
 */
using Newtonsoft.Json;

public class PvpDeck : DeckBase
{
    public PvpDeck()
    {
		// CharacterIds must already be set by the base constructor; new slots start at 0, not the
		// -1 used for emptied slots.
		Cooldowns = new int[CharacterIds.Length];
    }

    [JsonProperty("cooldowns")]	public int[] Cooldowns	{ get; set; }

    public bool CanCoolDown
    {
        get
        {
            foreach(var cooldown in Cooldowns)
            {
                if (cooldown > 0)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public int GetCooldownForCharacter(int charId)
    {
        // Linear search that takes the first slot with this id.
        var charIndex = -1;
        for (var i = 0; i < CharacterIds.Length; ++i)
        {
            if (CharacterIds[i] == charId)
            {
                charIndex = i;
                break;
            }
        }

        return charIndex < 0 ? -1 : Cooldowns[charIndex];
    }

    public override object Clone()
    {
        var clone = new PvpDeck();
        clone.CharacterIds = (int[])CharacterIds.Clone();
        clone.Cooldowns = (int[])Cooldowns.Clone();

        return clone;
    }

    public override int GetCurrentCooldownForCharacter(int characterId)
    {
        // Returns -1 unless the index found passes ValidateSlotIndex.
        var index = GetCharacterIndex(characterId);
        if (ValidateSlotIndex(index))
        {
            return Cooldowns[index];
        }

        return -1;
    }

    public override void AssignCharacter(int slotIndex, IGamerCharacterStats characterStats)
    {
        base.AssignCharacter(slotIndex, characterStats);
        
        // Cooldowns is a settable JSON property, so its length can differ from CharacterIds; the
        // stored cooldown is written only if the slot fits inside it.
        if (ValidateCooldownIndex(slotIndex))
        {
            var currentCooldown = characterStats == null ? -1 : characterStats.CurrentCooldown;
            Cooldowns[slotIndex] = currentCooldown;
        }
    }

    /// <summary>
    /// Same compaction as the SP variant, but an emptied slot's cooldown becomes -1, matching what
    /// AssignCharacter stores for no character. Example: ids [0,4,0,8] with cooldowns [-1,3,-1,0]
    /// become [4,8,0,0] and [3,0,-1,-1].
    /// </summary>
    public override void ShiftDeckLeft()
    {
        var index = 0;
        for (var i = 0; i < CharacterIds.Length; ++i)
        {
            if (CharacterIds[i] == 0)
            {
                continue;
            }
            
            if (index < i)
            {
                CharacterIds[index] = CharacterIds[i];
                CharacterIds[i] = 0;

                Cooldowns[index] = Cooldowns[i];
                Cooldowns[i] = -1;
            }

            index++;
        }
    }

    private bool ValidateCooldownIndex(int index)
    {
        return
            0 <= index &&
            index < Cooldowns.Length;
    }
}
