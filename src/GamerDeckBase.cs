/*
 * Manages an array of decks of character ids, answering queries across all of them and rewriting
 * them in place. SetDecks fills the array from a dictionary's values; GetDecks and
 * GetCharacterArray hand out the live arrays. AutoSetDeck ranks the gamer's characters by
 * race-boosted power, with name as the tie-break, and may build restriction-aware candidate
 * lineups. It writes the winner through AssignCharacters. SetEvent must be called before
 * AutoSetDeck for event deaths and stat multipliers to apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BridaFen.Common;
using ThriftMasterData;

public abstract class GamerDeckBase<T> : IGamerDeck where T : DeckBase
{
    /// <summary>
    /// Starts empty so the queries work before SetDecks. RemoveAllCharactersFromDecks reads element
    /// 0 and needs at least one deck.
    /// </summary>
    protected T[] _decksInternal = new T[0];
    /// <summary>
    /// Set by SetEvent; when non-null, auto setup skips the characters this event marks dead and
    /// applies its raid-boss stat multipliers.
    /// </summary>
    protected EventStatus.Event currentEvent;
    /// <summary>
    /// Stride used by AssignCharacters and CreateTemptativeDecks; deck slots at or beyond it are
    /// cleared on assignment.
    /// </summary>
    public virtual int MaxCharacterPerDeck { get { return 5; } }
    /// <summary>
    /// Number of decks the auto setup fills; AssignCharacters clears decks at this index or above.
    /// </summary>
    public virtual int MaxDeckSize { get { return 3; } }

    /// <summary>
    /// Returns the number of decks inside the instance
    /// </summary>
    public int DeckCount { get { return _decksInternal.Length; } }

    /// <summary>
    /// Returns the amount of characters in all decks
    /// </summary>
    public int CharacterCount
    {
        // Counts positive ids only, so zero or negative slot values count as empty.
        get
        {
            var counter = 0;
            foreach (var deck in _decksInternal)
            {
                foreach (var character in deck.CharacterIds)
                {
                    if (character > 0)
                    {
                        counter++;
                    }
                }
            }

            return counter;
        }
    }

    /// <summary>
    /// True as soon as any deck has an occupied slot after an empty one, e.g. [7, 0, 9, 0, 0].
    /// </summary>
    public bool ShouldShiftDeck
    {
        get
        {
            foreach (var squad in _decksInternal)
            {
                if (squad.ShouldShiftDeck)
                {
                    return true;
                }
            }

            return false;
		}
    }

    /// <summary>
    /// Returns if this instance is full
    /// </summary>
    public bool IsFull
    {
        // With zero decks, both IsFull and IsEmpty are true, since neither loop finds a
        // counterexample.
        get
        {
            foreach (var squad in _decksInternal)
            {
                if (!squad.IsFull)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Returns if this instance is empty
    /// </summary>
    public bool IsEmpty
    {
        get
        {
            foreach (var squad in _decksInternal)
            {
                if (!squad.IsEmpty)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Returns if this instance HasEmptyDeck
    /// </summary>
    public bool HasEmptyDeck
    {
        get
        {
            // Needs only one empty deck, where IsEmpty needs all of them; false when there are no
            // decks.
            return Array.Exists(_decksInternal, x => x.IsEmpty);
        }
    }

    /// <summary>
    /// Returns if deck cooldown can be applied
    /// </summary>
    /// <value><c>true</c> if can cooldown; otherwise, <c>false</c>.</value>
    public virtual bool CanCooldown
    {
        get
        {
            return false;
        }
    }

    public virtual bool HasMinimumAmountOfCharacters
    {
        get
        {
            return !IsEmpty;
        }
    }

    /// <summary>
    /// Validates the position.
    /// </summary>
    /// <returns><c>true</c>, if position was validated, <c>false</c> otherwise.</returns>
    /// <param name="deckIndex">Deck index.</param>
    /// <param name="slotIndex">Slot position index.</param>
    public bool ValidatePosition(int deckIndex, int slotIndex)
    {
        // Checks the deck index here, then leaves the slot range to the deck's own array length.
        if (deckIndex >= 0 && deckIndex < _decksInternal.Length)
        {
            var deck = _decksInternal[deckIndex];
            return deck.ValidateSlotIndex(slotIndex);
        }
        return false;
    }

    /// <summary>
    /// Returns the character id at the specified deck and slot
    /// </summary>
    /// <returns>The character id at the position.</returns>
    public int GetCharacterAtPos(int deckIndex, int slotIndex)
    {
        // Unchecked: both indexes must pass ValidatePosition, or the array access throws
        // IndexOutOfRangeException.
        return _decksInternal[deckIndex].CharacterIds[slotIndex];
    }
    /// <summary>
    /// Gets the deck at the index
    /// </summary>
    /// <returns>The deck.</returns>
    public DeckBase GetDeck(int deckIndex)
    {
        // Slot 0 only reuses the deck-index check, so a deck with a zero-length id array also
        // yields null.
        return ValidatePosition(deckIndex, 0) ? _decksInternal[deckIndex] : null;
    }

    /// <summary>
    /// Sets the decks of this instance from a dictionary
    /// </summary>
    /// <param name="decks">The decks to set</param>
    public void SetDecks(Dictionary<string, T> decks)
    {
        // Keys are discarded, so each deck's index follows the dictionary's enumeration order of
        // values.
        _decksInternal = decks.Values.ToArray();
    }

    /// <summary>
    /// Returns a squads vector reference
    /// </summary>
    /// <returns>The Squads array reference</returns>
    public T[] GetDecks()
    {
        // The live array, so callers' changes affect this instance.
        return _decksInternal;
    }

    /// <summary>
    /// Gets a clone of the decks in this instance.
    /// Note: it always clones to <see cref="Deck"/>
    /// </summary>
    /// <returns>The decks clone.</returns>
    public T[] GetDecksClone()
    {
        var decksList = new List<T>();
        foreach (var deck in _decksInternal)
        {
            // The cast succeeds only when the deck's Clone returns a T; DeckBase.Clone builds a
            // Deck.
            decksList.Add((T)deck.Clone());
        }

        return decksList.ToArray();
    }

    /// <summary>
    /// Returns true if the character is inside any of the decks
    /// For now thats used to filter the indexes that inside/outside a deck
    /// </summary>
    public bool IsCharacterInDeck(int charId)
    {
        foreach (var deck in _decksInternal)
        {
            if (deck.HasCharacter(charId))
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Returns the deck number and index for a character's id
    /// </summary>
    /// <returns>The deck index for character.</returns>
    /// <param name="id">Identifier.</param>
    public DeckPosition GetCharacterDeckPosition(int id)
    {
        // The default position comes back unchanged when no deck holds the id. Otherwise the first
        // match wins, searching deck by deck, then slot by slot.
        var result = DeckPosition.CreateDefault();
        for (var i = 0; i < _decksInternal.Length; ++i)
        {
            var deck = _decksInternal[i];
            var characterIndex = deck.GetCharacterIndex(id);
            if (characterIndex >= 0) //for loop index con only be positive
            {
                result.deckIndex = i;
                result.slotIndex = characterIndex;
                break;
            }
		}
		return result;
    }

    /// <summary>
    /// Gets all characters in decks.
    /// </summary>
    /// <returns>The all characters in decks.</returns>
    public List<int> GetAllCharactersInDecks()
    {
        var characters = new List<int>();
        foreach (var key in _decksInternal)
        {
            characters.AddRange(key.GetAllCharacters());
        }

        return characters;
    }

    /// <summary>
    /// Return if the character Ids array changes from all decks
    /// </summary>
    /// <param name="compareDeck"> Deck with which to compare</param>
    public virtual bool HasDeckChanged(IGamerDeck compareDeck)
    {
        // Compares by position over the flattened ids, so the same characters in other slots or
        // decks count as a change, and empty slots count too.
        var originalDeck = GetFlatCharacterArray();
        var comparableDeck = compareDeck.GetFlatCharacterArray();
        if (originalDeck.Length != comparableDeck.Length)
        {
            return true;
        }
        for (var i = 0; i < originalDeck.Length; ++i)
        {
            if (originalDeck[i] != comparableDeck[i])
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns a flat list of character ids from all decks
    /// </summary>
    /// <returns>The flatten character array.</returns>
    public int[] GetFlatCharacterArray()
    {
        var charsList = new List<int>();
        foreach (var deck in _decksInternal)
        {
            // Keeps empty slots so each deck keeps its full width and positions line up between
            // instances.
            charsList.AddRange(deck.CharacterIds);
        }

        return charsList.ToArray();
    }

    /// <summary>
    /// Returns a jagged array of ints containing the characters in the decks
    /// </summary>
    /// <returns>The character array.</returns>
    public int[][] GetCharacterArray()
    {
        var charactersArr = new int[_decksInternal.Length][];
        for (var i = 0; i < _decksInternal.Length; ++i)
        {
            charactersArr[i] = _decksInternal[i].CharacterIds;
        }

        return charactersArr;
    }

    public void ShiftDecksLeft()
    {
        foreach (var deck in _decksInternal)
        {
            deck.ShiftDeckLeft();
        }
    }

    /// <summary>
    /// Returns the first character id from all the decks (starting from the first to the last deck)
    /// </summary>
    public int GetFirstCharacter()
    {
        // Returns 0 when no slot in any deck holds a positive id.
        var gamerChars = GetFlatCharacterArray();
        foreach (int charId in gamerChars)
        {
            if (charId > 0)
            {
                return charId;
            }
        }
        return 0;
    }
    public void SetEvent(EventStatus.Event evt)
    {
        currentEvent = evt;
    }

    public EventStatus.Event GetEvent()
    {
        return currentEvent;
    }

    /// <summary>
    /// Invalid positions are ignored. A null newCharacter clears the slot to 0 through
    /// AssignCharacter.
    /// </summary>
    public virtual void ReplaceCharacterAt(DeckPosition position, IGamerCharacterStats newCharacter)
    {
        if (this.ValidatePosition(position.deckIndex, position.slotIndex))
        {
            var deck = _decksInternal[position.deckIndex];
            deck.AssignCharacter(position.slotIndex, newCharacter);
        }
    }

    /// <summary>
    /// Per-call cache built by GetCharacterStatsCache, holding the stats list and, keyed by
    /// character id, the race-boosted power and the trimmed lowercase name.
    /// </summary>
    private struct AutoSetDeckGamerStatsResult
    {
        public List<IGamerCharacterStats> allGamerCharacterStats;
        public Dictionary<int, int> charactersPower;
        public Dictionary<int, string> charactersNames;

        /// <summary>
        /// Clears before nulling, which empties the list and maps for every holder of these
        /// references, including AutoSetDeck's locals. It must therefore run only after
        /// AssignCharacters has used them.
        /// </summary>
        public void CleanUp()
        {
            this.allGamerCharacterStats.Clear();
            this.allGamerCharacterStats = null;
            this.charactersPower.Clear();
            this.charactersPower = null;
            this.charactersNames.Clear();
            this.charactersNames = null;
        }
    }

    /// <summary>
    /// A candidate lineup. stats holds MaxDeckSize × MaxCharacterPerDeck entries in deck-major
    /// order, with null for unfilled slots. power sums the chosen characters' cached power, and
    /// correctSize turns false when a restricted squad ends short.
    /// </summary>
    public struct TemptativeDeck
    {
        public List<IGamerCharacterStats> stats;
        public int power;
        public bool correctSize;

        /// <summary>
        /// A candidate that fills every restricted squad ranks above one that does not. Between
        /// equals, a positive result means this one is stronger, e.g. power 1200 vs 1000 gives 200.
        /// A default TemptativeDeck (power 0, correctSize false) never ranks above a candidate.
        /// </summary>
        public int Compare(TemptativeDeck d)
        {
            if (this.correctSize == d.correctSize)
            {
                return this.power - d.power;
            }

            return this.correctSize ? 1 : -1;
        }
    }

    /// <summary>
    /// Skips characters the current event marks dead and applies the event multipliers before power
    /// is read. Power excludes equipment and is then adjusted for race boosts. count follows the
    /// list position, which lags the loop once characters are skipped.
    /// </summary>
    private AutoSetDeckGamerStatsResult GetCharacterStatsCache(List<RaceMatchBonus> raceBoosts)
    {
        var charResult = new AutoSetDeckGamerStatsResult();

        var gamer = SuperNovaModelManager.Instance.Get<Gamer>();

        charResult.allGamerCharacterStats = new List<IGamerCharacterStats>();
        charResult.charactersPower = new Dictionary<int, int>();
        charResult.charactersNames = new Dictionary<int, string>();

        var count = 0;
        var power = 0;
        var race = 0;

        foreach (var gamerChar in gamer.Characters.Values)
        {
            var characterStats = gamerChar.GetStats();

            if (this.currentEvent != null)
            {
                if (this.currentEvent.IsCharacterDead(gamerChar.CharacterId))
                {
                    continue;
                }
                characterStats.SetStatsMultiplier(this.currentEvent, Const.DeckType.RaidBoss);
            }

            charResult.allGamerCharacterStats.Add(characterStats);

            power = charResult.allGamerCharacterStats[count].GetAllStatsWithoutEquipments().Power;
            race = charResult.allGamerCharacterStats[count].Race;
            
            charResult.charactersPower[gamerChar.CharacterId] = CharacterHelper.GetStatWithRaceBoosts(power, race, raceBoosts);
            // Trimmed and lowercased so the name tie-break ignores case and surrounding spaces.
            charResult.charactersNames[gamerChar.CharacterId] = charResult.allGamerCharacterStats[count].Name.Trim().ToLower();
            count++;
        }

        return charResult;
    }

    /// <summary>
    /// Automatically sets up the player's squads based on who is best across all characters
    /// </summary>
    public virtual bool AutoSetDeck(List<RaceMatchBonus> raceBoosts, SquadRestrictionsChecker restrictions = null)
    {
        var charsAndStatsRes = this.GetCharacterStatsCache(raceBoosts);
        var sortedCharacterStats = charsAndStatsRes.allGamerCharacterStats;
        var charactersPower = charsAndStatsRes.charactersPower;
        var charactersNames = charsAndStatsRes.charactersNames;

        // No eligible character, e.g. all are dead in the current event: returns false and leaves
        // the decks untouched.
        if (sortedCharacterStats.Count == 0)
        {
            charsAndStatsRes.CleanUp();
            return false;
        }

        // Under an event with permanence, each deck member the event marks dead is passed to
        // gamer.EquipCharacter with null.
        if (this.currentEvent != null && this.currentEvent.HasPermanence)
        {
            var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
            foreach (var gamerCharId in this.GetAllCharactersInDecks())
            {
                if (this.currentEvent.IsCharacterDead(gamerCharId))
                {
                    gamer.EquipCharacter(gamerCharId, null);
                }
            }
        }

        var aPower = 0;
        var bPower = 0;
        var aName = string.Empty;
        var bName = string.Empty;
        // Sorts in place, highest power first, then by name ascending; e.g. powers 900 'b', 900
        // 'a' and 1200 end as 1200, 'a', 'b'. This is the cache's own list, so
        // CreateTemptativeDecks later walks characters in this order.
        sortedCharacterStats.Sort((IGamerCharacterStats a, IGamerCharacterStats b) =>
        {
            aPower = charactersPower[a.Character.Id];
            bPower = charactersPower[b.Character.Id];
            int result = bPower.CompareTo(aPower);
            if (result != 0)
            {
                return result;
            }

            aName = charactersNames[a.Character.Id];
            bName = charactersNames[b.Character.Id];
            return aName.CompareTo(bName);
        });

        var listOfCharacters = sortedCharacterStats;

        // Without a valid restriction setup, the sorted list is assigned directly: the strongest
        // MaxCharacterPerDeck characters fill deck 0, the next ones deck 1, and so on.
        if (restrictions != null && restrictions.IsSetupValid)
        {
            var squadIndexes = new int[this.MaxDeckSize];
            for (var i = 0; i < this.MaxDeckSize; i++)
            {
                squadIndexes[i] = i;
            }
            var defaultDeck = this.CreateTemptativeDecks(charsAndStatsRes, restrictions, squadIndexes);

            var squadsOrder = new List<KeyValuePair<int, int>>();
            for (var i = 0; i < this.MaxDeckSize; i++)
            {
                // The count is how many ranked characters the squad's restriction rejects;
                // unrestricted squads count 0.
                var restrictionErrors = 0;
                if (restrictions.ExistsRestrictionForSquadIndex(i))
                {
                    restrictionErrors = sortedCharacterStats.FindAll(s => {
                        return !restrictions.IsCharacterValid(s.Id, i);
                    }).Count;
                }
                squadsOrder.Add(new KeyValuePair<int, int>(i, restrictionErrors));
            }

            // Orders squads by descending error count so the most restrictive squad picks first.
            // OrderBy is stable, so ties keep index order; e.g. errors {0:0, 1:4, 2:2} give order
            // 1, 2, 0.
            var sortedOrder = squadsOrder.OrderBy(a => a, Comparer<KeyValuePair<int, int>>.Create((a, b) => b.Value - a.Value)).ToList<KeyValuePair<int, int>>();

            var areAllSame = true;
            for (var i = 0; i < this.MaxDeckSize; i++)
            {
                squadIndexes[i] = sortedOrder[i].Key;

                areAllSame &= squadIndexes[i] == i;
            }

            TemptativeDeck orderedDeck;
            // An unchanged order would rebuild the first candidate. A default TemptativeDeck is
            // used instead, and it never wins the comparison below.
            if (areAllSame)
            {
                orderedDeck = new TemptativeDeck();
            }
            else
            {
                orderedDeck = this.CreateTemptativeDecks(charsAndStatsRes, restrictions, squadIndexes);
            }

            var compareRes = defaultDeck.Compare(orderedDeck);

            // When both candidates compare equal, the index-order candidate is kept.
            if (compareRes >= 0)
            {
                listOfCharacters = defaultDeck.stats;
            }
            else if (compareRes < 0)
            {
                listOfCharacters = orderedDeck.stats;
            }
        }

        this.AssignCharacters(listOfCharacters);

        charsAndStatsRes.CleanUp();
        return true;
    }

    public virtual void RemoveAllCharactersFromDecks()
    {
        // An all-null list sized decks × the first deck's slot count, so AssignCharacters writes 0
        // to every slot.
        var arrayOfCharacters = new IGamerCharacterStats[_decksInternal.Length * _decksInternal[0].CharacterIds.Length];
        this.AssignCharacters(arrayOfCharacters.ToDynList());
    }

    protected virtual void AssignCharacters(List<IGamerCharacterStats> listOfCharacters)
    {
        // assign the top characters to the decks
        for (int i = 0; i < _decksInternal.Length; ++i)
        {
            T deck = _decksInternal[i];
            for (int j = 0; j < deck.CharacterIds.Length; ++j)
            {
                IGamerCharacterStats topChar = null;
                // The flat index is deck-major with stride MaxCharacterPerDeck; e.g. deck 1 slot 2
                // reads entry 7 with stride 5. Slots past the stride, decks at or past MaxDeckSize
                // and entries past the list end get null, which clears them to 0.
                var charIndex = i * this.MaxCharacterPerDeck + j;
                if (j < this.MaxCharacterPerDeck && charIndex < listOfCharacters.Count && i < this.MaxDeckSize)
                {
                    topChar = listOfCharacters[charIndex];
                }
                
                deck.AssignCharacter(j, topChar);
            }
        }
    }

    /// <summary>
    /// Packs each squad's non-empty slots into a SquadPresetSlot. Each character's equipment is
    /// keyed by equipment slot index, and empty equipment slots are omitted. Every deck id must
    /// exist in gamer.Characters, which is read here with its indexer.
    /// </summary>
    public SquadPresetSlot ParseToPresetSlot()
    {

        var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
        var presetToSave = new SquadPresetSlot();
        var decks = this.GetDecks();
        presetToSave.Squads = new SquadPresetSlot.SquadContent[decks.Length];
        for (var i = 0; i < decks.Length; i++)
        {
            presetToSave.Squads[i] = new SquadPresetSlot.SquadContent();
            var deck = decks[i];
            var characterIds = deck.GetAllCharacters();
            presetToSave.Squads[i].Characters = new SquadPresetSlot.SquadContent.CharacterContent[characterIds.Count];
            for (var j = 0; j < characterIds.Count; j++)
            {
                presetToSave.Squads[i].Characters[j] = new SquadPresetSlot.SquadContent.CharacterContent();
                presetToSave.Squads[i].Characters[j].CharacterId = characterIds[j];
                var characterStats = gamer.Characters[characterIds[j].ToString()].GetStats();
                presetToSave.Squads[i].Characters[j].Equipment = new Dictionary<int, SquadPresetSlot.SquadContent.CharacterContent.EquipmentContent>();
                for (int itemIndex = 0; itemIndex < characterStats.Character.NumberOfEquipmentSlots; ++itemIndex)
                {
                    var itemStats = characterStats.GetEquipmentAtIndex(itemIndex);
                    if (itemStats == null)
                    {
                        continue;
                    }
                    var eqipmentContent = new SquadPresetSlot.SquadContent.CharacterContent.EquipmentContent();
                    eqipmentContent.Type = (int)itemStats.ProductType;
                    eqipmentContent.EquipmentId = itemStats.ID;
                    eqipmentContent.UUID = itemStats.UUID;
                    presetToSave.Squads[i].Characters[j].Equipment.Add(itemIndex, eqipmentContent);
                }
            }
        }
        return presetToSave;
    }

    /// <summary>
    /// Greedy fill: squads are visited in squadIndexes order, each taking up to MaxCharacterPerDeck
    /// of the highest-ranked characters that its restriction allows and no earlier squad took.
    /// Results are stored at each squad's own index, so the output stays in deck order. Only a
    /// restricted squad that ends short clears correctSize.
    /// </summary>
    private TemptativeDeck CreateTemptativeDecks(AutoSetDeckGamerStatsResult statsCache, SquadRestrictionsChecker restrictions, int[] squadIndexes)
    {
        var temptativeDeck = new TemptativeDeck();
        temptativeDeck.power = 0;
        temptativeDeck.correctSize = true;
        var deck = new IGamerCharacterStats[this.MaxDeckSize, this.MaxCharacterPerDeck];
        var characterIds = new List<int>();

        foreach (var i in squadIndexes)
        {
            var characterIndex = 0;
            for (int j = 0; j < statsCache.allGamerCharacterStats.Count && characterIndex < this.MaxCharacterPerDeck; ++j)
            {
                var characterStats = statsCache.allGamerCharacterStats[j];
                if (!restrictions.IsCharacterValid(characterStats.Id, i) || characterIds.Contains(characterStats.Id))
                {
                    continue;
                }
                deck[i, characterIndex] = characterStats;
                characterIds.Add(characterStats.Id);
                temptativeDeck.power += statsCache.charactersPower[characterStats.Id];
                characterIndex++;
            }
            if (temptativeDeck.correctSize && restrictions.ExistsRestrictionForSquadIndex(i) && characterIndex < this.MaxCharacterPerDeck)
            {
                temptativeDeck.correctSize = false;
            }
        }

        // Flattened deck-major with nulls, the layout AssignCharacters expects.
        temptativeDeck.stats = new List<IGamerCharacterStats>();
        for (int i = 0; i < this.MaxDeckSize; ++i)
        {
            for (int j = 0; j < this.MaxCharacterPerDeck; ++j)
            {
                temptativeDeck.stats.Add(deck[i, j]);
            }
        }

        return temptativeDeck;
    }

    public abstract IGamerDeck GetClone();
}
