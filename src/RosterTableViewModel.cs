/*
 * Supplies the sorted and filtered character list for a roster table. GetItems first wraps every
 * character in the Gamer model in a fresh CharacterStats, applies the current event and deck
 * multipliers, and keeps those passing the named filter and AdditionalFilter. It then sorts that
 * list in place with the named comparer. Each comparer chains tie-breakers through
 * SortWithFallback, and the stat comparers share a per-Id stats cache and apply RaceBoosts.
 */
using System;
using System.Collections.Generic;
using BridaFen.Common;

public class RosterTableViewModel : SelectionTableViewModel<CharacterStats>
{
    /// <summary>
    /// Holds GetAllStats results per character Id, so a sort that compares each element many times
    /// computes them once per character. Nothing removes entries, so they last as long as this
    /// instance.
    /// </summary>
    private readonly Dictionary<int, BaseStats> _characterStatsCache = new Dictionary<int, BaseStats>();
    
    public Const.DeckType DeckType;
    protected IGamerDeck _decks;

    /// <summary>
    /// Leaves Decks and RaceBoosts unset. The Assigned filter and the stat comparers read them, so
    /// a subclass using this constructor supplies them through an override or the protected setter.
    /// </summary>
    public RosterTableViewModel()
    {}

    public RosterTableViewModel(IGamerDeck decks, Const.DeckType deckType, List<RaceMatchBonus> raceboosts)
    {
        _decks = decks;
        DeckType = deckType;
        RaceBoosts = raceboosts;
    }

    public virtual IGamerDeck Decks { get { return _decks; } }
    public virtual RosterSelectionMode Mode { get { return RosterSelectionMode.Roster; } }
    public virtual bool ShowRemove { get { return false; } }
    /// <summary>
    /// Modes without a case, such as Roster, Collection and MaxLevelBoost, keep the commander
    /// roster key.
    /// </summary>
    public string HelpInfoKey
    {
        get
        {
            string key = "commander_roster_help";
            switch (Mode)
            {
                case RosterTableViewModel.RosterSelectionMode.EquipmentAssign:
                    key = "equipment_commander_help";
                    break;
                case RosterTableViewModel.RosterSelectionMode.EquipmentSwapSelect:
                    key = "swap_selection_help";
                    break;
                case  RosterSelectionMode.ResearchAssign:
                    key = "research_selection_help";
                    break;
            }
            return key;
        }
    }
    
    public bool RemindInventoryFull { get; set; }
    public bool CanMultiSell { get; set; }
    public EventStatus.Event CurrentEvent { get; set; }
    public List<RaceMatchBonus> RaceBoosts { get; protected set; }
    public long StageId { get; protected set; }

    /// <summary>
    /// Turns a pairwise comparison into an in-place list sort. List.Sort is unstable, so items that
    /// tie on every comparer may change their relative order.
    /// </summary>
    protected class CharacterStatsSortMode : SortMode
    {
        public CharacterStatsSortMode(string name, Func<CharacterStats, CharacterStats, int> sort) : base(name)
        {
            Sort = delegate(List<CharacterStats> list)
                   {
                       list.Sort((a, b) => sort(a, b));
                   };
        }

        public Action<List<CharacterStats>> Sort { get; private set; }
    }

    /// <summary>
    /// The modes are yielded lazily, so the event check runs on each enumeration: Elite is offered
    /// only while CurrentEvent is a raid boss event. Names are the filter-type enum names, which
    /// callers must pass as filterMode.
    /// </summary>
    protected override System.Collections.Generic.IEnumerable<FilterMode> BaseFilterModes
    {
        get
        {
            yield return new CharacterFilterMode(Const.CharacterFilterType.None.ToString(), (character) => { return true; });
            yield return new CharacterFilterMode(Const.CharacterFilterType.Melee.ToString(), (character) => { return character.Character.Affinity == 2; });
            yield return new CharacterFilterMode(Const.CharacterFilterType.Cavalry.ToString(), (character) => { return character.Character.Affinity == 4; });
            yield return new CharacterFilterMode(Const.CharacterFilterType.Range.ToString(), (character) => { return character.Character.Affinity == 3; });
            yield return new CharacterFilterMode(Const.CharacterFilterType.ASC_MAX.ToString(), (character) => { return character.Ascension >= character.Character.MaxAsc; });
            yield return new CharacterFilterMode(Const.CharacterFilterType.Equipped.ToString(), (character) => { return character.HasGearEquipped || character.HasSoulEquipped; });
            yield return new CharacterFilterMode(Const.CharacterFilterType.Evolvable.ToString(), (character) => { return character.IsEvolvable; });
            yield return new CharacterFilterMode(Const.CharacterFilterType.Assigned.ToString(), (character) => { return Decks.IsCharacterInDeck(character.Id); });
            yield return new CharacterFilterMode(Const.CharacterFilterType.Quickstrike.ToString(), (character) => { return character.HasQuickStrike; });
            yield return new CharacterFilterMode(Const.CharacterFilterType.Trainable.ToString(), (character) => { return character.Level < character.LevelMax; });
            yield return new CharacterFilterMode(Const.CharacterFilterType.Spirits.ToString(), (character) => { return character.Character.IsSpirit; });
            if (this.CurrentEvent != null && this.CurrentEvent.IsRaidBossEvent)
                yield return new CharacterFilterMode(Const.CharacterFilterType.Elite.ToString(), (character) => { return character.StatsMultiplier != null; });
        }
    }

