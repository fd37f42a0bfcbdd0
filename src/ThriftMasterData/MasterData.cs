/*
 * Holds master data tables as dictionaries keyed by id or as plain lists, each exposed through a
 * property whose setter also raises a matching flag in __isset, and adds lookup helpers on top of
 * them. GetRewards, GetEnemySpawns and GetStageInfo build an index on their first call and reuse
 * it afterward, so the index reflects the tables as they were then; assigning a table later
 * through its setter does not rebuild it. Those indexes and the dictionary lookups use indexers,
 * so an unknown key throws KeyNotFoundException rather than yielding null. Other helpers filter,
 * sort or derive values (enemy spawn order, capturable enemies, product names, asset lists) from
 * the same tables on each call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using BridaFen.MVP;

namespace ThriftMasterData
{
  [Serializable]
  public partial class MasterData : TAbstractBase, TBase {

    /// <summary>
    /// Reward rows grouped by their RewardId; null until the first GetRewards call builds it, and
    /// never cleared afterward.
    /// </summary>
    private Dictionary<long, List<Reward>> RewardIndexTable;

    /// <summary>
    /// EnemySpawn values grouped by StageId; null until the first GetEnemySpawns call, then kept.
    /// The lists inside are handed out directly, so a caller that sorts or edits one changes what
    /// later calls see.
    /// </summary>
    private Dictionary<long, List<EnemySpawn>> EnemySpawnIndexTable;

    /// <summary>
    /// StageInfo rows keyed by the pair (StageId, Difficulty); KeyValuePair is a struct, so two
    /// pairs with equal fields match as the same key.
    /// </summary>
    private Dictionary<KeyValuePair<long, int>, StageInfo> stageInfoCache;

    /// <summary>
    /// Backing fields for the table properties; each setter below marks its table as assigned in
    /// __isset before storing the value.
    /// </summary>
    private Dictionary<int, Purchase> _purchase;
    private Dictionary<int, News> _news;
    private Dictionary<int, Item> _item;
    private Dictionary<int, Notification> _notification;
    private Dictionary<int, EnemyClass> _enemyClass;
    private List<TileMap> _tileMap;
    private Dictionary<int, Region> _region;
    private Dictionary<long, EnemySpawn> _enemySpawn;
    private Dictionary<int, Cutin> _cutin;
    private Dictionary<int, StageEvent> _stageEvent;
    private Dictionary<int, World> _world;
    private List<Reward> _reward;
    private Dictionary<long, Stage> _stage;
    private List<DailyBonusCampaign> _dailyBonusCampaign;
    private List<DailyBonusReward> _dailyBonusReward;
    private List<ResearchRarity> _researchRarity;
    private Dictionary<int, ResearchEffect> _researchEffect;
    private Dictionary<int, ResearchTree> _researchTree;
    private Dictionary<int, Research> _research;
    private Dictionary<int, Currency> _currency;
    private Dictionary<int, TrainingCost> _trainingCost;
    private List<CharacterLevel> _characterLevel;
    private List<KeyValue> _keyValue;
    private Dictionary<int, Tutorial> _tutorial;
    private List<FeatureUnlocks> _featureUnlocks;
    private List<LocalizedText> _localizedText;
    private Dictionary<int, StageBuffEffect> _stageBuffEffect;
    private Dictionary<int, StageBuff> _stageBuff;
    private Dictionary<int, LeaderSkill> _leaderSkill;
    private Dictionary<int, StageAbility> _stageAbility;
    private Dictionary<int, BattleBuffEffect> _battleBuffEffect;
    private Dictionary<int, BattleBuff> _battleBuff;
    private List<GachaBucket> _gachaBucket;
    private Dictionary<int, PlayerData> _playerData;
    private Dictionary<int, ActiveSkill> _activeSkill;
    private Dictionary<int, Character> _character;
    private Dictionary<int, Souls> _souls;
    private Dictionary<int, Gear> _gear;
    private Dictionary<int, AITeams> _aITeams;
    private Dictionary<int, PvpLeague> _pvpLeague;
    private Dictionary<int, WinStreak> _winStreak;
    private Dictionary<int, LoadingTips> _loadingTips;
    private Dictionary<int, NewsContent> _newsContent;
    private Dictionary<int, Banner> _banner;
    private List<Badge> _badge;
    private List<GachaOffer> _gachaOffer;
    private Dictionary<string, LabelTemplate> _labelTemplate;
    private Dictionary<string, ImageTemplate> _imageTemplate;
    private Dictionary<int, RewardCampaign> _rewardCampaign;
    private Dictionary<int, GachaDetail> _gachaDetail;
    private Dictionary<int, GachaOfferDetail> _gachaOfferDetail;
    private Dictionary<int, EpRewards> _epRewards;
    private Dictionary<int, LeaderboardRewards> _leaderboardRewards;
    private Dictionary<int, EventDetail> _eventDetail;
    private Dictionary<int, EventHelp> _eventHelp;
    private List<InitDownload> _initDownload;
    private List<InitRequiredAssets> _initRequiredAssets;
    private Dictionary<int, CharacterAwakening> _characterAwakening;
    private List<Achievement> _achievement;
    private List<StageInfo> _stageInfo;
    private List<RegionInfo> _regionInfo;
    private Dictionary<int, Difficulty> _difficulty;
    private List<HelpGuidance> _helpGuidance;
    private Dictionary<int, PvpTier> _pvpTier;
    private List<GuildPrivilege> _guildPrivilege;
    private List<GuildIcon> _guildIcon;
    private List<ChatAnnouncement> _chatAnnouncement;
    private Dictionary<int, StageAltMode> _stageAltMode;
    private Dictionary<int, SocialAchievement> _socialAchievement;
    private Dictionary<int, NotificationPopup> _notificationPopup;
    private Dictionary<long, AllySpawn> _allySpawn;
    private Dictionary<long, AllyClass> _allyClass;
    private Dictionary<int, EventPvpBoost> _eventPvpBoost;
    private Dictionary<int, GachaGroup> _gachaGroup;
    private Dictionary<int, SpellEffect> _spellEffect;
    private Dictionary<int, GuildBankTrade> _guildBankTrade;
    private Dictionary<int, UgsDeckTier> _ugsDeckTier;
    private Dictionary<int, UgsSpawn> _ugsSpawn;
    private Dictionary<int, UgsSearchCost> _ugsSearchCost;
    private Dictionary<int, EloTier> _eloTier;
    private List<EloKFactor> _eloKFactor;
    private Dictionary<int, Tournament> _tournament;
    private Dictionary<int, TournamentZone> _tournamentZone;
    private Dictionary<int, TournamentRound> _tournamentRound;
    private Dictionary<int, TournamentReward> _tournamentReward;
    private List<EmbeddedAssetOverride> _embeddedAssetOverride;
    private Dictionary<int, EloWinStreak> _eloWinStreak;
    private List<SoulSacrificePower> _soulSacrificePower;
    private List<SoulCrafting> _soulCrafting;
    private List<GearCrafting> _gearCrafting;
    private List<MaxLevelBoost> _maxLevelBoost;
    private Dictionary<string, InfoSource> _infoSource;
    private Dictionary<int, InfoPopup> _infoPopup;
    private Dictionary<int, ShopBundle> _shopBundle;
    private Dictionary<int, ShopAsc> _shopAsc;
    private Dictionary<int, ShopGold> _shopGold;
    private Dictionary<string, PurchaseReward> _purchaseReward;
    private Dictionary<string, AllCommandersPerGacha> _allCommandersPerGacha;
    private Dictionary<int, ShopItem> _shopItem;
    private Dictionary<string, AvailableFeature> _availableFeature;
    private Dictionary<int, DefeatInfo> _defeatInfo;
    private Dictionary<int, EventPvpSPCost> _eventPvpSPCost;
    private Dictionary<int, RaidBoss> _raidBoss;
    private Dictionary<int, CommanderStatsMultiplier> _commanderStatsMultiplier;
    private Dictionary<int, RaidBossAssetDefinition> _raidBossAssetDefinition;
    private List<RaidBossSkillAnimReference> _raidBossSkillAnimReference;
    private Dictionary<int, RaidBossSkillStat> _raidBossSkillStat;
    private List<RaidBossEncounterRules> _raidBossEncounterRules;
    private Dictionary<long, StageRaidBossInfo> _stageRaidBossInfo;
    private Dictionary<long, StageMapRaidBossInfo> _stageMapRaidBossInfo;
    private Dictionary<int, Recipe> _recipe;
    private Dictionary<long, SquadRestriction> _squadRestriction;
    private Dictionary<int, MaterialPrice> _materialPrice;

    /// <summary>
    /// Flags recording which tables have been assigned through their setters; a setter raises its
    /// flag even when the value assigned is null.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Leaves every table null and Version at 0 until the tables are assigned.
    /// </summary>
    public MasterData()
    {
    }

    /// <summary>
    /// Runs the default constructor first, then records the given version.
    /// </summary>
    public MasterData(int version) : this()
    {
      this.Version = version;
    }

    /// <summary>
    /// Copies the StageAbility values into a new list and sorts it by ascending ApCost, so costs 3,
    /// 1, 2 come back as 1, 2, 3. List.Sort is not stable, so abilities with equal cost may appear
    /// in any order. The dictionary itself is left untouched.
    /// </summary>
    public List<StageAbility> GetSortedStageAbilityList() {
      List<StageAbility> list = StageAbility.Values.ToList ();
      list.Sort (delegate(StageAbility a, StageAbility b) {
        return a.ApCost.CompareTo (b.ApCost);
      });
      return list;
    }

    /// <summary>
    /// Looks the id up in the table that matches the product type and returns that entry's Name; an
    /// id missing from that table throws. Types without a case return an empty string.
    /// </summary>
    public string GetProductName(Const.ProductType type, int id) {
      var name = string.Empty;
      switch (type) {
        case Const.ProductType.Item:        name = Item[id].Name;               break;
        case Const.ProductType.Character:   name = Character[id].Name;         break;
        case Const.ProductType.Soul:        name = Souls[id].Name;             break;
        case Const.ProductType.Gear:        name = Gear[id].Name;               break;
        case Const.ProductType.InAppCurrency:
          // The currency name comes from localization rather than a table, so the id plays no part
          // here.
          name = BBLocalization.Get("ui_blood_sigil");
          break;
        default:
          break;
      }
      return name;
    }

    /// <summary>
    /// With includeHidden true this returns the cached per-stage list itself, sorted in place; with
    /// false it returns a new list without entries whose HideFlg is set. A stage with no spawns
    /// throws from GetEnemySpawns.
    /// </summary>
    public List<EnemySpawn> GetEnemySpawnListByStageId(long stageId, bool includeHidden=true)
    {
      var enemySpawns = GetEnemySpawns(stageId);
      if(!includeHidden)
      {
        var newList = new List<EnemySpawn>();
        foreach(EnemySpawn e in enemySpawns)
        {
          if(!e.HideFlg)
            newList.Add(e);
        }
        enemySpawns = newList;
      }

      enemySpawns.Sort(delegate (EnemySpawn a, EnemySpawn b) {
        // Comparing b to a orders descending, and false sorts before true, so bosses come first
        // and, within each group, capturable spawns come before the rest. For example, non-boss
        // capturable, boss not capturable, boss capturable ends up as boss capturable, boss not
        // capturable, non-boss capturable.
        int c = b.BossFlg.CompareTo(a.BossFlg);
        return c != 0 ? c : b.CanCapture.CompareTo(a.CanCapture);
      });

      return enemySpawns;
    }

    /// <summary>
    /// Collects capture candidates for a stage as CapturableEnemy entries carrying the leader
    /// character, the boss flag and the spawn id. The result is a new list, so sorting it does not
    /// touch the cached spawns.
    /// </summary>
    public List<CapturableEnemy> GetCapturableEnemies(long stageId, bool includeRandomSpawns = false)
    {
      List<EnemySpawn> enemySpawns = GetEnemySpawns(stageId);
      var enemies = new List<CapturableEnemy>();

      if (includeRandomSpawns) {
        // show all possible capture spawns
        // however this will count spawn multiple times if they have different spawn weightings
        foreach (EnemySpawn spawn in enemySpawns)
        {
          if (spawn.CanCapture) {
            enemies.Add (new CapturableEnemy (spawn.LeaderCharacterId, spawn.BossFlg, spawn.Id));
          }
        }
      } else {
        // only show enemies who aren't randomly spawned
        var enemySpawnBuckets = ThriftMasterData.EnemySpawn.GetEnemySpawnBuckets(enemySpawns);
        foreach (var spawnList in enemySpawnBuckets.Values) {
          // A bucket holding two or more spawns is skipped entirely, even when each of its spawns
          // can be captured; only a single capturable entry is taken.
          if (spawnList.Count == 1 && spawnList[0].CanCapture) {
            var spawn = spawnList[0];
            enemies.Add (new CapturableEnemy (spawn.LeaderCharacterId, spawn.BossFlg, spawn.Id));
          }
        }
      }

      // Sort uses CapturableEnemy's own ordering, and Reverse then flips it, so the list ends up
      // in descending order of that comparison.
      enemies.Sort ();
      enemies.Reverse ();
      return enemies;
    }

    /// <summary>
    /// Scans every daily bonus reward on each call and keys the matches by Day. An unknown campaign
    /// yields an empty dictionary, and two rewards in one campaign sharing a Day make Add throw
    /// ArgumentException.
    /// </summary>
    public Dictionary<int, DailyBonusReward> GetDailyBonusRewardTable(int campaignId) {
      var table = new Dictionary<int, DailyBonusReward> ();
      foreach(var d in DailyBonusReward) {
        if (d.CampaignId == campaignId) {
          table.Add (d.Day, d);
        }
      }
      return table;
    }

    /// <summary>
    /// Groups rows by the long-valued property named idName, read by reflection. The property must
    /// exist on T and hold a long: a missing name leaves propInfo null and the call fails, and a
    /// boxed int cannot be unboxed as long. Rows with RewardId 5, 5, 7 give {5: [first, second], 7:
    /// [third]}, with input order kept inside each group.
    /// </summary>
    private static Dictionary<long, List<T> > CreateIndexTable<T>(System.Collections.IEnumerable rawData, string idName) {
      Dictionary<long, List<T> > table = new Dictionary<long, List<T> >();
      System.Reflection.PropertyInfo propInfo = typeof(T).GetProperty(idName);
      // The foreach casts each element of the untyped sequence to T, so an element of another type
      // throws InvalidCastException.
      foreach(T value in rawData) {
        long key = (long)propInfo.GetValue(value, null);
        if(!table.ContainsKey(key)) {
          table.Add(key, new List<T>());
        }
        table[key].Add(value);
      }

      return table;
    }

    /// <summary>
    /// Same grouping as CreateIndexTable, but over the dictionary's values; the dictionary's own
    /// key is ignored, and order within a group follows the dictionary's enumeration order.
    /// </summary>
    private static Dictionary<long, List<T> > CreateIndexTableFromDictionary<T>(Dictionary<long, T> rawData, string idName) {
      Dictionary<long, List<T> > table = new Dictionary<long, List<T> >();
      System.Reflection.PropertyInfo propInfo = typeof(T).GetProperty(idName);
      foreach(var pair in rawData) {
        long key = (long)propInfo.GetValue(pair.Value, null);
        if(!table.ContainsKey(key)) {
          table.Add(key, new List<T>());
        }
        table[key].Add(pair.Value);
      }

      return table;
    }

    /// <summary>
    /// Builds the index on the first call only, so rewards assigned later are not seen. A rewardId
    /// with no rows throws KeyNotFoundException, and the list returned is the cached one, shared by
    /// every caller.
    /// </summary>
    public List<ThriftMasterData.Reward> GetRewards(long rewardId) {
      if(RewardIndexTable == null) {
        RewardIndexTable = CreateIndexTable<Reward>(Reward, "RewardId");
      }
      return RewardIndexTable[rewardId];
    }

    /// <summary>
    /// Same lazy index as GetRewards, keyed by StageId; a stage with no spawns throws
    /// KeyNotFoundException.
    /// </summary>
    public List<ThriftMasterData.EnemySpawn> GetEnemySpawns(long stageId) {
      if(EnemySpawnIndexTable == null) {
        EnemySpawnIndexTable = CreateIndexTableFromDictionary<EnemySpawn>(EnemySpawn, "StageId");
      }
      return EnemySpawnIndexTable[stageId];
    }

    /// <summary>
    /// Linear scan of the offer list that returns the first offer with a matching Id, or null when
    /// none matches.
    /// </summary>
    public ThriftMasterData.GachaOffer GetGachaOfferById (int id)
    {
      foreach (GachaOffer item in GachaOffer) {
        if (item.Id == id)
          return item;
      }
      return null;
    }

    /// <summary>
    /// Fills the cache on first call from every StageInfo row; when two rows share a stage and
    /// difficulty, the later row overwrites the earlier. A pair with no row throws
    /// KeyNotFoundException.
    /// </summary>
    public StageInfo GetStageInfo(long stageId, int difficulty) {
      if (stageInfoCache == null) {
        stageInfoCache = new Dictionary<KeyValuePair<long, int>, StageInfo>();

        foreach(StageInfo stageInfo in StageInfo) {
          var key = new KeyValuePair<long, int>(stageInfo.StageId, stageInfo.Difficulty);
          stageInfoCache[key] = stageInfo;
        }
      }

      return stageInfoCache[new KeyValuePair<long, int>(stageId, difficulty)];
    }

    /// <summary>
    /// Integer division drops a partial tier: with 10 leagues and LeaguesPerTier 3 the count is 3.
    /// </summary>
    public int PvpTierCount {
      get { return PvpLeague.Count / ThriftMasterData.PvpLeague.LeaguesPerTier; }
    }

    /// <summary>
    /// Builds a new list on each read holding only active announcements, each tagged as an
    /// announcement message; a null table gives an empty list.
    /// </summary>
    public List<ChatMessage> ChatAnnouncementMessages {
      get {
        var map = new List<ChatMessage> ();
        if (this.ChatAnnouncement != null) {
          foreach (var x in this.ChatAnnouncement) {
            if (x.IsActive) {
              map.Add (new ChatMessage (x.Title, x.Message, x) { Type = ChatMessage.MessageType.Announcement });
            }
          }
        }
        return map;
      }
    }

    /// <summary>
    /// Rebuilt on each read: every required path is prefixed with the asset bundle folder, so
    /// "ui/title" is checked as "Assets/AssetBundles/ui/title", and only paths the embedded asset
    /// manager does not report are kept.
    /// </summary>
    public List<string> InitRequiredAssetsNotEmbedded {
      get {
        var list = new List<string>();
        foreach (var x in InitRequiredAssets) {
          var assetPath = "Assets/AssetBundles/" + x.Path;
          if (!EmbeddedAssetManager.Instance.IsAssetEmbedded (assetPath)) {
            list.Add (assetPath);
          }
        }
        return list;
      }
    }

    /// <summary>
    /// Builds the whole list of missing assets just to test its count, so it costs as much as
    /// reading InitRequiredAssetsNotEmbedded; with no required assets it is true.
    /// </summary>
    public bool IsAllRequiredAssetsEmbedded {
      get { return this.InitRequiredAssetsNotEmbedded.Count == 0; }
    }

    /// <summary>
    /// Plain property with no flag in __isset, unlike the tables below.
    /// </summary>
    public int Version { get; set; }

    /// <summary>
    /// The getter returns the stored dictionary itself, so a caller that edits it changes the
    /// master data for everyone holding this instance.
    /// </summary>
    public Dictionary<int, Purchase> Purchase {
      get { return _purchase; }
      set {
        __isset.purchase = true;
        _purchase = value;
      }
    }

    public Dictionary<int, News> News {
      get { return _news; }
      set {
        __isset.news = true;
        _news = value;
      }
    }

    public Dictionary<int, Item> Item {
      get { return _item; }
      set {
        __isset.item = true;
        _item = value;
      }
    }

    public Dictionary<int, Notification> Notification {
      get { return _notification; }
      set {
        __isset.notification = true;
        _notification = value;
      }
    }

    public Dictionary<int, EnemyClass> EnemyClass {
      get { return _enemyClass; }
      set {
        __isset.enemyClass = true;
        _enemyClass = value;
      }
    }

    public List<TileMap> TileMap {
      get { return _tileMap; }
      set {
        __isset.tileMap = true;
        _tileMap = value;
      }
    }

    public Dictionary<int, Region> Region {
      get { return _region; }
      set {
        __isset.region = true;
        _region = value;
      }
    }

    /// <summary>
    /// Assigning a new table here leaves EnemySpawnIndexTable as it was, so once GetEnemySpawns has
    /// run it keeps returning groups from the earlier table.
    /// </summary>
    public Dictionary<long, EnemySpawn> EnemySpawn {
      get { return _enemySpawn; }
      set {
        __isset.enemySpawn = true;
        _enemySpawn = value;
      }
    }

    public Dictionary<int, Cutin> Cutin {
      get { return _cutin; }
      set {
        __isset.cutin = true;
        _cutin = value;
      }
    }

    public Dictionary<int, StageEvent> StageEvent {
      get { return _stageEvent; }
      set {
        __isset.stageEvent = true;
        _stageEvent = value;
      }
    }

    public Dictionary<int, World> World {
      get { return _world; }
      set {
        __isset.world = true;
        _world = value;
      }
    }

    /// <summary>
    /// Assigning here does not reset RewardIndexTable; GetRewards keeps its first-built groups.
    /// </summary>
    public List<Reward> Reward {
      get { return _reward; }
      set {
        __isset.reward = true;
        _reward = value;
      }
    }

    public Dictionary<long, Stage> Stage {
      get { return _stage; }
      set {
        __isset.stage = true;
        _stage = value;
      }
    }

    public List<DailyBonusCampaign> DailyBonusCampaign {
      get { return _dailyBonusCampaign; }
      set {
        __isset.dailyBonusCampaign = true;
        _dailyBonusCampaign = value;
      }
    }

    /// <summary>
    /// GetDailyBonusRewardTable scans this list on every call, with no cache.
    /// </summary>
    public List<DailyBonusReward> DailyBonusReward {
      get { return _dailyBonusReward; }
      set {
        __isset.dailyBonusReward = true;
        _dailyBonusReward = value;
      }
    }

    public List<ResearchRarity> ResearchRarity {
      get { return _researchRarity; }
      set {
        __isset.researchRarity = true;
        _researchRarity = value;
      }
    }

    public Dictionary<int, ResearchEffect> ResearchEffect {
      get { return _researchEffect; }
      set {
        __isset.researchEffect = true;
        _researchEffect = value;
      }
    }

    public Dictionary<int, ResearchTree> ResearchTree {
      get { return _researchTree; }
      set {
        __isset.researchTree = true;
        _researchTree = value;
      }
    }

    public Dictionary<int, Research> Research {
      get { return _research; }
      set {
        __isset.research = true;
        _research = value;
      }
    }

    public Dictionary<int, Currency> Currency {
      get { return _currency; }
      set {
        __isset.currency = true;
        _currency = value;
      }
    }

    public Dictionary<int, TrainingCost> TrainingCost {
      get { return _trainingCost; }
      set {
        __isset.trainingCost = true;
        _trainingCost = value;
      }
    }

    public List<CharacterLevel> CharacterLevel {
      get { return _characterLevel; }
      set {
        __isset.characterLevel = true;
        _characterLevel = value;
      }
    }

    public List<KeyValue> KeyValue {
      get { return _keyValue; }
      set {
        __isset.keyValue = true;
        _keyValue = value;
      }
    }

    public Dictionary<int, Tutorial> Tutorial {
      get { return _tutorial; }
      set {
        __isset.tutorial = true;
        _tutorial = value;
      }
    }

    public List<FeatureUnlocks> FeatureUnlocks {
      get { return _featureUnlocks; }
      set {
        __isset.featureUnlocks = true;
        _featureUnlocks = value;
      }
    }

    public List<LocalizedText> LocalizedText {
      get { return _localizedText; }
      set {
        __isset.localizedText = true;
        _localizedText = value;
      }
    }

    public Dictionary<int, StageBuffEffect> StageBuffEffect {
      get { return _stageBuffEffect; }
      set {
        __isset.stageBuffEffect = true;
        _stageBuffEffect = value;
      }
    }

    public Dictionary<int, StageBuff> StageBuff {
      get { return _stageBuff; }
      set {
        __isset.stageBuff = true;
        _stageBuff = value;
      }
    }

    public Dictionary<int, LeaderSkill> LeaderSkill {
      get { return _leaderSkill; }
      set {
        __isset.leaderSkill = true;
        _leaderSkill = value;
      }
    }

    /// <summary>
    /// GetSortedStageAbilityList reads the values of this dictionary on each call.
    /// </summary>
    public Dictionary<int, StageAbility> StageAbility {
      get { return _stageAbility; }
      set {
        __isset.stageAbility = true;
        _stageAbility = value;
      }
    }

    public Dictionary<int, BattleBuffEffect> BattleBuffEffect {
      get { return _battleBuffEffect; }
      set {
        __isset.battleBuffEffect = true;
        _battleBuffEffect = value;
      }
    }

    public Dictionary<int, BattleBuff> BattleBuff {
      get { return _battleBuff; }
      set {
        __isset.battleBuff = true;
        _battleBuff = value;
      }
    }

    public List<GachaBucket> GachaBucket {
      get { return _gachaBucket; }
      set {
        __isset.gachaBucket = true;
        _gachaBucket = value;
      }
    }

    public Dictionary<int, PlayerData> PlayerData {
      get { return _playerData; }
      set {
        __isset.playerData = true;
        _playerData = value;
      }
    }

    public Dictionary<int, ActiveSkill> ActiveSkill {
      get { return _activeSkill; }
      set {
        __isset.activeSkill = true;
        _activeSkill = value;
      }
    }

    /// <summary>
    /// GetProductName indexes this table, like Item, Souls and Gear, by product id.
    /// </summary>
    public Dictionary<int, Character> Character {
      get { return _character; }
      set {
        __isset.character = true;
        _character = value;
      }
    }

    public Dictionary<int, Souls> Souls {
      get { return _souls; }
      set {
        __isset.souls = true;
        _souls = value;
      }
    }

    public Dictionary<int, Gear> Gear {
      get { return _gear; }
      set {
        __isset.gear = true;
        _gear = value;
      }
    }

    public Dictionary<int, AITeams> AITeams {
      get { return _aITeams; }
      set {
        __isset.aITeams = true;
        _aITeams = value;
      }
    }

    /// <summary>
    /// Its entry count feeds PvpTierCount.
    /// </summary>
    public Dictionary<int, PvpLeague> PvpLeague {
      get { return _pvpLeague; }
      set {
        __isset.pvpLeague = true;
        _pvpLeague = value;
      }
    }

    public Dictionary<int, WinStreak> WinStreak {
      get { return _winStreak; }
      set {
        __isset.winStreak = true;
        _winStreak = value;
      }
    }

    public Dictionary<int, LoadingTips> LoadingTips {
      get { return _loadingTips; }
      set {
        __isset.loadingTips = true;
        _loadingTips = value;
      }
    }

    public Dictionary<int, NewsContent> NewsContent {
      get { return _newsContent; }
      set {
        __isset.newsContent = true;
        _newsContent = value;
      }
    }

    public Dictionary<int, Banner> Banner {
      get { return _banner; }
      set {
        __isset.banner = true;
        _banner = value;
      }
    }

    public List<Badge> Badge {
      get { return _badge; }
      set {
        __isset.badge = true;
        _badge = value;
      }
    }

    /// <summary>
    /// Kept as a list, so GetGachaOfferById has to scan it to find an id.
    /// </summary>
    public List<GachaOffer> GachaOffer {
      get { return _gachaOffer; }
      set {
        __isset.gachaOffer = true;
        _gachaOffer = value;
      }
    }

    public Dictionary<string, LabelTemplate> LabelTemplate {
      get { return _labelTemplate; }
      set {
        __isset.labelTemplate = true;
        _labelTemplate = value;
      }
    }

    public Dictionary<string, ImageTemplate> ImageTemplate {
      get { return _imageTemplate; }
      set {
        __isset.imageTemplate = true;
        _imageTemplate = value;
      }
    }

    public Dictionary<int, RewardCampaign> RewardCampaign {
      get { return _rewardCampaign; }
      set {
        __isset.rewardCampaign = true;
        _rewardCampaign = value;
      }
    }

    public Dictionary<int, GachaDetail> GachaDetail {
      get { return _gachaDetail; }
      set {
        __isset.gachaDetail = true;
        _gachaDetail = value;
      }
    }

    public Dictionary<int, GachaOfferDetail> GachaOfferDetail {
      get { return _gachaOfferDetail; }
      set {
        __isset.gachaOfferDetail = true;
        _gachaOfferDetail = value;
      }
    }

    public Dictionary<int, EpRewards> EpRewards {
      get { return _epRewards; }
      set {
        __isset.epRewards = true;
        _epRewards = value;
      }
    }

    public Dictionary<int, LeaderboardRewards> LeaderboardRewards {
      get { return _leaderboardRewards; }
      set {
        __isset.leaderboardRewards = true;
        _leaderboardRewards = value;
      }
    }

    public Dictionary<int, EventDetail> EventDetail {
      get { return _eventDetail; }
      set {
        __isset.eventDetail = true;
        _eventDetail = value;
      }
    }

    public Dictionary<int, EventHelp> EventHelp {
      get { return _eventHelp; }
      set {
        __isset.eventHelp = true;
        _eventHelp = value;
      }
    }

    public List<InitDownload> InitDownload {
      get { return _initDownload; }
      set {
        __isset.initDownload = true;
        _initDownload = value;
      }
    }

    /// <summary>
    /// InitRequiredAssetsNotEmbedded walks this list on every read.
    /// </summary>
    public List<InitRequiredAssets> InitRequiredAssets {
      get { return _initRequiredAssets; }
      set {
        __isset.initRequiredAssets = true;
        _initRequiredAssets = value;
      }
    }

    public Dictionary<int, CharacterAwakening> CharacterAwakening {
      get { return _characterAwakening; }
      set {
        __isset.characterAwakening = true;
        _characterAwakening = value;
      }
    }

    /// <summary>
    /// Stored as a list with no id key; assigning it raises the achievement flag in __isset.
    /// </summary>
    public List<Achievement> Achievement {
      get { return _achievement; }
      set {
        __isset.achievement = true;
        _achievement = value;
      }
    }

  }
}
