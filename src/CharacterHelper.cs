using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rules on one owned commander that several screens share: race boosts on a stat, how far it may
/// be trained, why it may not be dismissed, and how much a material commander boosts its max level.
/// </summary>
public static class CharacterHelper
{
    /// <summary>
    /// Levels a base commander's max level gains per material commander (KeyValue
    /// level_boost_per_char).
    /// </summary>
    public static int LevelBoostPerChar
    {
        get { return ThriftMasterData.KeyValue.GetIntValue(Const.CharacterKeyValueKeys.LevelBoostPerChar, 1); }
    }

    /// <summary>
    /// Boost a base commander may reach per rarity of the material (KeyValue
    /// level_boost_cap_per_rarity): a material of rarity r takes the base up to (r + 1) times it.
    /// </summary>
    public static int LevelBoostCapPerRarity
    {
        get { return ThriftMasterData.KeyValue.GetIntValue(Const.CharacterKeyValueKeys.LevelBoostCapPerRarity, 1); }
    }

    /// <summary>
    /// The stat raised by the bonus of the matching race, if any, e.g. 1000 with a 0.1 bonus gives
    /// 1100.
    /// </summary>
    public static int GetStatWithRaceBoosts(int stat, int race, List<RaceMatchBonus> raceBoosts)
    {
        if (raceBoosts == null)
        {
            return stat;
        }
        RaceMatchBonus bonus = raceBoosts.Find(x => x.Race == race);
        if (bonus == null)
        {
            return stat;
        }
        return Mathf.FloorToInt((float)(stat * (1 + bonus.Bonus)));
    }

    /// <summary>
    /// Training goes up to the max level, boosts included.
    /// </summary>
    public static int GetMaxTrainableLevelForCharacter(IGamerCharacterStats character)
    {
        return character.LevelMax;
    }

    /// <summary>
    /// What holds the commander ("Squad, Arena and Mastery"); empty when it is free to dismiss.
    /// </summary>
    public static string GetAssignedContitionString(IGamerCharacterStats character)
    {
        List<string> conditions = new List<string>();
        if (character.IsInDeck) conditions.Add("Squad");
        if (character.IsInPvpDeck) conditions.Add("Arena");
        if (ThriftMasterData.Research.GetAssignedResearch(character.Id) != 0) conditions.Add("Mastery");
        if (conditions.Count == 0)
        {
            return string.Empty;
        }
        string text = string.Join(", ", conditions.ToArray());
        int lastComma = text.LastIndexOf(',');
        if (lastComma > 0)
        {
            text = text.Substring(0, lastComma) + " and" + text.Substring(lastComma + 1);
        }
        return text;
    }

    /// <summary>
    /// The base's boosted max level once the material is merged into it: each ascension level of
    /// the material (plus the commander itself) adds LevelBoostPerChar, up to the cap the material's
    /// rarity allows, as MaxLevelBoostPopupModel counts the ascension levels it consumes.
    /// </summary>
    public static int GetMaxLevelBoostForMaterial(IGamerCharacterStats baseCharacter, IGamerCharacterStats materialCharacter)
    {
        int cap = LevelBoostCapPerRarity;
        int perChar = LevelBoostPerChar;
        int basePotential = baseCharacter.Rarity * cap + baseCharacter.BoostedMaxLevel;
        int boostDiff = Mathf.Max(0, (materialCharacter.Rarity + 1) * cap - basePotential);
        int charsUsed = Mathf.Min(boostDiff / perChar, materialCharacter.Ascension + 1);
        return baseCharacter.BoostedMaxLevel + charsUsed * perChar;
    }
}