    /// <summary>
    /// SortList matches these display names case-insensitively, so "strongest" selects
    /// StrongestSort.
    /// </summary>
    protected override IEnumerable<SortMode> BaseSortModes
    {
        get
        {
            yield return new CharacterStatsSortMode("Newest", NewestSort);
            yield return new CharacterStatsSortMode("Name", NameSort);
            yield return new CharacterStatsSortMode("Strongest", StrongestSort);
            yield return new CharacterStatsSortMode("Rarity (Desc)", RarityDescSort);
            yield return new CharacterStatsSortMode("Rarity (Asc)", MainRarityAscSort);
            yield return new CharacterStatsSortMode("ASC", AscensionSort);
            yield return new CharacterStatsSortMode("HP", HpSort);
            yield return new CharacterStatsSortMode("ATK", AttackSort);
            yield return new CharacterStatsSortMode("DEF", DefenseSort);
            yield return new CharacterStatsSortMode("WIS", WisdomSort);
            yield return new CharacterStatsSortMode("Race", RaceSort);
            yield return new CharacterStatsSortMode("Skill Charge", SkillChargeSort);
        }
    }

    /// <summary>
    /// Counts every owned character, not just the filtered ones: 37 characters with
    /// MaxCharsWithExtraSlots of 50 gives "37/50".
    /// </summary>
    public override string ItemCountText
    {
        get
        {
            var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
            var count = gamer.Characters.Count;
            return String.Format("{0}/{1}", count, gamer.MaxCharsWithExtraSlots);
        }
    }

    /// <summary>
    /// Filtering first limits the sort, and its stat-cache lookups, to the characters that will be
    /// shown.
    /// </summary>
    public override List<CharacterStats> GetItems(string sortMode, string filterMode)
    {
        var list = GetFilteredList(filterMode);
        SortList(ref list, sortMode);
        return list;
    }

    /// <summary>
    /// Only the first matching mode is used. With no match, the list keeps its order and
    /// CurrentSortMode keeps its old value. CurrentSortMode stores the caller's string, not
    /// mode.Name. The cast relies on BaseSortModes yielding only CharacterStatsSortMode.
    /// </summary>
    public override void SortList(ref List<CharacterStats> list, string sortMode)
    {
        foreach (var mode in SortModes)
        {
            if (string.Compare(mode.Name, sortMode, true) == 0)
            {
                CurrentSortMode = sortMode;
                var characterMode = (CharacterStatsSortMode)mode;
                characterMode.Sort(list);
                break;
            }
        }
    }

    /// <summary>
    /// An unknown filter name returns an empty list, not all characters. Each call builds new
    /// CharacterStats objects, so lists from separate calls share no items.
    /// </summary>
    public override List<CharacterStats> GetFilteredList(string filterMode)
    {
        var list = new List<CharacterStats>();
        foreach (var mode in FilterModes)
        {
            if (string.Compare(mode.Name, filterMode, true) == 0)
            {
                CurrentFilterMode = filterMode;
                var characterMode = (CharacterFilterMode)mode;
                
                foreach (var character in SuperNovaModelManager.Instance.Get<Gamer>().Characters.Values)
                {
                    var stats = new CharacterStats(character);
                    // Applied before the predicate, so the filters see stats as adjusted for
                    // CurrentEvent and DeckType.
                    stats.SetStatsMultiplier(this.CurrentEvent, this.DeckType);
                    if (characterMode.Filter(stats) && AdditionalFilter(stats))
                        list.Add(stats);
                }
                break;
            }
        }
        return list;
    }

