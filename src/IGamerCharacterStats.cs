/*
 * Read-only view of a character's stats: identity and classification, level and XP, current and
 * base stats with equipment and awaken boosts, deck membership flags, and level caps. Its methods
 * give the training cost for an XP amount, equipment by index, and stat totals with or without
 * equipment.
 */
using ThriftMasterData;

public interface IGamerCharacterStats 
{
	Character Character { get; }
    int Id { get; }
    string Name { get; }
    string SecondaryTitle { get; }
    int Race { get; }
	int Affinity { get; }
    int Rarity { get; }
    int EvolvesInto { get; }
    bool IsCommanderEgg { get; }
    int Ascension { get; }
    int Cooldown { get; }
    int CurrentCooldown { get; }
    int Level { get; }
    int LevelMax { get; }
    int Hp { get; }
    int Attack { get; }
    int Defense { get; }
    int Wisdom { get; }
    int BaseHp { get; }
    int BaseAttack { get; }
    int BaseDefense { get; }
    int BaseWisdom { get; }
    int EquipmentHpBoost { get; }
    int EquipmentAttackBoost { get; }
    int EquipmentDefenseBoost { get; }
    int EquipmentWisdomBoost { get; }
    int AwakenHpBoost { get; }
    int AwakenAttackBoost { get; }
    int AwakenDefenseBoost { get; }
    int AwakenWisdomBoost { get; }
    /// <summary>
    /// Awaken increments are floats, unlike the integer awaken boosts above.
    /// </summary>
    float AwakenHpIncrement { get; }
    float AwakenAttackIncrement { get; }
    float AwakenDefenseIncrement { get; }
    float AwakenWisdomIncrement { get;}

	CommanderStatsMultiplier StatsMultiplier { get; }
	
    bool IsCharacerAwaken { get;}
    
    int HpUnlockSoul { get;}
    int AttackUnlockSoul{ get;}
    int DefenseUnlockSoul { get;}
    int WisdomUnlockSoul { get;}
    
    bool IsAbsolved { get; }
    
    /// <summary>
    /// XP values are long, while the stats are int.
    /// </summary>
    long Xp { get; }
    
	CharacterAwakening Awakening { get; }
   
	int EquipmentCount { get; }
    int EvolutionSteps { get; }
    bool IsInCombat { get; }
    bool IsInDeck { get; }
    
    bool IsInPvpDeck { get; }
    bool IsInUgsDeck { get; }
    bool IsInPlatoonDeck { get; }
    bool IsInRaidDeck { get; }
    bool IsAssigned { get; }
    bool HasEquipmentEquipped { get; }
    long XpGainCurrentLevel { get; }
    long XpToNextLevel { get; }

    int Power { get; }
    
    /// <summary>
    /// BaseMaxLevel, BoostedMaxLevel and HighestLevelPossible are separate caps alongside LevelMax.
    /// </summary>
    int BaseMaxLevel { get; }
    int BoostedMaxLevel { get; }
    int HighestLevelPossible { get; }
    bool IsMaxBoosted { get; }
    
    long GetTrainingCost(long requiredXp);
    EquipmentStats GetEquipmentAtIndex(int index);

    BaseStats GetEquipmentStatBoost();
    /// <summary>
    /// GetAllStats and GetAllStatsWithoutEquipments differ by the equipment part, which
    /// GetEquipmentStatBoost returns on its own.
    /// </summary>
    BaseStats GetAllStats();
    BaseStats GetAllStatsWithoutEquipments();
}
