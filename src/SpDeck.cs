/*
 * Deck with per-slot cooldown mods, one behavior mod, and SP pricing for those mods.
 * GetCooldownCost prices a slot at 0 when empty, otherwise at an event cost for that character,
 * then the event default, then CooldownCost. The private currentEvent is set by PreAssignCharacter
 * and read by the next AssignCharacter or FixCooldownModForAll; FixCooldownMod clears it once it
 * reprices a filled slot. FixCooldownMod also raises a mod so that cooldown plus mod is not below
 * zero.
 */
using System.Linq;
using Newtonsoft.Json;
using ThriftMasterData;
using BridaFen.Common;


public class SpDeck : DeckBase
{
    private EventStatus.Event currentEvent;

    public SpDeck ()
    {
        // Sized from CharacterIds so that mod indexes line up with slot indexes.
        CooldownMod = new int[this.CharacterIds.Length];
		BehaviorMod = 0;
    }

    [JsonProperty("cooldownMod")] public int[] CooldownMod		{ get; set; }
    [JsonProperty("behaviorMod")] public int BehaviorMod		{ get; set; }

    public virtual bool EnableBehaviorMod
    {
        get    {   return true;    }
    }

    protected virtual int CooldownCost
    {
        get    {    return 5;    }
    }

    public override object Clone()
    {
        var clone = new SpDeck();
        clone.CharacterIds = (int[])this.CharacterIds.Clone();
        clone.CooldownMod = (int[])this.CooldownMod.Clone();
        clone.BehaviorMod = this.BehaviorMod;

        return clone;
    }

    public override int GetCurrentCooldownForCharacter(int characterId)
    {
        var charIndex = GetCharacterIndex(characterId);
        if (charIndex >= 0)
        {
            var characterStats = GetCharacterStatsFromGamer(characterId);
            if (characterStats != null)
            {
                // Effective cooldown is the base cooldown plus the slot mod, for example 4 with
                // mod -2 gives 2; -1 when the character is absent or the gamer has no stats for
                // it.
                return characterStats.Cooldown + CooldownMod[charIndex];
            }
        }

        return -1;
    }

    public override void AssignCharacter(int slotIndex, IGamerCharacterStats characterStats)
    {
        // The price is taken before the base call so it reflects the slot as it was;
        // FixCooldownMod compares it with the price after assignment.
        int previousCooldownCost = GetCooldownCost(slotIndex, currentEvent);
        base.AssignCharacter(slotIndex, characterStats);
        FixCooldownMod(slotIndex, characterStats, previousCooldownCost);
    }

    public void FixCooldownModForAll()
    {
        for (var i = 0; i < this.CharacterIds.Length; ++i)
        {
            // Before and after prices here are for the same character, so the repricing loop
            // changes nothing and only clamping applies; the first filled slot clears
            // currentEvent, so later slots are priced without the event.
            var costBefore = this.GetCooldownCost(i, currentEvent);
            var character = this.GetCharacterStatsAt(i);
            FixCooldownMod(i, character, costBefore);
        }
    }

    public void UpdateCooldonwMod(int index, int delta)
    {
        // Adds delta without clamping; out-of-range indexes are ignored.
        if (ValidateCooldownModIndex(index))
        {
            CooldownMod[index] += delta;
        }
    }

    public int GetCooldownMod(int index)
    {
        if (ValidateCooldownModIndex(index))
        {
            return CooldownMod[index];
        }

        return 0;
    }
    
    /// <summary>
    /// Precedence example: with an event whose master row for this character has SpCost 12, returns
    /// 12; with no such row but DefaultSpCost 8, returns 8; otherwise CooldownCost. An invalid
    /// index also falls through to CooldownCost, not 0.
    /// </summary>
    public int GetCooldownCost(int index, EventStatus.Event evt = null)
    {
        if (ValidateSlotIndex(index))
        {
            if (CharacterIds[index] == 0)
            {
                return 0;
            }

            if (evt != null)
            {
                // Rows with SpCost of 0 or less are ignored, so they fall back to the event
                // default.
                var eventCostMaster = SuperNovaModelManager.Instance.Get<MasterData>().EventPvpSPCost.Values
                    .FirstOrDefault(c => evt.Id == c.EventId && c.CharacterId == CharacterIds[index] && c.SpCost > 0);

                if (eventCostMaster != null)
                {
                    return eventCostMaster.SpCost;
                }

                if (evt.DefaultSpCost > 0)
                {
                    return evt.DefaultSpCost;
                }
            }
        }

        return CooldownCost;
    }

    public void SetBehaviorMod(Const.StageUnitMovementType type)
    {
        // Stores the enum's integer value; GamerSpDeck charges BehaviorModCost when it is above 0.
        BehaviorMod = (int)type;
    }

    public void ResetMods()
    {
        for (var i = 0; i < CooldownMod.Length; ++i)
        {
            CooldownMod[i] = 0;
        }
        BehaviorMod = 0;
    }

    public bool HasSameMods(SpDeck otherDeck)
    {
        // Decks match only if their mod arrays have equal length and entries and their behavior
        // mods are equal; character ids are not compared.
        if (CooldownMod.Length != otherDeck.CooldownMod.Length)
        {
            return false;
        }

        for (var i = 0; i < CooldownMod.Length; ++i)
        {
            if (CooldownMod[i] != otherDeck.CooldownMod[i])
            {
                return false;
            }
        }

        return BehaviorMod == otherDeck.BehaviorMod;
    }

    private bool ValidateCooldownModIndex(int index)
    {
        return index >= 0 && index < CooldownMod.Length;
    }

    public void PreAssignCharacter(EventStatus.Event evt)
    {
        currentEvent = evt;
    }

    private void FixCooldownMod(int slotIndex, IGamerCharacterStats characterStats, int previousCooldownCost)
    {
        // Clamps first: cooldown 3 with mod -5 becomes -3. Then, with an event and a positive old
        // price, it raises a negative mod while its SP at the new price exceeds the SP spent at
        // the old one. Example: old price 5 and mod -3 give spUsed -15; at new price 8, -24 and
        // -16 are below -15, so the mod rises to -1 (-8). A lower new price leaves the mod
        // unchanged.
        int chAssignedCd = characterStats == null ? 0 : characterStats.Cooldown;
        if (ValidateCooldownModIndex(slotIndex))
        {
            if (CooldownMod[slotIndex] + chAssignedCd < 0)
            {
                CooldownMod[slotIndex] = -chAssignedCd;
            }

            if (currentEvent != null && previousCooldownCost > 0)
            {
                int cooldownCost = GetCooldownCost(slotIndex, currentEvent);
                int spUsed = previousCooldownCost * CooldownMod[slotIndex];
                while(CooldownMod[slotIndex] < 0 && (cooldownCost * CooldownMod[slotIndex]) < spUsed)
                {
                    CooldownMod[slotIndex]++;
                }

                // The event covers one assignment only; PreAssignCharacter must be called again
                // before the next event-priced assignment.
                currentEvent = null;
            }
        }
    }
}
