/*
 * Computes a character's displayed stats from master data. Subclasses supply the base values,
 * experience, cooldown and the equipment in each slot. The final Hp, Attack, Defense and Wisdom
 * each add the summed equipment boosts and an awakening boost to the base value, then scale the
 * sum by the commander multiplier, but only while its state is Active. The constructor loads the
 * level table and the awakening and skill entries from the shared master data, and the multiplier
 * stays off until SetStatsMultiplier is called. Flags and soul ids are virtual with neutral
 * defaults, and static helpers set race, affinity and stat icons on UI images.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public abstract class CharacterStatsBase : IGamerCharacterStats
{
    /// <summary>
    /// Unmodified stat supplied by the subclass. The Awaken*Boost properties multiply it, and the
    /// final stat getters add the equipment and awaken boosts on top of it.
    /// </summary>
    public abstract int BaseHp
    {
        get;
    }

    public abstract int BaseAttack
    {
        get;
    }

    public abstract int BaseDefense
    {
        get;
    }

    public abstract int BaseWisdom
    {
        get;
    }

    public abstract int Ascension
    {
        get;
    }

    public abstract int Cooldown
    {
        get;
    }

    /// <summary>
    /// Total accumulated experience. Level and XpToNextLevel are both derived from it through the
    /// character level table.
    /// </summary>
    public abstract long Xp
    {
        get;
    }

    public abstract int LevelMax
    {
        get;
    }

    public abstract long XpGainCurrentLevel
    {
        get;
    }

    /// <summary>
    /// Returns the equipment in the given slot, or null for an empty slot. GetEquipmentStatBoost
    /// asks for every index from zero up to, but not including, Character.NumberOfEquipmentSlots,
    /// and skips nulls.
    /// </summary>
    public abstract EquipmentStats GetEquipmentAtIndex(int index);
    
    protected ThriftMasterData.Character character;
    protected List<ThriftMasterData.CharacterLevel> levelData;
    protected ThriftMasterData.CharacterAwakening characterAwakening;
    protected ThriftMasterData.ActiveSkill activeSkill;
    protected ThriftMasterData.LeaderSkill leaderSkill;

    /// <summary>
    /// Leaves all five protected fields null. Properties such as Id, Name and the final stats
    /// dereference character, so a subclass using this constructor has to assign it before they are
    /// read.
    /// </summary>
    protected CharacterStatsBase()
    {
    }

    /// <summary>
    /// Keeps the whole character level table and resolves the awakening, active skill and leader
    /// skill from the ids stored on the character.
    /// </summary>
    public CharacterStatsBase(ThriftMasterData.Character character)
    {
        this.character = character;
        levelData = BridaFen.Common.SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().CharacterLevel;
        characterAwakening = ThriftMasterData.CharacterAwakening.GetAwakening(this.character.Awakening);
        activeSkill = ThriftMasterData.ActiveSkill.GetActiveSkill(this.character.ActiveSkillId);
        leaderSkill = ThriftMasterData.LeaderSkill.GetLeaderSkill(this.character.LeaderSkillId);
    }

    #region const stats

    public ThriftMasterData.Character Character
    {
        get {
            return character;
        }
    }

    public ThriftMasterData.CharacterAwakening Awakening
    {
        get
        {
            return characterAwakening;
        }
    }

    public int Id
    {
        get
        {
            return character.Id;
        }
    }

    public string Name
    {
        get
        {
            return character.Name;
        }
    }

    public string SecondaryTitle
    {
        get
        {
            return character.SecondaryTitle;
        }
    }

    public int Race
    {
        get
        {
            return character.Race;
        }
    }

    public int Rarity
    {
        get
        {
            return character.Rarity;
        }
    }

    public int EvolvesInto
    {
        get
        {
            return character.EvolvesInto;
        }
    }

    public int EvolutionSteps
    {
        get
        {
            return character.EvolutionSteps;
        }
    }

    public bool IsCommanderEgg
    {
        get
        {
            return character.IsCommanderEgg;
        }
    }

    /// <summary>
    /// Each of the four equipment boost properties rebuilds the full sum through
    /// GetEquipmentStatBoost, so reading all four walks every slot four times.
    /// </summary>
    public int EquipmentHpBoost
    {
        get
        {
            var boosts = GetEquipmentStatBoost();
            return boosts.Hp;
        }
    }

    public int EquipmentAttackBoost
    {
        get
        {
            var boosts = GetEquipmentStatBoost();
            return boosts.Attack;
        }
    }

    public int EquipmentDefenseBoost
    {
        get
        {
            var boosts = GetEquipmentStatBoost();
            return boosts.Defense;
        }
    }

    public int EquipmentWisdomBoost
    {
        get
        {
            var boosts = GetEquipmentStatBoost();
            return boosts.Wisdom;
        }
    }

    public bool HasQuickStrike
    {
        get
        {
            // Reads the activeSkill resolved in the constructor and compares its trigger type with
            // QuickStrike.
            return activeSkill.TriggerType == (int)Const.ActiveSkillTriggerType.QuickStrike;
        }
    }

    public ThriftMasterData.CommanderStatsMultiplier StatsMultiplier
    {
        get;
        private set;
    }

    /// <summary>
    /// Kept on this object, apart from the State written onto the shared multiplier entry. The stat
    /// getters test this field, so this object's stats follow the state it was given.
    /// </summary>
    private Const.CommanderStatsMultiplierState statsMultiplierState;

    /// <summary>
    /// Inactive clears the multiplier. Other states look it up by character id and may still leave
    /// it null when no entry exists. The State is also written onto the shared master data entry,
    /// which the multiplier icons read; this object's stats follow the state it was given.
    /// </summary>
    public void SetStatsMultiplier(Const.CommanderStatsMultiplierState state)
    {
        statsMultiplierState = state;
        if (state == Const.CommanderStatsMultiplierState.Inactive)
        {
            StatsMultiplier = null;
        }
        else
        {
            StatsMultiplier = BridaFen.Common.SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().CommanderStatsMultiplier.TryGetValue(Character.Id);
            if (StatsMultiplier != null)
            {
                StatsMultiplier.State = state;
            }            
        }
    }

    /// <summary>
    /// A raid boss event with a RaidBoss deck gives Active. A raid boss event with any other deck
    /// gives Visible, which leaves stats unscaled because the getters only apply Active. A null
    /// event or a non-raid event gives Inactive.
    /// </summary>
    public void SetStatsMultiplier(EventStatus.Event evt, Const.DeckType deckType)
    {
        if (evt != null && evt.IsRaidBossEvent)
        {
            if (deckType == Const.DeckType.RaidBoss)
            {
                SetStatsMultiplier(Const.CommanderStatsMultiplierState.Active);
            }
            else
            {
                SetStatsMultiplier(Const.CommanderStatsMultiplierState.Visible);
            }
        }
        else
        {
            SetStatsMultiplier(Const.CommanderStatsMultiplierState.Inactive);
        }
    }

    public int AwakenHpBoost
    {
        get {
            // Floors the base value times the increment. For example, BaseHp 1234 with an
            // increment of 0.1 gives FloorToInt(123.4) = 123, and a zero increment gives 0.
            var boost = Mathf.FloorToInt(BaseHp * AwakenHpIncrement);
            return boost;
        }
    }

    public float AwakenHpIncrement
    {
        get
        {
            // The increment is nonzero only when there is an awakening entry and a soul unlocks
            // this stat. It is the awakening's own increment plus SoulSacrificePower.GetAddition,
            // which takes the soul's rarity and the awakening's required rarity.
            if (characterAwakening != null && HpUnlockSoulData != null)
            {
                return (float)(characterAwakening.HpIncrement + ThriftMasterData.SoulSacrificePower.GetAddition(HpUnlockSoulData.Rarity, characterAwakening.HpRarityReq));
            }
            else
            {
                return 0f;
            }
        }
    }

    public int AwakenAttackBoost
    {
        get {
            var boost = Mathf.FloorToInt(BaseAttack * AwakenAttackIncrement);
            return boost;
        }
    }

    public float AwakenAttackIncrement
    {
        get
        {
            // Same rule as AwakenHpIncrement, using the attack soul and the attack fields of the
            // awakening.
            if (characterAwakening != null && AttackUnlockSoulData != null)
            {
                return (float)(characterAwakening.AttackIncrement + ThriftMasterData.SoulSacrificePower.GetAddition(AttackUnlockSoulData.Rarity, characterAwakening.AttackRarityReq));
            }
            else
            {
                return 0f;
            }
        }
    }

    public int AwakenDefenseBoost
    {
        get {
            var boost = Mathf.FloorToInt(BaseDefense * AwakenDefenseIncrement);
            return boost;
        
        }
    }

    public float AwakenDefenseIncrement
    {
        get
        {
            if (characterAwakening != null && DefenseUnlockSoulData != null)
            {
                // Same rule as AwakenHpIncrement, using the defense soul and the defense fields.
                return (float)(characterAwakening.DefenseIncrement + ThriftMasterData.SoulSacrificePower.GetAddition(DefenseUnlockSoulData.Rarity, characterAwakening.DefenseRarityReq));
            }
            else
            {
                return 0f;
            }
        }
    }

    public int AwakenWisdomBoost
    {
        get {
            var boost = Mathf.FloorToInt(BaseWisdom * AwakenWisdomIncrement);
            return boost;

        }
    }

    public float AwakenWisdomIncrement
    {
        get
        {
            if (characterAwakening != null && WisdomUnlockSoulData != null)
            {
                // Same rule as AwakenHpIncrement, using the wisdom soul and the wisdom fields.
                return (float)(characterAwakening.WisdomIncrement + ThriftMasterData.SoulSacrificePower.GetAddition(WisdomUnlockSoulData.Rarity, characterAwakening.WisdomRarityReq));
            }
            else
            {
                return 0f;
            }
        }
    }
    
    public bool HasEquipmentEquipped
    {
        get
        {
            // Either kind of equipment counts. Both flags are false here unless a subclass
            // overrides them.
            return HasSoulEquipped || HasGearEquipped;
        }
    }

    public int Power
    {
        get
        {
            // Builds the full stat set on every read, so the result follows the current equipment,
            // awakening and multiplier state.
            var stats = GetAllStats();
            return stats.Power;
        }
    }

    public long XpToNextLevel
    {
        get
        {
            // Finds the current level from Xp, looks up the total XP for the next level and
            // subtracts. For example, if the next level needs 1500 and Xp is 1200, the result is
            // 300.
            var nextLevel = ThriftMasterData.CharacterLevel.GetXpForLevel((ThriftMasterData.CharacterLevel.GetLevelFromXp(Xp) + 1));
            return nextLevel - Xp;
        }
    }

    protected virtual float CharacterLevelPower
    {
        get
        {
            // Maps the level onto 0..1 across MaxMaxLevel. Level 1 gives 0; with MaxMaxLevel 81,
            // level 41 gives 40/80 = 0.5. Anything above the top is capped at 1.
            return Mathf.Min(1.0f, (Level - 1) / (float)(Character.MaxMaxLevel - 1));
        }
    }
    #endregion

    // these are stat values with all buffs and level up boosts included
    public virtual int Hp
    {
        get
        {
            double value;
            // The multiplier applies only when an entry was found and the state is Active; Visible
            // and Inactive both use 1. The int cast truncates, so (1001 + 200 + 100) * 1.5 =
            // 1951.5 gives 1951.
            if (StatsMultiplier != null && statsMultiplierState == Const.CommanderStatsMultiplierState.Active)
            {
                value = StatsMultiplier.RealMultiplier;
            }
            else
            {
                value = 1;
            }
            var hp = (int)((BaseHp + EquipmentHpBoost + AwakenHpBoost) * value);
            return hp;
        }
    }

    public virtual int Attack
    {
        get
        {
            double value;
            // Same multiplier rule and truncation as Hp.
            if (StatsMultiplier != null && statsMultiplierState == Const.CommanderStatsMultiplierState.Active)
            {
                value = StatsMultiplier.RealMultiplier;
            }
            else
            {
                value = 1;
            }
            var attack = (int)((BaseAttack + EquipmentAttackBoost + AwakenAttackBoost) * value);
            return attack;
        }
    }

    public virtual int Defense
    {
        get
        {
            double value;
            // Same multiplier rule and truncation as Hp.
            if (StatsMultiplier != null && statsMultiplierState == Const.CommanderStatsMultiplierState.Active)
            {
                value = StatsMultiplier.RealMultiplier;
            }
            else
            {
                value = 1;
            }
            var defense = (int)((BaseDefense + EquipmentDefenseBoost + AwakenDefenseBoost) * value);
            return defense;

        }
    }

    public virtual int Wisdom
    {
        get
        {
            double value;
            // Same multiplier rule and truncation as Hp.
            if (StatsMultiplier != null && statsMultiplierState == Const.CommanderStatsMultiplierState.Active)
            {
                value = StatsMultiplier.RealMultiplier;
            }
            else
            {
                value = 1;
            }
            var wisdom = (int)((BaseWisdom + EquipmentWisdomBoost + AwakenWisdomBoost) * value);
            return wisdom;

        }
    }
    
    public virtual int Affinity
    {
        get
        {
            return character.Affinity;
        }
    }
    
    /// <summary>
    /// Neutral defaults from here on. Subclasses override these where they track awakening,
    /// equipment, soul unlocks, deck membership and cooldown.
    /// </summary>
    public virtual bool IsCharacerAwaken
    {
        get
        {
            return false;
        }
    }

    public virtual bool IsAbsolved
    {
        get
        {
            return false;
        }
    }


    public virtual int EquipmentCount
    {
        get
        {
            return 0;
        }
    }

    /// <summary>
    /// Soul id that unlocks the Hp awakening. Zero or negative means none, which makes
    /// HpUnlockSoulData null and AwakenHpIncrement 0.
    /// </summary>
    public virtual int HpUnlockSoul
    {
        get
        {
            return 0;
        }
    }

    public virtual int AttackUnlockSoul
    {
        get
        {
            return 0;
        }
    }

    public virtual int DefenseUnlockSoul
    {
        get
        {
            return 0;
        }
    }

    public virtual int WisdomUnlockSoul
    {
        get
        {
            return 0;
        }
    }

    public virtual ThriftMasterData.Souls HpUnlockSoulData
    {
        get
        {
            // Looks the id up in the master data soul table only for positive ids; the other three
            // soul lookups follow the same rule.
            return HpUnlockSoul <= 0 ? null : BridaFen.Common.SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().Souls[HpUnlockSoul];
        }
    }

    public virtual ThriftMasterData.Souls AttackUnlockSoulData
    {
        get
        {
            return AttackUnlockSoul <= 0 ? null : BridaFen.Common.SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().Souls[AttackUnlockSoul];
        }
    }

    public virtual ThriftMasterData.Souls DefenseUnlockSoulData
    {
        get
        {
            return DefenseUnlockSoul <= 0 ? null : BridaFen.Common.SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().Souls[DefenseUnlockSoul];
        }
    }

    public virtual ThriftMasterData.Souls WisdomUnlockSoulData
    {
        get
        {
            return WisdomUnlockSoul <= 0 ? null : BridaFen.Common.SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().Souls[WisdomUnlockSoul];
        }
    }

    public virtual bool HasSoulEquipped
    {
        get
        {
            return false;
        }
    }

    public virtual bool HasGearEquipped
    {
        get
        {
            return false;
        }
    }

    public virtual bool IsInCombat
    {
        get
        {
            return false;
        }
    }

    public virtual bool IsInDeck
    {
        get
        {
            return false;
        }
    }

    public virtual bool IsInPvpDeck
    {
        get
        {
            return false;
        }
    }

    public virtual bool IsInUgsDeck
    {
        get
        {
            return false;
        }
    }

    public virtual bool IsInPlatoonDeck
    {
        get
        {
            return false;
        }
    }

    public virtual bool IsInRaidDeck
    {
        get
        {
            return false;
        }
    }

    public virtual bool IsAssigned
    {
        get
        {
            return false;
        }
    }
        
    public virtual int CurrentCooldown
    {
        get
        {
            // Defaults to the full Cooldown.
            return Cooldown;
        }
    }

    public virtual int Level
    {
        get
        {
            // Derived from Xp on every read, so it changes as soon as the subclass's Xp changes.
            return ThriftMasterData.CharacterLevel.GetLevelFromXp(Xp);
        }
    }

    public virtual long GetTrainingCost(long requiredXp)
    {
        return 0;
    }

    public virtual int BaseMaxLevel
    {
        // Defaults to LevelMax; BoostedMaxLevel and IsMaxBoosted report no boost unless
        // overridden.
        get { return LevelMax; }
    }

    public virtual int BoostedMaxLevel
    {
        get { return 0; }
    }

    public virtual int HighestLevelPossible
    {
        get { return Character.MaxMaxLevel; }
    }

    public virtual bool IsMaxBoosted
    {
        get { return false; }
    }

    #region helper

    /// <summary>
    /// Sum of the effects of all equipped equipment.
    /// </summary>
    public BaseStats GetEquipmentStatBoost()
    {
        BaseStats boost = new BaseStats();
        // Starts from a default-constructed BaseStats and adds each occupied slot's stats with the
        // + operator. With no slots, or only empty ones, that default value is returned.
        for (var i = 0; i < Character.NumberOfEquipmentSlots; i++)
        {
            var equipmentStats = GetEquipmentAtIndex(i);
            if (equipmentStats != null)
            {
                boost += equipmentStats.GetAllStats();
            }
        }
        return boost;
    }

    public BaseStats GetAllStats()
    {
        // Packs the four final stats, each computed through its own getter with the multiplier
        // rule.
        return new BaseStats(Hp, Attack, Defense, Wisdom);
    }

    public BaseStats GetAllStatsWithoutEquipments()
    {
        // Subtracts the unscaled equipment sum from the final stats, which may have been
        // multiplied.
        return GetAllStats() - GetEquipmentStatBoost();
    }

    public static void SetRaceIcon(Image icon, Const.Race race, List<RaceMatchBonus> raceBoosts = null)
    {
        // Does nothing for a null image.
        if (icon != null)
        {
            var sprite = SpriteManager.Instance.GetSpriteByName(AssetPath.GetRaceIconPath(race));
            if (sprite != null)
            {
                icon.sprite = sprite;
                // A found sprite is assigned and made fully opaque; a missing sprite hides the
                // image through alpha 0 and leaves its old sprite in place.
                BBUtils.SetImageAlpha(icon, 1.0f);
            }
            else
            {
                BBUtils.SetImageAlpha(icon, 0.0f);
            }

            bool isRaceIconBoosted = false;
            if (raceBoosts != null)
            {
                // The race counts as boosted when raceBoosts has an entry whose Race equals the
                // enum's int value.
                isRaceIconBoosted = raceBoosts.Find(x => x.Race == (int)race) != null;
            }
            // Inactive Spin children are included, so the boost markers can be switched back on
            // after being hidden.
            var raceRes = icon.GetComponentsInChildren<Spin>(true);
            foreach (var res in raceRes)
            {
                res.gameObject.SetActive(isRaceIconBoosted);
            }
        }
    }

    public static void SetAffinityIcon(Image icon, Const.Affinity affinity)
    {
        var assetPath = AssetPath.GetAffinityIconPath(affinity);
        // An empty path hides the icon with alpha 0. Otherwise alpha goes back to 1 before the
        // looked-up sprite is assigned.
        if (string.IsNullOrEmpty(assetPath))
        {
            BBUtils.SetImageAlpha(icon, 0.0f);
        }
        else
        {
            var sprite = SpriteManager.Instance.GetSpriteByName(assetPath);
            BBUtils.SetImageAlpha(icon, 1.0f);

            icon.sprite = sprite;
        }
    }

    public static void SetStatIcon(Image icon, Const.Stats stat)
    {
        var assetPath = AssetPath.GetStatIconPath(stat);
        if (!string.IsNullOrEmpty(assetPath))
        {
            icon.sprite = SpriteManager.Instance.GetSpriteByName(assetPath);            
        }
        else
        {
            // An empty path fades the image out immediately with zero duration and keeps its
            // previous sprite.
            icon.CrossFadeAlpha(0f, 0f, false);
        }
    }
    #endregion
}