    /// <summary>
    /// Hook for subclasses to narrow the list further; a character is kept only if this and the
    /// chosen filter both return true.
    /// </summary>
    protected virtual bool AdditionalFilter(IGamerCharacterStats stats)
    {
        return true;
    }

    protected class CharacterFilterMode : FilterMode
    {
        public CharacterFilterMode(string name, Func<CharacterStats, bool> filter) : base(name)
        {
            Filter = filter;
        }
        
        public Func<CharacterStats, bool> Filter { get; private set; }
    }

    protected int MainRarityAscSort(CharacterStats a, CharacterStats b)
    {
        return SortWithFallback(a, b, RarityAscSort, JustNameSort);
    }

    /// <summary>
    /// Swapping the arguments reverses both parts of RarityAscSort, rarity and the evolves-into
    /// flag, while the name tie-break stays ascending.
    /// </summary>
    protected int RarityDescSort(CharacterStats a, CharacterStats b)
    {
        return SortWithFallback(a, b, (x, y) => { return RarityAscSort(y, x); }, JustNameSort);
    }

    /// <summary>
    /// Most recently acquired first, because b is compared to a. Equal dates fall back to ascending
    /// rarity, then name.
    /// </summary>
    protected int NewestSort(CharacterStats x, CharacterStats y)
    {
        return SortWithFallback(x, y,
                                (a, b) => { return b.DateAquired.CompareTo(a.DateAquired); },
                                RarityAscSort,
                                JustNameSort);
    }

    protected int NameSort(CharacterStats x, CharacterStats y)
    {
        return SortWithFallback(x, y, JustNameSort, RarityAscSort);
    }

    /// <summary>
    /// Highest race-boosted power first. Base power comes from the cache, but the boost from
    /// RaceBoosts and the character's race is applied on every comparison.
    /// </summary>
    protected int StrongestSort(CharacterStats x, CharacterStats y)
    {
        return SortWithFallback(x, y,
                                (a, b) =>
        {
            var aPower = GetStatsFromCacheForCharacter(a).Power;
            var bPower = GetStatsFromCacheForCharacter(b).Power;
            var aBoostedPower = CharacterHelper.GetStatWithRaceBoosts(aPower, a.Race, RaceBoosts);
            var bBoostedPower = CharacterHelper.GetStatWithRaceBoosts(bPower, b.Race, RaceBoosts);
            return bBoostedPower.CompareTo(aBoostedPower);
        },
                                RarityAscSort,
                                JustNameSort);
    }

    /// <summary>
    /// Lazily fills the cache keyed by Id. GetFilteredList builds new CharacterStats on every call,
    /// so a later sort on this instance reuses stats computed for an earlier list with the same
    /// Ids.
    /// </summary>
    private BaseStats GetStatsFromCacheForCharacter(CharacterStats stats)
    {
        if (!_characterStatsCache.ContainsKey(stats.Id))
        {
            _characterStatsCache[stats.Id] = stats.GetAllStats();
        }
        return _characterStatsCache[stats.Id];
    }

    protected int LevelSort(CharacterStats x, CharacterStats y)
    {
        return SortWithFallback(x, y,
                                (a, b) => { return b.Level.CompareTo(a.Level); },
                                RarityAscSort,
                                JustNameSort);
    }

    protected int AscensionSort(CharacterStats x, CharacterStats y)
    {
        return SortWithFallback(x, y,
                                (a, b) => { return b.Ascension.CompareTo(a.Ascension); },
                                RarityAscSort,
                                JustNameSort);
    }

    /// <summary>
    /// HpSort, AttackSort, DefenseSort and WisdomSort follow StrongestSort's pattern: cached stat,
    /// race boost applied, highest first, then rarity and name.
    /// </summary>
    protected int HpSort(CharacterStats x, CharacterStats y)
    {
        return SortWithFallback(x, y,
                                (a, b) =>
        {
            var aHp = GetStatsFromCacheForCharacter(a).Hp;
            var bHp = GetStatsFromCacheForCharacter(b).Hp;
            var aBoostedHp = CharacterHelper.GetStatWithRaceBoosts(aHp, a.Race, RaceBoosts);
            var bBoostedHp = CharacterHelper.GetStatWithRaceBoosts(bHp, b.Race, RaceBoosts);
            return bBoostedHp.CompareTo(aBoostedHp);
        },
                                RarityAscSort,
                                JustNameSort);
    }

