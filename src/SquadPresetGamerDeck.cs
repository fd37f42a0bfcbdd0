/*
 * Collection of squad preset decks loaded from a keyed dictionary, with cloning and a total of
 * missing objects. CountMissingObjects adds each deck's character and equipment counts into one
 * MissingCounter; with no decks both totals stay 0.
 */
using System.Collections.Generic;

public class SquadPresetGamerDeck : GamerDeckBase<SquadPresetDeck>
{
    public SquadPresetGamerDeck()
    {
    }

    public SquadPresetGamerDeck(Dictionary<string, SquadPresetDeck> decks)
    {
        this.SetDecks(decks);
    }

    public override IGamerDeck GetClone()
    {
        var clone = new SquadPresetGamerDeck();
        clone._decksInternal = this.GetDecksClone();
        return clone;
    }

    public SquadPresetDeck.MissingCounter CountMissingObjects()
    {
        var counter = new SquadPresetDeck.MissingCounter();
        foreach (var deck in _decksInternal)
        {
            var c = deck.CountMissingObjects();
            counter.characters += c.characters;
            counter.equipments += c.equipments;
        }
        return counter;
    }
}
