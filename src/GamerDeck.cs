using BridaFen.Common;
using System.Collections.Generic;
using ThriftMasterData;

/// <summary>
/// GamerDeck
/// A deck that is saved on a gamer's account
/// </summary>
public class GamerDeck : GamerDeckBase<Deck>
{
    public GamerDeck()
    {
    }

    public GamerDeck(Dictionary<string, Deck> decks)
    {
        SetDecks(decks);
    }

    public override IGamerDeck GetClone()
    {
        var deckClone = new GamerDeck();
        deckClone._decksInternal = GetDecksClone();

        return deckClone;
    }
}
