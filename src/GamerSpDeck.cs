/*
 * Manages a player's SP decks, including the SP cost of their cooldown and behavior mods.
 * GetSpConsumed sums each slot's negated cooldown mod times its price under currentEvent, plus a
 * flat charge per deck with a behavior mod. ReplaceCharacterAt hands currentEvent to the target
 * deck before delegating, so the deck can reprice that slot's mod. AutoSetDeck fills the decks,
 * moves characters so that later decks get a first character from earlier ones, then clears every
 * mod.
 */
using System.Collections.Generic;

public class GamerSpDeck : GamerDeckBase<SpDeck>
{
    /// <summary>
    /// Builds MaxDeckSize empty decks; derived overrides of MakeDefaultDecks and MaxDeckSize
    /// already apply here.
    /// </summary>
    public GamerSpDeck ()
    {
        MakeDefaultDecks();
    }
    
    public GamerSpDeck(Dictionary<string, SpDeck> spDecks) 
    {
        SetDecks(spDecks);

        if (_decksInternal.Length < 1)
        {
            MakeDefaultDecks();
        }
    }

    /// <summary>
    /// Flat SP charged once per deck whose BehaviorMod is above 0.
    /// </summary>
    public virtual int BehaviorModCost
    {
        get    { return 20;    }
    }

    public override bool HasMinimumAmountOfCharacters
    {
        get    { return !this.HasEmptyDeck;    }
    }

    public int GetSpConsumed()
    {
        var cost = 0;
        foreach (var deck in _decksInternal)
        {
            for (var i = 0; i < deck.CooldownMod.Length; ++i)
            {
                var mod = deck.CooldownMod[i];
                // Only negative mods add SP: mod -2 on a slot priced 5 adds 10, and an empty slot
                // is priced 0.
                cost += -mod * deck.GetCooldownCost(i, currentEvent);
            }
            
            if (deck.BehaviorMod > 0)
            {
                cost += BehaviorModCost;
            }
        }
        
        return cost;
    }

    public override bool AutoSetDeck(List<RaceMatchBonus> raceBoosts, SquadRestrictionsChecker restrictions = null)
    {
        // Every deck's mods are cleared after filling, so auto-set decks carry no cooldown or
        // behavior mods.
        var result = base.AutoSetDeck(raceBoosts, null);
        FixBrigadeDecks();
        foreach(SpDeck deck in _decksInternal) deck.ResetMods();
        return result;
    }
    /// <summary>
    /// Walks the decks from last to first; a deck with an empty first slot takes the last filled
    /// character of the nearest earlier deck that has one. Example with three decks [A,B,C],
    /// [0,0,0], [0,0,0]: deck 2 skips empty deck 1 and takes C from deck 0, then deck 1 takes B,
    /// giving [A], [B], [C]. Deck 0 never receives, since no deck precedes it.
    /// </summary>
    void FixBrigadeDecks() {
        for(int deckIndex = _decksInternal.Length - 1; deckIndex >= 0; deckIndex--) {
            if (_decksInternal[deckIndex].CharacterIds[0] != 0) continue;
            for(int deckToCut = deckIndex - 1; deckToCut >= 0; deckToCut--) {
                IGamerCharacterStats csToCut = null;
                for(int indexToCut = _decksInternal[deckToCut].CharacterIds.Length - 1; indexToCut >= 0; indexToCut--) {
                    if (_decksInternal[deckToCut].CharacterIds[indexToCut] == 0) continue;
                    csToCut = _decksInternal[deckToCut].GetCharacterStatsAt(indexToCut);
                    _decksInternal[deckToCut].AssignCharacter(indexToCut, null);
                    _decksInternal[deckToCut].CharacterIds[indexToCut] = 0;
                    break;
                }
                if (csToCut == null) continue;
                _decksInternal[deckIndex].AssignCharacter(0, csToCut);
                _decksInternal[deckIndex].CharacterIds[0] = csToCut.Id;
                break;
            }
        }
    }

    /// <summary>
    /// Cooldown mods are indexed by slot, so clearing characters also zeroes them; otherwise the
    /// next character placed in a slot would inherit its mod.
    /// </summary>
    public override void RemoveAllCharactersFromDecks()
    {
        base.RemoveAllCharactersFromDecks();

        foreach(var deck in _decksInternal)
        {
            deck.ResetMods();
        }
    }

    /// <summary>
    /// A difference in emptiness is decided first. When the base finds no change and the other deck
    /// is also a GamerSpDeck, a different deck count or any deck with different cooldown or
    /// behavior mods counts as a change; otherwise the base result stands.
    /// </summary>
    public override bool HasDeckChanged(IGamerDeck compareDeck)
    {
        if (this.IsEmpty != compareDeck.IsEmpty)
        {
            return true;
        }

        var compareBase = base.HasDeckChanged(compareDeck);
        var compare = compareDeck as GamerSpDeck;

        if (!compareBase && compare != null)
        {
            if (_decksInternal.Length != compare._decksInternal.Length)
            {
                return true;
            }

            for (var i = 0; i < _decksInternal.Length; ++i)
            {
                if (!_decksInternal[i].HasSameMods(compare._decksInternal[i]))
                {
                    return true;
                }
            }
        }

        return compareBase;
    }

    public override IGamerDeck GetClone()
    {
        var clone = new GamerSpDeck();
        clone._decksInternal = this.GetDecksClone();
        return clone;
    }

    protected virtual void MakeDefaultDecks()
    {
        _decksInternal = new SpDeck[MaxDeckSize];
        for (var i = 0; i < MaxDeckSize; ++i)
        {
            _decksInternal[i] = new SpDeck();
        }
    }

    public override void ReplaceCharacterAt(DeckPosition position, IGamerCharacterStats newCharacter)
    {
        // The event must reach the deck before the base call; the deck keeps it until its next
        // FixCooldownMod, which reprices the slot's negative mod and then clears it.
        if (currentEvent != null && ValidatePosition(position.deckIndex, position.slotIndex))
        {
            _decksInternal[position.deckIndex].PreAssignCharacter(currentEvent);
        }
        base.ReplaceCharacterAt(position, newCharacter);
    }
}
