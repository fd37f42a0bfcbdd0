/*
 * Holds the character stats shown on a commander detail screen, the index of the one on display,
 * and the server actions for that character. Setting CurrentIndex clamps it into the list and
 * notifies subscribers added through AddCharacterChangeSubscriber, so registered views redraw
 * whenever the displayed character moves. The validity properties read the current character and
 * the Gamer and GamerCharacterStorage models to decide which actions apply. Dismiss, train,
 * absolve, evolve, store and retrieve each post a JSON body built from the current character's id,
 * and report through events or callbacks once the response arrives. After an evolve,
 * ReplaceCharacterAfterEvolve swaps the result into the list and, when Decks is set, into its deck
 * slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ThriftMasterData;
using BridaFen.Common;
using BridaFen.Supernova.Client;
using UnityEngine;
using BridaFen.MVP;

public class CommanderDetailModel
{
    /// <summary>
    /// Set only by the constructor; when true, ShowInteractiveComponents is false wherever the
    /// character is located.
    /// </summary>
    private bool BlockInteraction;
    public IGamerCharacterStats[] CharacterList { get; protected set; }
    protected int _currentIndex = 0;
    public int CurrentIndex { 
        get { return _currentIndex; }
        protected set {
            // Keeps the index inside the list, e.g. with 5 characters a value of 7 becomes 4 and
            // -1 becomes 0. Subscribers are notified on every assignment, even when the index does
            // not change.
            _currentIndex = Mathf.Clamp(value, 0, CharacterList.Length - 1);
            RefreshCurrentCharacter();
        }
    }
    public IGamerCharacterStats CurrentCharacter { get { return CharacterList[_currentIndex]; } }
    public int TabIndex { get; set; } // Used to reopen the model on the Details(0) or Equipment(1) tab.
    /// <summary>
    /// A list of commander information and bonuses when passed into the commander detail view this is how
    /// it arranges the list and what values to display for it
    /// </summary>
    public List<RaceMatchBonus> RaceBoosts { get; private set; }
    public EquipmentStats SelectedEquipment { get; set; }
    public BridaFen.MVP.StackItem PrevViewController { get; set; }
    public virtual bool ShowInteractiveComponents {
        get
        {
            // Interactive controls are hidden both when interaction is blocked and when the
            // displayed character sits in storage.
            return !BlockInteraction && !ShowStorageComponents;
        }
    }
    public virtual bool ShowStorageComponents 
    {
        get
        {
            // The location is looked up in the player models on every read, so the answer follows
            // the latest store or retrieve. Active and unknown characters both give false.
            Const.CharacterLocation currentCharacterLocation = GetCharacterLocation(CharacterList[CurrentIndex].Id);
            if (currentCharacterLocation == Const.CharacterLocation.StorageCharacters) 
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Raised by CheckCurrentCharacterInCombat; the string and int events that follow carry a
    /// formatted refusal message and the dismissed character's name with the gold awarded.
    /// </summary>
    public event System.Action onCurrentCharacterInCombat;

    public event System.Action<string> onCannotSellCurrentCharacter;

    public event System.Action<string, int> onCurrentCharacterDismissed;

    public event System.Action onRosterFull;

    public SoulSacrificeParam SoulSacrificeParam { get; set; }
    public MaxLevelBoostParam MaxLevelBoostParam { get; set; }

    /// <summary>
    /// Leaves CharacterList null, so a subclass must assign it before setting CurrentIndex or
    /// reading any property that indexes the list.
    /// </summary>
    protected CommanderDetailModel()
    { }

    public CommanderDetailModel(IGamerCharacterStats[] characterStatsList, int startIndex, List<RaceMatchBonus> raceBoosts = null, IGamerDeck decks = null, EquipmentStats selectedEquipment = null, StackItem prevController = null, bool blockInteraction = false)
    {
        CharacterList = characterStatsList;
        Decks = decks;
        // Must follow the CharacterList assignment, because the setter clamps against the list
        // length; no subscriber can exist yet, so nothing is notified here.
        CurrentIndex = startIndex;
        SelectedEquipment = selectedEquipment;
        // Opens on the Equipment tab (1) when an equipment item was passed in, otherwise on
        // Details (0).
        TabIndex = (SelectedEquipment == null) ? 0 : 1;
        PrevViewController = prevController;
        RaceBoosts = raceBoosts;
        BlockInteraction = blockInteraction;
    }

    protected event System.Action onCurrentCharacterChange;
    
    #region Validity states

    // Validation data for current character
    public bool CurrentCharacterAtMaxBaseLevel { get {return CurrentCharacter != null && CurrentCharacter.Level >= CurrentCharacter.BaseMaxLevel; } }
    /// <summary>
    /// Absolving requires both full ascension (Character.MaxAsc) and the base level cap.
    /// </summary>
    public bool CurrentCharacterCanAbsolve { get {return CurrentCharacter != null && CurrentCharacter.Ascension >= CurrentCharacter.Character.MaxAsc && this.CurrentCharacterAtMaxBaseLevel; } }
    /// <summary>
    /// Evolving needs the absolve conditions plus either remaining evolution steps or the egg flag.
    /// </summary>
    public bool CurrentCharacterCanEvolve { get {return this.CurrentCharacterCanAbsolve && (CurrentCharacter.EvolutionSteps > 0 || CurrentCharacter.IsCommanderEgg); } }
    /// <summary>
    /// A level cap boost is offered only at the base cap and only once, while IsMaxBoosted is
    /// false.
    /// </summary>
    public bool CurrentCharacterCanBoostMaxLevel { get {return this.CurrentCharacterAtMaxBaseLevel && CurrentCharacter.IsMaxBoosted == false; } }

    /// <summary>
    /// Compares against LevelMax, which may be above BaseMaxLevel, so a character can still earn
    /// experience after reaching its base cap.
    /// </summary>
    public bool CurrentCharacterCanEarnExp { get {return CurrentCharacter.Level < CurrentCharacter.LevelMax; } }
    public int CurrentCharacterMaxTrainableLevel { get {return CharacterHelper.GetMaxTrainableLevelForCharacter(CurrentCharacter); } }

    public bool IsEquipmentSelect { get {return SelectedEquipment != null; } }

    /// <summary>
    /// Needs both a free equipment slot on the character and at least one unequipped item owned by
    /// the player.
    /// </summary>
    public bool CurrentCharacterCanAutoEquip { get {return CurrentCharacter.EquipmentCount < CurrentCharacter.Character.NumberOfEquipmentSlots
                                                           && BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>().GetUnequippedEquipmentCount() > 0; } }

    public double CurrentCharacterRaceBoostValue { 
        get {
            if (RaceBoosts != null) {
                // Takes the first bonus whose race matches; a null RaceBoosts list or no match
                // yields 0.
                RaceMatchBonus boosts = RaceBoosts.Find(x => x.Race == this.CurrentCharacter.Race);

                if (boosts != null) {
                    return boosts.Bonus;
                }
            }
            
            return 0;
        }
    }

    public double CurrentStatsMultiplierValue {
        get {
            CommanderStatsMultiplier currentMultiplier = CurrentCharacter.StatsMultiplier;
            // Only an existing multiplier in the Active state counts; e.g. an Active multiplier
            // with RealMultiplier 1.5 returns 1.5, any other state returns 0.
            return ((currentMultiplier == null) || (currentMultiplier.State != Const.CommanderStatsMultiplierState.Active)) ? 0 : currentMultiplier.RealMultiplier;
        }
    }

    public IGamerDeck Decks { get; protected set; }

    #endregion

    #region Event Handling
    public void AddCharacterChangeSubscriber(System.Action onChange) 
    {
        // Subscribers accumulate; RemoveAllSubscriber drops every one of them at once.
        this.onCurrentCharacterChange += onChange;
    }
    public void RemoveAllSubscriber()
    {
        this.onCurrentCharacterChange = null;
    }
    public void RefreshCurrentCharacter() {
        if (this.onCurrentCharacterChange != null) {
            this.onCurrentCharacterChange();
        }
    }

    public bool CheckCurrentCharacterInCombat() {
        // Returns true whether or not anyone listens to the event.
        if (CurrentCharacter.IsInCombat) {
            if (this.onCurrentCharacterInCombat != null) {
                this.onCurrentCharacterInCombat();
            }
            return true;
        }
        return false;
    }

    public bool CheckCurrentCharacterCanBeSold() {
        // A non-empty string is the reason the character cannot be dismissed; it is placed with
        // the character's name into the localized refusal text.
        string cantDismissCondition = CharacterHelper.GetAssignedContitionString(CurrentCharacter);
        if (!String.IsNullOrEmpty(cantDismissCondition)) {
            if (this.onCannotSellCurrentCharacter != null) {
                string message = String.Format(BBLocalization.Get("popup_content_cannot_dismiss"), new string[2] { CurrentCharacter.Name, cantDismissCondition });
                this.onCannotSellCurrentCharacter(message);
            }
            return false;
        }
        return true;
    }

    public void SellCurrentCharacter() {
        // Captured before posting so the callback reports the character that was dismissed, even
        // if CurrentIndex moves before the response arrives. The list itself is not updated here.
        string characterName = CurrentCharacter.Name;
        Singleton<BBRequest>.Instance.Post<SupernovaResponseData<DismissResponse>>("/character/dismiss", "{\"char_ids\":[" + CurrentCharacter.Id + "]}", (SupernovaResponseData<DismissResponse> response) => {
            if (this.onCurrentCharacterDismissed != null) {
                this.onCurrentCharacterDismissed(characterName, response.Result.GoldAwarded);
            }

        });
    }

    public void TrainCurrentCharacter(int levelUpCount, Action callback) {
        // E.g. id 42 and a count of 3 give {"char_id":42,"level_count":3}.
        string param = "{\"char_id\":" + CurrentCharacter.Id + ",\"level_count\":" + levelUpCount + "}";
        Singleton<BBRequest>.Instance.Post<SupernovaResponseData<SyncResponse>>("/character/train", param, (SupernovaResponseData<SyncResponse> response) => {
            if (callback != null) {
                callback();
            }

        });
    }

    public void AbsoveCurrentCharacter(Action<int, int> callback) {
        // Captured up front so the callback receives the absolved character's id together with the
        // SoulId from the response.
        int characterId = CurrentCharacter.Id;
        string param = "{\"char_id\":" + characterId + "}";
        Singleton<BBRequest>.Instance.Post<SupernovaResponseData<AbsolveResponse>>("/character/absolve", param, (SupernovaResponseData<AbsolveResponse> response) => {
            if (callback != null) {
                callback(characterId, response.Result.SoulId);
            }

        });
    }

    /// <summary>
    /// Eggs always pass. Otherwise an evolve target must exist; if the player already owns it the
    /// roster does not grow, so it passes. If not, the roster needs room: with
    /// MaxCharsWithExtraSlots of 200 and 200 owned characters, onRosterFull is raised and false is
    /// returned.
    /// </summary>
    public bool CheckCanEvolveCurrentCharacter() {
        if (CurrentCharacter.IsCommanderEgg) {
            return true;
        }
        bool result = false;
        int evolvesInto = CurrentCharacter.EvolvesInto;
        if (evolvesInto > 0) {
            Gamer.Character charToEvolveTo;
            Dictionary<string, Gamer.Character> characterDict = BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>().Characters;
            if (characterDict.TryGetValue(CurrentCharacter.EvolvesInto.ToString(), out charToEvolveTo)) {
                result = true;
            } else {
                int currentCharCount = characterDict.Count;
                if (currentCharCount < BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>().MaxCharsWithExtraSlots) {
                    result = true;
                } else {
                    if (this.onRosterFull != null) {
                        this.onRosterFull();
                    }
                }
            }
        }
        return result;
    }

    public void EvolveCurrentCharacter(Action<int, int> callback) {
        // The callback gets the original id and the resulting id from the response, the pair that
        // ReplaceCharacterAfterEvolve expects.
        int currentCharId = CurrentCharacter.Id;
        string param = "{\"char_id\":" + currentCharId + "}";
        Singleton<BBRequest>.Instance.Post<SupernovaResponseData<EvolveResponse>>("/character/evolve", param, (SupernovaResponseData<EvolveResponse> response) => {
            if (callback != null) {
                callback(currentCharId, response.Result.CharacterResult.CharacterId);
            }

        });
    }
    #endregion

    #region Character change
    public void ReplaceCharacterAfterEvolve(int origId, int evolvedId) {
        Gamer gamer = BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>();
        GamerCharacterStorage gamerStorage = BridaFen.Common.SuperNovaModelManager.Instance.Get<GamerCharacterStorage>();

        // A missing original means the evolve removed it from the player record, which becomes
        // origCharRemoved below.
        Gamer.Character origChar = gamer.Characters.TryGetValue(origId.ToString());
        // The destination character may be in the gamer record, in the gamer character storage, or will be added to the gamer record after a successful evolve operation
        Gamer.Character destChar = gamer.Characters.TryGetValue(evolvedId.ToString());
        if (destChar == null) {
            destChar = gamerStorage.Characters.TryGetValue(evolvedId.ToString());
        }
        if (destChar == null) {
            // When the result is found in neither record, the original character's stats are used
            // instead.
            destChar = origChar;
        }

        CharacterStats newStats = destChar.GetStats();
        if (ReplaceCharacter(origId, newStats, origChar == null)) {
            ChangeCurrentCharacterTo(newStats);
        }
    }

    public void ChangeCurrentCharacterTo(IGamerCharacterStats stats) {
        // Does nothing when the id is not in the list.
        int index = GetCharacterIndex(stats.Id);
        if (index > -1) {
            this.CurrentIndex = index;
        }
    }

    public bool IsCharacterInDeck(IGamerCharacterStats stats) {
        return Decks != null && Decks.IsCharacterInDeck(stats.Id);
    }

    /// <summary>
    /// With the original removed, either its entry is dropped (result already listed) or
    /// overwritten (result not listed). With the original kept and the result absent, the result is
    /// appended outside deck mode, while deck mode stays on the original and returns false. In
    /// every case that returns true, the result becomes the current character.
    /// </summary>
    protected bool ReplaceCharacter(int oldId, IGamerCharacterStats newStats, bool origCharRemoved) {
        // If editing a deck i.e. evolving commander in deck, we will need to update the deck info here
        if (Decks != null) {
            RefreshDeckInfo(oldId, newStats, origCharRemoved);
        }

        // If NewChar already exists in roster, we need to update characterList removing OldChar
        int newCharIndex = GetCharacterIndex(newStats.Id);
        int oldCharIndex = GetCharacterIndex(oldId);
        if (origCharRemoved) {
            if (newCharIndex > -1) {
                // Builds a new array without the old id, which shifts later indices down.
                this.CharacterList = Array.FindAll(this.CharacterList, characterStats => characterStats.Id != oldId);
                                } else {
                this.CharacterList[oldCharIndex] = newStats;
            }
        } else if (newCharIndex < 0) {
            // In Deck Mode, just return false
            if(Decks == null) {
                List<IGamerCharacterStats> tempList = this.CharacterList.ToList();
                tempList.Add(newStats);
                this.CharacterList = tempList.ToArray();
            } else {
                // Parents stay on commander detail view
                this.CurrentIndex = GetCharacterIndex(oldId);
                return false;
            }
        }

        // Looked up again because removal or appending may have moved the result's position.
        this.CurrentIndex = GetCharacterIndex(newStats.Id);
        return true;
    }

    /// <summary>
    /// Linear search returning the first matching position, or -1 when the id is absent.
    /// </summary>
    protected int GetCharacterIndex(int charId)
    {
        for (int i = 0; i < CharacterList.Length; i++)
        {
            if (CharacterList[i].Id == charId)
            {
                return i;
            }
        }
        return -1;
    }

    protected void RefreshDeckInfo(int oldCharId, IGamerCharacterStats newCharStats, bool origCharRemoved) {
        if (Decks != null) {
            DeckPosition newCharDeckPos = Decks.GetCharacterDeckPosition(newCharStats.Id);
            DeckPosition oldCharDeckPos = Decks.GetCharacterDeckPosition(oldCharId);
            // Acts only when the original was removed and occupied a deck slot. If the result
            // already occupies a slot, the old slot is cleared to null so the character does not
            // appear twice; otherwise the result takes over the old slot.
            if (origCharRemoved && oldCharDeckPos.deckIndex > -1 && oldCharDeckPos.slotIndex > -1) {
                // If NewChar already exists in SelectedDeck, we need to clear old char from slot.
                if (newCharDeckPos.deckIndex > -1 && newCharDeckPos.slotIndex > -1) {
                    Decks.ReplaceCharacterAt(oldCharDeckPos, null);
                } else {
                    Decks.ReplaceCharacterAt(oldCharDeckPos, newCharStats);
                }
            }
        }
    }

    #endregion
    #region Character store/retrieval

    /// <summary>
    /// The storage cost comes from master data under commander_storage_gold_cost, with 10000 as the
    /// fallback.
    /// </summary>
    public bool IsGoldAvailableToStore { get { return SuperNovaModelManager.Instance.Get<Gamer>().Gold >= ThriftMasterData.KeyValue.GetIntValue("commander_storage_gold_cost", 10000); } }

    public virtual void StoreCurrentCharacter(Action onSuccess) {
        // The id is captured so the callback updates the entry of the character that was sent.
        // Nothing happens on a null or failed response, and onSuccess is then never called.
        int characterId = CurrentCharacter.Id;
        Singleton<BBRequest>.Instance.Post<SupernovaResponseData<SyncResponse>>("/character/storeCharacter", "{\"charId\":" + characterId + "}", (SupernovaResponseData<SyncResponse> response) => {
            // On success, the list entry of the character that was sent is swapped for the
            // stored copy.
            if (response != null && response.Success) {
                int index = GetCharacterIndex(characterId);
                if (index > -1) {
                    CharacterList[index] = new CharacterStats(BridaFen.Common.SuperNovaModelManager.Instance.Get<GamerCharacterStorage>().GetCharacter(characterId));
                }
                onSuccess();
            }
        });
    }

    public virtual void RetreiveCurrentCharacter(Action onSuccess) {
        // Unlike storing, the list entry is left unchanged; only onSuccess runs after a successful
        // response.
        Singleton<BBRequest>.Instance.Post<SupernovaResponseData<SyncResponse>>("/character/retrieveCharacter", "{\"charId\":" + CurrentCharacter.Id + "}", (SupernovaResponseData<SyncResponse> response) => {
            if (response != null && response.Success) {
                onSuccess();
            }
        });
    }

    /// <summary>
    /// The active roster is checked before storage, so an id present in both is reported as active;
    /// an id in neither gives None.
    /// </summary>
    public Const.CharacterLocation GetCharacterLocation(int characterId) {
        Dictionary<string, Gamer.Character> activeCharacters = BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>().Characters;
        if (activeCharacters.TryGetValue(characterId.ToString()) != null) {
            return Const.CharacterLocation.ActiveCharacters;
        }
        Dictionary<string, Gamer.Character> storedCharacters = BridaFen.Common.SuperNovaModelManager.Instance.Get<GamerCharacterStorage>().Characters;
        if (storedCharacters.TryGetValue(characterId.ToString()) != null) {
            return Const.CharacterLocation.StorageCharacters;
        }
        return Const.CharacterLocation.None;
    }
    #endregion
}
