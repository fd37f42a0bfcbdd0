/*
 * Joins a master-data character with a player's Gamer.Character record. Stats are derived by
 * interpolating between the master minimum and maximum by level power, plus an over-level bonus
 * past MaxMaxLevel. Questions about decks, combat, research and equipment are answered by querying
 * the Gamer model from SuperNovaModelManager. One constructor takes master data only and leaves
 * gamerCharacter null. One wraps an owned record. One builds a record from an id at a chosen level
 * and ascension. Only the last two cache the rarity's max-level boost.
 */
using UnityEngine;
using System;
using BridaFen.Supernova.Client;
using ThriftMasterData;
using BridaFen.Common;

/// <summary>
/// A character with gamer character information combined for ease of access.
/// </summary>
public partial class CharacterStats : CharacterStatsBase
{
    /// <summary>
    /// Boost rules cached per rarity. When null, over-level gain is 0 and HighestLevelPossible
    /// falls back to MaxMaxLevel.
    /// </summary>
    protected ThriftMasterData.MaxLevelBoost _maxLevelBoost;
    protected Gamer.Character gamerCharacter = null;

    protected CharacterStats()
        : base()
    {

    }
    public CharacterStats(ThriftMasterData.Character character)
        : base(character)
    {

    }
    public CharacterStats(Gamer.Character gamerCharacter)
        : base(gamerCharacter.Master)
    {
        this.gamerCharacter = gamerCharacter;

        // Cache it once
        _maxLevelBoost = ThriftMasterData.MaxLevelBoost.GetBoostPerLevelByRarity(this.character.Rarity);
    }

    public CharacterStats(int characterId, int level = 0, int asc = -1)
        : base(SuperNovaModelManager.Instance.Get<MasterData>().Character[characterId])
    {
        this.levelData = BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>().CharacterLevel;

        this.gamerCharacter = new Gamer.Character
        {
            CharacterId = characterId,
        };

        // An asc of -1 means the character's maximum ascension.
        this.gamerCharacter.Ascension = asc > -1 ? asc : this.character.MaxAsc;

        // A level of 0 means MaxMaxLevel. The level is stored as the XP needed to reach it, not as
        // a level number.
        if (level == 0)
        {
            level = this.character.MaxMaxLevel;
        }

        this.gamerCharacter.Xp = ThriftMasterData.CharacterLevel.GetXpForLevel(level);

        // Cache it once
        _maxLevelBoost = ThriftMasterData.MaxLevelBoost.GetBoostPerLevelByRarity(this.character.Rarity);
    }

    public DateTime DateAquired { get { return ServerTime.UnixTimeStampToDateTime(gamerCharacter.ObtainedAt); } }

    public bool IsEvolvable
    {
        get
        {
            // True only when ascension is at or above MaxAsc and the level equals LevelMax.
            return Ascension >= Character.MaxAsc ? Level == LevelMax : false;
        }
    }

    public override int CurrentCooldown
    {
        get
        {
            // A cooldown set in a PvP deck (any value above -1) overrides the character's own.
            int pvpDeckCooldown = SuperNovaModelManager.Instance.Get<Gamer>().PvpDecks.GetCooldownForCharacter(Id);
            return (pvpDeckCooldown > -1) ? pvpDeckCooldown : this.Cooldown;
        }
    }

    public override int Cooldown { get { return gamerCharacter.Cooldown; } }

    public override int Ascension { get { return gamerCharacter.Ascension; } }

    /// <summary>
    /// Mathf.Lerp clamps the power to 0..1 and the result is floored. Example: with MinHP 100,
    /// MaxHP 500 and power 0.5, the base is 300, plus OverLevelHp.
    /// </summary>
    public override int BaseHp { get { return Mathf.FloorToInt(Mathf.Lerp(character.MinHP, character.MaxHP, CharacterLevelPower)) + OverLevelHp; } }

    public override int BaseAttack { get { return Mathf.FloorToInt(Mathf.Lerp(character.MinAttack, character.MaxAttack, CharacterLevelPower)) + OverLevelAttack; } }

    public override int BaseDefense { get { return Mathf.FloorToInt(Mathf.Lerp(character.MinDefense, character.MaxDefense, CharacterLevelPower)) + OverLevelDefense; } }

    public override int BaseWisdom { get { return Mathf.FloorToInt(Mathf.Lerp(character.MinWisdom, character.MaxWisdom, CharacterLevelPower)) + OverLevelWisdom; } }

    protected int OverLevel
    {
        // Levels above the master cap, never negative. Example: level 85 with MaxMaxLevel 80 gives
        // 5. With a gain of 0.02 and MaxHP 500, OverLevelHp is floor(5 × 0.02 × 500) = 50.
        get { return Mathf.Max(Level - Character.MaxMaxLevel, 0); }
    }

    protected int OverLevelHp
    {
        get { return Mathf.FloorToInt(OverLevel * OverLevelBoostPerLevel * Character.MaxHP); }
    }

    protected int OverLevelAttack
    {
        get { return Mathf.FloorToInt(OverLevel * OverLevelBoostPerLevel * Character.MaxAttack); }
    }

    protected int OverLevelDefense
    {
        get { return Mathf.FloorToInt(OverLevel * OverLevelBoostPerLevel * Character.MaxDefense); }
    }

    protected int OverLevelWisdom
    {
        get { return Mathf.FloorToInt(OverLevel * OverLevelBoostPerLevel * Character.MaxWisdom); }
    }

    protected float OverLevelBoostPerLevel
    {
        get { return (_maxLevelBoost == null) ? 0f : (float)_maxLevelBoost.GainPerLevel; }
    }

    public override int HighestLevelPossible
    {
        get { return (_maxLevelBoost != null) ? _maxLevelBoost.MaxLevel : Character.MaxMaxLevel; }
    }

