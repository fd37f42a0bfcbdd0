/*
 * Holds the master data tables of the MasterData Thrift struct as typed public properties, each
 * one a private backing field paired with a flag in the shared __isset struct. Each setter raises
 * its table's flag and then stores the collection reference it was given. Each getter returns the
 * field as it stands and checks no flag. Tables looked up by id are Dictionary instances with int,
 * long or string keys, and the rest are List instances. A new table property should follow the
 * same pattern, raising its own flag in its setter, so that the flag and the field stay in step.
 */
namespace ThriftMasterData
{
  public partial class MasterData : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    public System.Collections.Generic.List<global::ThriftMasterData.StageInfo> StageInfo
    {
      // The getter does not look at __isset.stageInfo. A table that was never assigned reads as
      // whatever the field holds, and does not throw.
      get
      {
        return _stageInfo;
      }
      set
      {
        // The flag is raised on every assignment, null included, so assigning null still counts as
        // set. No setter in this class lowers a flag back to false.
        __isset.stageInfo = true;
        // The reference is stored as given, not copied. Later Add or Remove calls on the caller's
        // list change this table too, and those calls leave the flag as it is.
        this._stageInfo = value;
      }
    }

    public System.Collections.Generic.List<global::ThriftMasterData.RegionInfo> RegionInfo
    {
      get
      {
        // If the field holds null, the getter returns null. Code must then assign a new List
        // through the setter before it adds rows, and that assignment also raises the flag.
        return _regionInfo;
      }
      set
      {
        __isset.regionInfo = true;
        this._regionInfo = value;
      }
    }

    /// <summary>
    /// Indexing this Dictionary with a missing key throws KeyNotFoundException. For example,
    /// Difficulty[3] throws when no entry has key 3, so use TryGetValue where the id may be absent.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.Difficulty> Difficulty
    {
      get
      {
        return _difficulty;
      }
      set
      {
        __isset.difficulty = true;
        this._difficulty = value;
      }
    }

    /// <summary>
    /// A List keeps rows in the order they were added and has no key. Finding one row by a field
    /// value means scanning it, for example with Find.
    /// </summary>
    public System.Collections.Generic.List<global::ThriftMasterData.HelpGuidance> HelpGuidance
    {
      get
      {
        return _helpGuidance;
      }
      set
      {
        __isset.helpGuidance = true;
        this._helpGuidance = value;
      }
    }

    /// <summary>
    /// On a Dictionary, the indexer overwrites an existing key, while Add throws ArgumentException
    /// for it. Filling this table with Add therefore fails on the second row that has the same tier
    /// key.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.PvpTier> PvpTier
    {
      get
      {
        return _pvpTier;
      }
      set
      {
        __isset.pvpTier = true;
        this._pvpTier = value;
      }
    }

    /// <summary>
    /// Replacing the whole list through the setter drops the old reference from this object. Other
    /// code that kept the old list will not see the new rows.
    /// </summary>
    public System.Collections.Generic.List<global::ThriftMasterData.GuildPrivilege> GuildPrivilege
    {
      get
      {
        return _guildPrivilege;
      }
      set
      {
        __isset.guildPrivilege = true;
        this._guildPrivilege = value;
      }
    }

    public System.Collections.Generic.List<global::ThriftMasterData.GuildIcon> GuildIcon
    {
      get
      {
        return _guildIcon;
      }
      set
      {
        __isset.guildIcon = true;
        this._guildIcon = value;
      }
    }

    public System.Collections.Generic.List<global::ThriftMasterData.ChatAnnouncement> ChatAnnouncement
    {
      get
      {
        return _chatAnnouncement;
      }
      set
      {
        __isset.chatAnnouncement = true;
        this._chatAnnouncement = value;
      }
    }

