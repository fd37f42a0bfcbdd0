/*
 * Declares the presence flags for MasterData, one boolean per table, in a nested struct. Each flag
 * starts false in a default Isset value, so a table counts as absent until its setter runs. The
 * struct is marked Serializable, so it can be included in .NET serialization alongside its owner.
 */
using System;

namespace ThriftMasterData
{
  public partial class MasterData
  {
    /// <summary>
    /// One flag per table: raised by the table's setter; Write emits only the tables whose flag is
    /// raised and whose value is not null.
    /// </summary>
    [Serializable]
    public struct Isset {
      /// <summary>
      /// Isset is a struct, so it is copied on assignment and when passed by value: all 113
      /// booleans move together, and changing flags on a copy leaves the original untouched.
      /// </summary>
      public bool purchase;
      public bool news;
      public bool item;
      public bool notification;
      public bool enemyClass;
      public bool tileMap;
      public bool region;
      public bool enemySpawn;
      public bool cutin;
      public bool stageEvent;
      public bool world;
      public bool reward;
      public bool stage;
      public bool dailyBonusCampaign;
      public bool dailyBonusReward;
      public bool researchRarity;
      public bool researchEffect;
      public bool researchTree;
      public bool research;
      public bool currency;
      public bool trainingCost;
      public bool characterLevel;
      public bool keyValue;
      public bool tutorial;
      public bool featureUnlocks;
      /// <summary>
      /// localizedText behaves like every other flag. Its state is decided by whether the table's
      /// setter ran, not by whether the table holds data.
      /// </summary>
      public bool localizedText;
      public bool stageBuffEffect;
      public bool stageBuff;
      public bool leaderSkill;
      public bool stageAbility;
      public bool battleBuffEffect;
      public bool battleBuff;
      public bool gachaBucket;
      public bool playerData;
      public bool activeSkill;
      public bool character;
      public bool souls;
      public bool gear;
      /// <summary>
      /// aITeams is spelled as it stands. Because C# is case-sensitive, code referring to this flag
      /// must use exactly this casing.
      /// </summary>
      public bool aITeams;
      public bool pvpLeague;
      public bool winStreak;
      public bool loadingTips;
      public bool newsContent;
      public bool banner;
      public bool badge;
      /// <summary>
      /// gachaOffer and gachaOfferDetail are separate flags; raising one does not mark the other.
      /// </summary>
      public bool gachaOffer;
      public bool labelTemplate;
      public bool imageTemplate;
      public bool rewardCampaign;
      public bool gachaDetail;
      public bool gachaOfferDetail;
      public bool epRewards;
      public bool leaderboardRewards;
      public bool eventDetail;
      public bool eventHelp;
      public bool initDownload;
      public bool initRequiredAssets;
      public bool characterAwakening;
      public bool achievement;
      public bool stageInfo;
      public bool regionInfo;
      public bool difficulty;
      public bool helpGuidance;
      public bool pvpTier;
      public bool guildPrivilege;
      public bool guildIcon;
      public bool chatAnnouncement;
      public bool stageAltMode;
      public bool socialAchievement;
      public bool notificationPopup;
      public bool allySpawn;
      public bool allyClass;
      public bool eventPvpBoost;
      public bool gachaGroup;
      public bool spellEffect;
      public bool guildBankTrade;
      public bool ugsDeckTier;
      public bool ugsSpawn;
      public bool ugsSearchCost;
      public bool eloTier;
      public bool eloKFactor;
      public bool tournament;
      public bool tournamentZone;
      public bool tournamentRound;
      public bool tournamentReward;
      public bool embeddedAssetOverride;
      public bool eloWinStreak;
      public bool soulSacrificePower;
      public bool soulCrafting;
      public bool gearCrafting;
      public bool maxLevelBoost;
      public bool infoSource;
      public bool infoPopup;
      public bool shopBundle;
      public bool shopAsc;
      public bool shopGold;
      public bool purchaseReward;
      public bool allCommandersPerGacha;
      public bool shopItem;
      public bool availableFeature;
      public bool defeatInfo;
      public bool eventPvpSPCost;
      public bool raidBoss;
      public bool commanderStatsMultiplier;
      public bool raidBossAssetDefinition;
      public bool raidBossSkillAnimReference;
      public bool raidBossSkillStat;
      public bool raidBossEncounterRules;
      public bool stageRaidBossInfo;
      public bool stageMapRaidBossInfo;
      public bool recipe;
      public bool squadRestriction;
      public bool materialPrice;
    }
  }
}