    public override bool IsMaxBoosted
    {
        // Compares the boost levels granted with the room between the highest level and the master
        // cap. Example: highest 100 and cap 80 means 20 boosts are needed. Without boost rules the
        // room is 0, so any non-negative BoostedMaxLevel counts.
        get { return BoostedMaxLevel >= HighestLevelPossible - character.MaxMaxLevel; }
    }

    public override int HpUnlockSoul { get { return (gamerCharacter.GetStatsUnlockSoul(Const.Stats.Hp)); } }

    public override int AttackUnlockSoul { get { return (gamerCharacter.GetStatsUnlockSoul(Const.Stats.Attack)); } }

    public override int DefenseUnlockSoul { get { return (gamerCharacter.GetStatsUnlockSoul(Const.Stats.Defense)); } }

    public override int WisdomUnlockSoul { get { return (gamerCharacter.GetStatsUnlockSoul(Const.Stats.Wisdom)); } }

    public override bool IsCharacerAwaken { get { return gamerCharacter.Awakened; } }

    public override bool IsAbsolved { get { return gamerCharacter.Absolved; } }

    public override EquipmentStats GetEquipmentAtIndex(int index)
    {
        Gamer owner = SuperNovaModelManager.Instance.Get<Gamer>();
        // Returns null when no Gamer model is loaded; otherwise the slot is resolved against the
        // owner's souls and gear.
        return owner == null ? null : gamerCharacter.GetEquipmentAtIndex(index, owner.Souls, owner.Gear);
    }

    public override int EquipmentCount { get { return (gamerCharacter.Equipments == null) ? 0 : gamerCharacter.Equipments.Count; } }

    public override long Xp { get { return gamerCharacter.Xp; } }

    public override long XpGainCurrentLevel { get { return gamerCharacter.XpGainCurrentLevel; } }

    public override bool IsInDeck
    {
        get { return IsCharacterInDeck(SuperNovaModelManager.Instance.Get<Gamer>().Decks); }
    }

    public override bool IsInPvpDeck
    {
        get { return IsCharacterInDeck(SuperNovaModelManager.Instance.Get<Gamer>().PvpDecks); }
    }

    public override bool IsInUgsDeck
    {
        get { return IsCharacterInDeck(SuperNovaModelManager.Instance.Get<Gamer>().UgsDecks); }
    }

    public override bool IsInPlatoonDeck
    {
        get { return IsCharacterInDeck(SuperNovaModelManager.Instance.Get<Gamer>().PlatoonDecks); }
    }

    public override bool IsInRaidDeck
    {
        get {
            return IsCharacterInDeck(SuperNovaModelManager.Instance.Get<Gamer>().RaidDecks);
        }
    }

    public override bool IsInCombat { get { return IsCharacterInCombat(character.Id); } }

    public override bool HasSoulEquipped
    {
        get
        {
            // A null equipment dictionary counts as nothing equipped; the first entry of the
            // matching type ends the scan. HasGearEquipped does the same for gear.
            if (gamerCharacter.Equipments != null)
            {
                foreach (Gamer.Character.CharacterEquipment equipment in gamerCharacter.Equipments.Values)
                {
                    if (equipment.Type == (int)EquipmentMasterData.EquipmentType.SOUL)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    public override bool HasGearEquipped
    {
        get
        {
            if (gamerCharacter.Equipments != null)
            {
                foreach (Gamer.Character.CharacterEquipment equipment in gamerCharacter.Equipments.Values)
                {
                    if (equipment.Type == (int)EquipmentMasterData.EquipmentType.EQUIPMENT)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    public override bool IsAssigned
    {
        get
        {
            // The checks are evaluated left to right and stop at the first true one, so later
            // queries, including the research lookup, are skipped for characters already in a
            // deck.
            return IsInDeck || IsInPvpDeck || IsInUgsDeck || IsInCombat || IsInPlatoonDeck || IsAssignedToResearch || IsInRaidDeck;
        }
    }

    /// <summary>
    /// A character can be sold only when no deck, stage or research holds it.
    /// </summary>
    public virtual bool CanSell { get { return !IsAssigned; } }

    protected virtual bool IsAssignedToResearch { get { return ThriftMasterData.Research.GetAssignedResearch(Id) != 0; } }

    public override int BaseMaxLevel { get { return gamerCharacter.LevelMax; } }

    public override int BoostedMaxLevel { get { return gamerCharacter.MaxBoostedLevel; } }

    /// <summary>
    /// The effective cap is the record's own max level plus the boosted levels.
    /// </summary>
    public override int LevelMax { get { return BaseMaxLevel + BoostedMaxLevel; } }

    public override long GetTrainingCost(long requiredXp)
    {
        // Cost scales with the rarity's multiplier; for example, 1000 XP at a multiplier of 3
        // costs 3000.
        return requiredXp * TrainingCostMultiplier;
    }

    protected virtual int TrainingCostMultiplier { get { return SuperNovaModelManager.Instance.Get<MasterData>().TrainingCost[Rarity].TrainMult; } }

    /// <summary>
    /// Matches on the master character id, so every deck set is checked with the same key.
    /// </summary>
    public virtual bool IsCharacterInDeck(IGamerDeck decks)
    {
        return decks.IsCharacterInDeck(character.Id);
    }

    public static bool IsCharacterInCombat(int charId)
    {
        var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
        // Outside a stage no character is in combat, so the stage model is read only while the
        // player is in one, and only the player team is checked.
        if (!gamer.IsInStage)
        {
            return false;
        }

        var gamerStage = SuperNovaModelManager.Instance.Get<GamerCurrentStage>();
        return gamerStage.IsCharacterInStage(Const.Team.Player, charId);
    }
}
