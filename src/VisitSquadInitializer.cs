/*
 * Fills a squad view from another gamer's raw character decks by turning them into a GamerDeck and
 * building CharacterProfileStats for each occupied slot of the chosen deck. Init must run before
 * GetCharacterStats, because that method reads the stored decks, deck index and profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// This is a modified clone of SquadInitializer. It renders the squads of another user.
public class VisitSquadInitializer : SquadInitializer
{
    private List<List<Gamer.Character>> _gamerCharDecks;
    private GamerProfile _profile;

    public void Init(List<List<Gamer.Character>> gamerCharDecks, int deckIndex, Const.DeckType deckType, GamerProfile profile, Action<CharacterStats> onSelectCharacter = null)
    {
        // A null deck list clears every commander slot and returns before any state is stored, so
        // no selection handler is attached.
        if (gamerCharDecks == null)
        {
            for (int i = 0; i < this.commanderInitializers.Length; i++)
            {
                commanderInitializers[i].Initialize(null, i, null, null, null, null, null, null, null);
            }

            return;
        }

        _gamerCharDecks = gamerCharDecks;
        this.Decks = ConvertToGamerDeck(gamerCharDecks);
        this.DeckIndex = deckIndex;
        this.DeckType = deckType;
        _profile = profile;
        this.OnSelectCharacter += onSelectCharacter;

        for (int i = 0; i < commanderInitializers.Length; i++)
        {
            // Only positions that the converted deck reports as valid are initialised, and the
            // other commander slots are left as they are.
            if (Decks.ValidatePosition(DeckIndex, i))
            {
                int characterId = Decks.GetCharacterAtPos(DeckIndex, i);
                CharacterStats stats = GetCharacterStats(characterId);
                DeckBase playerDeck = Decks.GetDeck(DeckIndex);
                commanderInitializers[i].Initialize(stats, i, playerDeck, null, null, null, null, null, this.OnCommanderClicked);
            }
        }

        squadNumber.text = (deckIndex + 1).ToString();
        UpdateLeaderSkillAndHP();
    }

    private GamerDeck ConvertToGamerDeck(List<List<Gamer.Character>> gamerCharDecks)
    {
        Dictionary<string, Deck> deckDictionary = new Dictionary<string, Deck>();
        // Keys start at "1" and empty slots become id 0, so [[A, null]] becomes deck "1" with ids
        // [A.CharacterId, 0].
        int key = 1;
        foreach (var gamerCharDeck in gamerCharDecks)
        {
            Deck d = new Deck();
            var charIds = new List<int>();
            foreach (var gamerChar in gamerCharDeck)
            {
                charIds.Add(gamerChar == null ? 0 : gamerChar.CharacterId);
            }

            d.CharacterIds = charIds.ToArray();
            deckDictionary.Add(key.ToString(), d);
            key++;
        }

        return new GamerDeck(deckDictionary);
    }

    private CharacterStats GetCharacterStats(int charId)
    {
        // Takes the first non-null character of the current deck with this id, and returns null
        // when none matches, as for an id of 0.
        var char1 = _gamerCharDecks[DeckIndex].Find(gc => gc != null ? gc.CharacterId == charId : false);
        if (char1 == null)
        {
            return null;
        }

        return new CharacterProfileStats(char1, _profile);
    }
}
