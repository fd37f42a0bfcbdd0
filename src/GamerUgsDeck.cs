/*
 * Variant of the SP deck collection for UGS decks: four decks of three characters, with a
 * behavior-mod cost read from the "behavior_ugs_cost" master key, falling back to the inherited
 * 20. The dictionary constructor copies UgsDeck values into an SpDeck dictionary for SetDecks and
 * restores defaults when nothing loads. CalculateUgsPower sums master-data UgsPower over the
 * character ids in the decks.
 */
using System.Collections.Generic;
using ThriftMasterData;
using BridaFen.Common;


public class GamerUgsDeck : GamerSpDeck
{
    public GamerUgsDeck()
    {
    }

    public GamerUgsDeck(Dictionary<string, UgsDeck> ugsDecks)
    {
        var decks = new Dictionary<string, SpDeck>();
        foreach (var deckEntry in ugsDecks)
        {
            decks.Add(deckEntry.Key, deckEntry.Value);
        }
        SetDecks(decks);

        if (_decksInternal.Length < 1)
        {
            MakeDefaultDecks();
        }
    }

    public override int BehaviorModCost
    {
        get
        {
            return KeyValue.GetIntValue("behavior_ugs_cost", base.BehaviorModCost);
        }
    }

    public override int MaxCharacterPerDeck
    {
        get    { return 3;    }
    }

    public override int MaxDeckSize
    {
        get    { return 4;    }
    }

    public float CalculateUgsPower()
    {
        var power = 0f;
        // Ids missing from the Character master table add nothing; the power is added once for
        // each id the list holds, and empty decks give 0.
        var charIds = this.GetAllCharactersInDecks();
        var characters = SuperNovaModelManager.Instance.Get<MasterData>().Character;
        foreach (var charId in charIds)
        {
            var character = characters.TryGetValue(charId, null);
            if (character != null)
            {
                power += character.UgsPower;
            }
        }

        return power;
    }

    public override IGamerDeck GetClone()
    {
        var clone = new GamerUgsDeck();
        clone._decksInternal = this.GetDecksClone();
        return clone;
    }

    protected override void MakeDefaultDecks()
    {
        // Also runs from the base constructor, so defaults are four UgsDeck entries.
        _decksInternal = new UgsDeck[MaxDeckSize];
        for (var i = 0; i < MaxDeckSize; ++i)
        {
            _decksInternal[i] = new UgsDeck();
        }
    }
}
