/*
 * Builds character stats in one of two ways: from an existing gamer character plus a profile's
 * soul and gear dictionaries, or from a master-data character id with a newly built gamer
 * character. Every deck, combat, assignment and sale flag reports false, and training costs
 * nothing. Equipment lookups pass the stored dictionaries to the gamer character.
 */
using ThriftMasterData;

using BridaFen.Common;
using UnityEngine;
using System.Collections.Generic;

public class CharacterProfileStats : CharacterStats
{
    private Dictionary<string, Gamer.Equipment> _souls;
    private Dictionary<string, Gamer.Equipment> _gear;

    public CharacterProfileStats(Gamer.Character gamerCharacter, GamerProfile profile) : base(gamerCharacter)
    {
        _souls = profile.Souls;
        _gear = profile.Gear;
    }

    /// <summary>
    /// The base constructor reads the master-data character first, so characterId must exist there.
    /// A level of 0 means MaxMaxLevel and any asc of -1 or below means MaxAsc. The level is stored
    /// as the XP that CharacterLevel gives for it.
    /// </summary>
    public CharacterProfileStats(int characterId, int level = 0, int asc = -1) : base(SuperNovaModelManager.Instance.Get<MasterData>().Character[characterId])
    {
        gamerCharacter = new Gamer.Character();
        gamerCharacter.CharacterId = characterId;
        gamerCharacter.Ascension = asc > -1 ? asc : character.MaxAsc;
        if (level == 0)
        {
          level = character.MaxMaxLevel;
        }
        gamerCharacter.Xp = CharacterLevel.GetXpForLevel(level);

        _souls = new Dictionary<string, Gamer.Equipment>();
        _gear = new Dictionary<string, Gamer.Equipment>();
    }

    public override bool CanSell 
    {
        get { return false; }
    }

    public override int CurrentCooldown 
    {
        get { return Cooldown; }
    }

    public override bool IsInCombat 
    {
        get { return false; }
    }

    public override bool IsInDeck
    {
        get { return false; }
    }

    public override bool IsInPvpDeck
    {
        get { return false; }
    }

    public override bool IsInUgsDeck
    {
        get { return false; }
    }

    public override bool IsInPlatoonDeck
    {
        get { return false; }
    }

    public override bool IsAssigned
    {
        get { return false; }
    }

    public override EquipmentStats GetEquipmentAtIndex(int index)
    {
        return gamerCharacter.GetEquipmentAtIndex(index, _souls, _gear);
    }

    public override long GetTrainingCost(long requiredXp)
    {
        return 0;
    }
}