    /// <summary>
    /// Reading a table through its getter never raises its flag. Only an assignment through the
    /// setter marks the table as set.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.StageAltMode> StageAltMode
    {
      get
      {
        return _stageAltMode;
      }
      set
      {
        __isset.stageAltMode = true;
        this._stageAltMode = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.SocialAchievement> SocialAchievement
    {
      get
      {
        return _socialAchievement;
      }
      set
      {
        __isset.socialAchievement = true;
        this._socialAchievement = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.NotificationPopup> NotificationPopup
    {
      get
      {
        return _notificationPopup;
      }
      set
      {
        __isset.notificationPopup = true;
        this._notificationPopup = value;
      }
    }

    /// <summary>
    /// This table uses long keys. An int id converts to long on its own when you look it up here,
    /// but a long id must be cast before it can index an int-keyed table such as Difficulty, and
    /// the cast drops high bits for values above int.MaxValue.
    /// </summary>
    public System.Collections.Generic.Dictionary<long, global::ThriftMasterData.AllySpawn> AllySpawn
    {
      get
      {
        return _allySpawn;
      }
      set
      {
        __isset.allySpawn = true;
        this._allySpawn = value;
      }
    }

    /// <summary>
    /// Like AllySpawn, this table is keyed by long, so ids taken from one of these tables can be
    /// used on the other without conversion.
    /// </summary>
    public System.Collections.Generic.Dictionary<long, global::ThriftMasterData.AllyClass> AllyClass
    {
      get
      {
        return _allyClass;
      }
      set
      {
        __isset.allyClass = true;
        this._allyClass = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.EventPvpBoost> EventPvpBoost
    {
      get
      {
        return _eventPvpBoost;
      }
      set
      {
        __isset.eventPvpBoost = true;
        this._eventPvpBoost = value;
      }
    }

    /// <summary>
    /// As with the other Dictionary tables, the setter does not check its argument. An empty
    /// dictionary is stored and marks the table as set, exactly as a full one would.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.GachaGroup> GachaGroup
    {
      get
      {
        return _gachaGroup;
      }
      set
      {
        __isset.gachaGroup = true;
        this._gachaGroup = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.SpellEffect> SpellEffect
    {
      get
      {
        return _spellEffect;
      }
      set
      {
        __isset.spellEffect = true;
        this._spellEffect = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.GuildBankTrade> GuildBankTrade
    {
      get
      {
        return _guildBankTrade;
      }
      set
      {
        __isset.guildBankTrade = true;
        this._guildBankTrade = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.UgsDeckTier> UgsDeckTier
    {
      get
      {
        return _ugsDeckTier;
      }
      set
      {
        __isset.ugsDeckTier = true;
        this._ugsDeckTier = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.UgsSpawn> UgsSpawn
    {
      get
      {
        return _ugsSpawn;
      }
      set
      {
        __isset.ugsSpawn = true;
        this._ugsSpawn = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.UgsSearchCost> UgsSearchCost
    {
      get
      {
        return _ugsSearchCost;
      }
      set
      {
        __isset.ugsSearchCost = true;
        this._ugsSearchCost = value;
      }
    }

    /// <summary>
    /// Every table keeps its own flag. Setting EloTier says nothing about EloKFactor or
    /// EloWinStreak, so each must be assigned on its own to be marked as set.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.EloTier> EloTier
    {
      get
      {
        return _eloTier;
      }
      set
      {
        __isset.eloTier = true;
        this._eloTier = value;
      }
    }

    /// <summary>
    /// This table is a List, not a Dictionary keyed by id, so two entries can repeat the same
    /// values. Nothing here removes duplicates.
    /// </summary>
    public System.Collections.Generic.List<global::ThriftMasterData.EloKFactor> EloKFactor
    {
      get
      {
        return _eloKFactor;
      }
      set
      {
        __isset.eloKFactor = true;
        this._eloKFactor = value;
      }
    }

    /// <summary>
    /// The Tournament, TournamentZone, TournamentRound and TournamentReward tables are separate
    /// int-keyed dictionaries. An id from one is only a key in another if the data makes it so, and
    /// nothing in these properties checks that.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.Tournament> Tournament
    {
      get
      {
        return _tournament;
      }
      set
      {
        __isset.tournament = true;
        this._tournament = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.TournamentZone> TournamentZone
    {
      get
      {
        return _tournamentZone;
      }
      set
      {
        __isset.tournamentZone = true;
        this._tournamentZone = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.TournamentRound> TournamentRound
    {
      get
      {
        return _tournamentRound;
      }
      set
      {
        __isset.tournamentRound = true;
        this._tournamentRound = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.TournamentReward> TournamentReward
    {
      get
      {
        return _tournamentReward;
      }
      set
      {
        __isset.tournamentReward = true;
        this._tournamentReward = value;
      }
    }

    /// <summary>
    /// Rows in this List keep their insertion order. Code that relies on order should not sort the
    /// list it gets from the getter, because sorting changes the stored table itself.
    /// </summary>
    public System.Collections.Generic.List<global::ThriftMasterData.EmbeddedAssetOverride> EmbeddedAssetOverride
    {
      get
      {
        return _embeddedAssetOverride;
      }
      set
      {
        __isset.embeddedAssetOverride = true;
        this._embeddedAssetOverride = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.EloWinStreak> EloWinStreak
    {
      get
      {
        return _eloWinStreak;
      }
      set
      {
        __isset.eloWinStreak = true;
        this._eloWinStreak = value;
      }
    }

    public System.Collections.Generic.List<global::ThriftMasterData.SoulSacrificePower> SoulSacrificePower
    {
      get
      {
        return _soulSacrificePower;
      }
      set
      {
        __isset.soulSacrificePower = true;
        this._soulSacrificePower = value;
      }
    }

    public System.Collections.Generic.List<global::ThriftMasterData.SoulCrafting> SoulCrafting
    {
      get
      {
        return _soulCrafting;
      }
      set
      {
        __isset.soulCrafting = true;
        this._soulCrafting = value;
      }
    }

    public System.Collections.Generic.List<global::ThriftMasterData.GearCrafting> GearCrafting
    {
      get
      {
        return _gearCrafting;
      }
      set
      {
        __isset.gearCrafting = true;
        this._gearCrafting = value;
      }
    }

    public System.Collections.Generic.List<global::ThriftMasterData.MaxLevelBoost> MaxLevelBoost
    {
      get
      {
        return _maxLevelBoost;
      }
      set
      {
        __isset.maxLevelBoost = true;
        this._maxLevelBoost = value;
      }
    }

    /// <summary>
    /// String keys use the Dictionary default comparer, which is ordinal and case-sensitive, so
    /// "Shop" and "shop" are different keys. A null key throws ArgumentNullException on lookup or
    /// insert.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, global::ThriftMasterData.InfoSource> InfoSource
    {
      get
      {
        return _infoSource;
      }
      set
      {
        __isset.infoSource = true;
        this._infoSource = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.InfoPopup> InfoPopup
    {
      get
      {
        return _infoPopup;
      }
      set
      {
        __isset.infoPopup = true;
        this._infoPopup = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.ShopBundle> ShopBundle
    {
      get
      {
        return _shopBundle;
      }
      set
      {
        __isset.shopBundle = true;
        this._shopBundle = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.ShopAsc> ShopAsc
    {
      get
      {
        return _shopAsc;
      }
      set
      {
        __isset.shopAsc = true;
        this._shopAsc = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.ShopGold> ShopGold
    {
      get
      {
        return _shopGold;
      }
      set
      {
        __isset.shopGold = true;
        this._shopGold = value;
      }
    }

    /// <summary>
    /// String-keyed like InfoSource. A lookup must match the key text exactly, with the same case.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, global::ThriftMasterData.PurchaseReward> PurchaseReward
    {
      get
      {
        return _purchaseReward;
      }
      set
      {
        __isset.purchaseReward = true;
        this._purchaseReward = value;
      }
    }

    /// <summary>
    /// String-keyed. TryGetValue returns false and gives the default value, null for a class type,
    /// when no entry matches the key.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, global::ThriftMasterData.AllCommandersPerGacha> AllCommandersPerGacha
    {
      get
      {
        return _allCommandersPerGacha;
      }
      set
      {
        __isset.allCommandersPerGacha = true;
        this._allCommandersPerGacha = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.ShopItem> ShopItem
    {
      get
      {
        return _shopItem;
      }
      set
      {
        __isset.shopItem = true;
        this._shopItem = value;
      }
    }

    /// <summary>
    /// String-keyed. Testing for a key with ContainsKey or TryGetValue avoids the
    /// KeyNotFoundException that the indexer throws on a missing key.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, global::ThriftMasterData.AvailableFeature> AvailableFeature
    {
      get
      {
        return _availableFeature;
      }
      set
      {
        __isset.availableFeature = true;
        this._availableFeature = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.DefeatInfo> DefeatInfo
    {
      get
      {
        return _defeatInfo;
      }
      set
      {
        __isset.defeatInfo = true;
        this._defeatInfo = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.EventPvpSPCost> EventPvpSPCost
    {
      get
      {
        return _eventPvpSPCost;
      }
      set
      {
        __isset.eventPvpSPCost = true;
        this._eventPvpSPCost = value;
      }
    }

    /// <summary>
    /// Int-keyed, like the other RaidBoss tables below it except RaidBossSkillAnimReference and
    /// RaidBossEncounterRules, which are Lists.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.RaidBoss> RaidBoss
    {
      get
      {
        return _raidBoss;
      }
      set
      {
        __isset.raidBoss = true;
        this._raidBoss = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.CommanderStatsMultiplier> CommanderStatsMultiplier
    {
      get
      {
        return _commanderStatsMultiplier;
      }
      set
      {
        __isset.commanderStatsMultiplier = true;
        this._commanderStatsMultiplier = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.RaidBossAssetDefinition> RaidBossAssetDefinition
    {
      get
      {
        return _raidBossAssetDefinition;
      }
      set
      {
        __isset.raidBossAssetDefinition = true;
        this._raidBossAssetDefinition = value;
      }
    }

    public System.Collections.Generic.List<global::ThriftMasterData.RaidBossSkillAnimReference> RaidBossSkillAnimReference
    {
      get
      {
        return _raidBossSkillAnimReference;
      }
      set
      {
        __isset.raidBossSkillAnimReference = true;
        this._raidBossSkillAnimReference = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.RaidBossSkillStat> RaidBossSkillStat
    {
      get
      {
        return _raidBossSkillStat;
      }
      set
      {
        __isset.raidBossSkillStat = true;
        this._raidBossSkillStat = value;
      }
    }

    public System.Collections.Generic.List<global::ThriftMasterData.RaidBossEncounterRules> RaidBossEncounterRules
    {
      get
      {
        return _raidBossEncounterRules;
      }
      set
      {
        __isset.raidBossEncounterRules = true;
        this._raidBossEncounterRules = value;
      }
    }

    /// <summary>
    /// This table and StageMapRaidBossInfo use long keys, unlike the int-keyed RaidBoss tables. An
    /// id must be cast from long to int before it can index one of those.
    /// </summary>
    public System.Collections.Generic.Dictionary<long, global::ThriftMasterData.StageRaidBossInfo> StageRaidBossInfo
    {
      get
      {
        return _stageRaidBossInfo;
      }
      set
      {
        __isset.stageRaidBossInfo = true;
        this._stageRaidBossInfo = value;
      }
    }

    public System.Collections.Generic.Dictionary<long, global::ThriftMasterData.StageMapRaidBossInfo> StageMapRaidBossInfo
    {
      get
      {
        return _stageMapRaidBossInfo;
      }
      set
      {
        __isset.stageMapRaidBossInfo = true;
        this._stageMapRaidBossInfo = value;
      }
    }

    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.Recipe> Recipe
    {
      get
      {
        return _recipe;
      }
      set
      {
        __isset.recipe = true;
        this._recipe = value;
      }
    }

    /// <summary>
    /// This table is keyed by long. The setter stores the reference given, so a caller that clears
    /// its dictionary afterwards also empties this table.
    /// </summary>
    public System.Collections.Generic.Dictionary<long, global::ThriftMasterData.SquadRestriction> SquadRestriction
    {
      get
      {
        return _squadRestriction;
      }
      set
      {
        __isset.squadRestriction = true;
        this._squadRestriction = value;
      }
    }

    /// <summary>
    /// Int-keyed and the last table in this class. It follows the same rule as the rest: assigning
    /// raises __isset.materialPrice even when the value is null.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, global::ThriftMasterData.MaterialPrice> MaterialPrice
    {
      get
      {
        return _materialPrice;
      }
      set
      {
        __isset.materialPrice = true;
        this._materialPrice = value;
      }
    }
  }
}
