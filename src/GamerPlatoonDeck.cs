/*
 * Specializes the SP deck collection for platoon decks: five characters per deck, three decks, and
 * behavior mods that cost no SP. The dictionary constructor copies each platoon deck into an
 * SpDeck-typed dictionary so the inherited SetDecks can load it, then falls back to default decks
 * when none were loaded.
 */
using System.Collections.Generic;


public class GamerPlatoonDeck : GamerSpDeck
{
    public GamerPlatoonDeck()
    {
    }

    public GamerPlatoonDeck(Dictionary<string, PlatoonDeck> platoonDecks)
    {
        // SetDecks here takes SpDeck values, so each PlatoonDeck is re-added under its original
        // key.
        var decks = new Dictionary<string, SpDeck>();
        foreach (var deckEntry in platoonDecks)
        {
            decks.Add(deckEntry.Key, deckEntry.Value);
        }
        SetDecks(decks);

        // If loading produced no decks, three empty platoon decks are created instead.
        if (_decksInternal.Length < 1)
        {
            MakeDefaultDecks();
        }
    }

    public override int BehaviorModCost
    {
        get    { return 0; }
    }

    public override int MaxCharacterPerDeck
    {
        get    { return 5;    }
    }

    public override int MaxDeckSize
    {
        get    { return 3;    }
    }

    public override IGamerDeck GetClone()
    {
        var clone = new GamerPlatoonDeck();
        clone._decksInternal = this.GetDecksClone();
        return clone;
    }

    protected override void MakeDefaultDecks()
    {
        // This override also runs from the base parameterless constructor, so PlatoonDeck defaults
        // exist before any constructor body here; MaxDeckSize is a constant, so that early call is
        // well defined.
        _decksInternal = new PlatoonDeck[MaxDeckSize];
        for (var i = 0; i < MaxDeckSize; ++i)
        {
            _decksInternal[i] = new PlatoonDeck();
        }
    }
}