    protected int AttackSort(CharacterStats x, CharacterStats y)
    {
        return SortWithFallback(x, y,
                                (a, b) =>
        {
            var aAttack = GetStatsFromCacheForCharacter(a).Attack;
            var bAttack = GetStatsFromCacheForCharacter(b).Attack;
            var aBoostedAttack = CharacterHelper.GetStatWithRaceBoosts(aAttack, a.Race, RaceBoosts);
            var bBoostedAttack = CharacterHelper.GetStatWithRaceBoosts(bAttack, b.Race, RaceBoosts);
            return bBoostedAttack.CompareTo(aBoostedAttack);
        },
                                RarityAscSort,
                                JustNameSort);
    }

    protected int DefenseSort(CharacterStats x, CharacterStats y)
    {
        return SortWithFallback(x, y,
                                (a, b) =>
        {
            var aDefense = GetStatsFromCacheForCharacter(a).Defense;
            var bDefense = GetStatsFromCacheForCharacter(b).Defense;
            var aBoostedDefense = CharacterHelper.GetStatWithRaceBoosts(aDefense, a.Race, RaceBoosts);
            var bBoostedDefense = CharacterHelper.GetStatWithRaceBoosts(bDefense, b.Race, RaceBoosts);
            return bBoostedDefense.CompareTo(aBoostedDefense);
        },
                                RarityAscSort,
                                JustNameSort);
    }

    protected int WisdomSort(CharacterStats x, CharacterStats y)
    {
        return SortWithFallback(x, y,
                                (a, b) =>
        {
            var aWisdom = GetStatsFromCacheForCharacter(a).Wisdom;
            var bWisdom = GetStatsFromCacheForCharacter(b).Wisdom;
            var aBoostedWisdom = CharacterHelper.GetStatWithRaceBoosts(aWisdom, a.Race, RaceBoosts);
            var bBoostedWisdom = CharacterHelper.GetStatWithRaceBoosts(bWisdom, b.Race, RaceBoosts);
            return bBoostedWisdom.CompareTo(aBoostedWisdom);
        },
                                RarityAscSort,
                                JustNameSort);

    }

    /// <summary>
    /// Descending by Race's own CompareTo, so the larger race value comes first; ties go to rarity,
    /// then name.
    /// </summary>
    protected int RaceSort(CharacterStats x, CharacterStats y)
    {
        return SortWithFallback(x, y,
                                (a, b) => { return b.Race.CompareTo(a.Race); },
                                RarityAscSort,
                                 JustNameSort);
    }

    /// <summary>
    /// The only ascending stat sort: lowest cooldown first. Ties go to RarityDescSort, which falls
    /// back to name, so equal cooldowns list higher Rarity first.
    /// </summary>
    protected int SkillChargeSort(CharacterStats x, CharacterStats y)
    {
        return SortWithFallback(x, y,
                                (a, b) => { return a.Cooldown.CompareTo(b.Cooldown); },
                                RarityDescSort);
    }

    /// <summary>
    /// Uses the culture-sensitive String.CompareTo; the first argument's Name must not be null.
    /// </summary>
    protected int JustNameSort(CharacterStats a, CharacterStats b)
    {
        return a.Name.CompareTo(b.Name);
    }
    
    /// <summary>
    /// Equal rarity falls back to the evolves-into flag. With both at rarity 3, one with
    /// EvolvesInto 0 and one with 12, false.CompareTo(true) is -1, so the non-evolving one sorts
    /// first.
    /// </summary>
    protected int RarityAscSort(CharacterStats a, CharacterStats b)
    {
        var rarity = a.Rarity.CompareTo(b.Rarity);
        
        if (rarity == 0)
        {
            rarity = (a.EvolvesInto > 0).CompareTo(b.EvolvesInto > 0);
        }
        
        return rarity;
    }
    
    /// <summary>
    /// Returns the first non-zero result from the primary comparison and then each fallback in
    /// order, or 0 if all tie. With no fallbacks passed, the primary result is returned as is.
    /// </summary>
    protected int SortWithFallback(CharacterStats a, CharacterStats b, Func<CharacterStats, CharacterStats, int> sort, params Func<CharacterStats, CharacterStats, int>[] fallbackSorts)
    {
        var order = sort(a, b);
        
        if (order == 0)
        {
            foreach(var fallback in fallbackSorts)
            {
                order = fallback(a, b);
                if (order != 0)
                    return order;
            }
        }
        
        return order;
    }

    /// <summary>
    /// Chooses the key HelpInfoKey returns; this class reports Roster, and subclasses override
    /// Mode.
    /// </summary>
    public enum RosterSelectionMode
    {
        Roster,
        EquipmentAssign,
        ResearchAssign,
        EquipmentSwapSelect,
        Collection,
        MaxLevelBoost
    }
}
