/*
 * Holds a player's PvP decks and answers cooldown questions across them. CanCooldown reports
 * whether any deck has a positive cooldown, and GetCooldownForCharacter searches the decks in
 * order and returns the first cooldown that is not -1, or -1 when none is found.
 */
using System.Collections.Generic;


public class GamerPvpDeck : GamerDeckBase<PvpDeck>
{
    public GamerPvpDeck()
    {
    }

    public GamerPvpDeck(Dictionary<string, PvpDeck> pvpDecks)
    {
        this.SetDecks(pvpDecks);
    }

    public override bool CanCooldown
    {
        get
        {
            foreach (var deck in _decksInternal)
            {
                if (deck.CanCoolDown)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public override IGamerDeck GetClone()
    {
        var clone = new GamerPvpDeck();
        clone._decksInternal = this.GetDecksClone();
        return clone;
    }

    /// <summary>
    /// If the same character sits in two decks, the earlier deck's cooldown wins; a stored -1 is
    /// skipped and the search goes on to the next deck.
    /// </summary>
    public virtual int GetCooldownForCharacter(int characterId)
    {
        foreach (var deck in _decksInternal)
        {
            var cd = deck.GetCooldownForCharacter(characterId);
            if (cd > -1)
            {
                return cd;
            }
        }

        return -1;
    }
}
