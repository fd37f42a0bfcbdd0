struct Purchase {
  1: optional i32 AscCost
  2: optional i32 Quantity
  3: optional string Name
  4: optional i32 Id
  5: optional bool IsGold
}

struct News {
  1: optional i32 Id
  2: optional string ScenePath
  3: optional string PrefabFilepath
  4: optional bool Announcement
  5: optional bool IsLive
  6: optional i64 StartAt
  7: optional i64 EndAt
}

struct Item {
  1: optional string Name
  2: optional i32 Id
  3: optional i32 ItemType
}

struct Notification {
  1: optional bool IsActive
  2: optional string Message
  3: optional string Background
  4: optional i32 Id
  5: optional string Name
  6: optional string Title
}

struct EnemyClass {
  1: optional i32 MinHP
  2: optional i32 GrowthHP
  3: optional i32 MinAttack
  4: optional i32 GrowthAttack
  5: optional i32 MinDefense
  6: optional i32 GrowthDefense
  7: optional i32 MinWisdom
  8: optional i32 GrowthWisdom
  9: optional i32 MinExp
  10: optional i32 GrowthExp
}

struct TileMap {
  1: optional i64 TileMapId
  2: optional i32 TileId
  3: optional string AreaPos
  4: optional i32 AreaType
  5: optional i32 RelatedTileId1
  6: optional i32 RelatedTileId2
  7: optional i32 RelatedTileId3
  8: optional i32 RelatedTileId4
  9: optional i32 RelatedTileId5
  10: optional i32 RelatedTileId6
}

struct Region {
  1: optional i32 Id
  2: optional i32 WorldId
  3: optional list<i32> UnlockedBy
  4: optional string RegionName
  5: optional list<i64> DefaultStages
}

struct Cutin {
  1: optional i32 CharId
  2: optional string Text
  3: optional i32 NumChoices
  4: optional i32 Id
  5: optional i32 CutinId
  6: optional string TemplateType
  7: optional bool Skippable
  8: optional string CutinBgImageId
  9: optional string ChoiceText1
  10: optional string ChoiceText2
  11: optional string ChoiceText3
}

struct StageEvent {
}

struct World {
  1: optional i32 Id
  2: optional list<i32> UnlockedBy
}

struct Reward {
  1: optional i32 ProductType
  2: optional i32 ProductId
  3: optional i64 RewardId
  4: optional i32 Quantity
  5: optional string Desc
  6: optional bool Repeat
}

struct DailyBonusCampaign {
  1: optional string Title
  2: optional i32 CampaignId
}

struct DailyBonusReward {
  1: optional i32 Day
  2: optional bool Featured
  3: optional i64 RewardId
  4: optional i32 CampaignId
}

struct ResearchRarity {
  1: optional i32 Rarity
  2: optional double LengthModifier
}

struct ResearchEffect {
  1: optional string Icon
}

struct Currency {
}

struct KeyValue {
  1: optional string Key
  2: optional string Value
}

struct Tutorial {
}

struct FeatureUnlocks {
}

struct LocalizedText {
}

struct StageBuffEffect {
  1: optional i32 Id
  2: optional string Key
  3: optional bool Stackable
}

struct StageBuff {
  1: optional list<i32> EffectIds
}

struct LeaderSkill {
  1: optional string Name
  2: optional string Description
  3: optional i32 Id
  4: optional double HpBoost
}

struct StageAbility {
  1: optional i32 Id
  2: optional string Name
  3: optional string Description
  4: optional i32 ApCost
  5: optional string IconName
  6: optional bool DisableInDarkStage
  7: optional list<i32> TargetTypes
  8: optional i32 CategoryId
  9: optional string CategoryName
}

struct BattleBuffEffect {
  1: optional string IconName
  2: optional string Key
  3: optional i32 AnimationId
  4: optional i32 Id
  5: optional bool Stackable
  6: optional i32 IconColorType
}

struct BattleBuff {
  1: optional list<i32> EffectIds
}

struct GachaBucket {
}

struct ActiveSkill {
  1: optional string Name
  2: optional i32 Id
  3: optional string Desc
  4: optional i32 TriggerType
  5: optional list<i32> AnimationId
  6: optional list<i32> EffectId
}

struct Character {
  1: optional i32 SkillSpeed
  2: optional i32 Id
  3: optional bool FacingRight
  4: optional i32 MaxAsc
  5: optional i32 ActiveSkillId
  6: optional i32 LeaderSkillId
  7: optional string SkillStat
  8: optional string Name
  9: optional string Description
  10: optional i32 NumberOfEquipmentSlots
  11: optional i32 EvolveSoulId
  12: optional i32 Race
  13: optional i32 Rarity
  14: optional i32 EvolutionSteps
  15: optional i32 DismissGold
  16: optional i32 Awakening
  17: optional i32 Affinity
  18: optional bool IsSpirit
  19: optional i32 MaxMaxLevel
  20: optional i32 MinHP
  21: optional i32 MaxHP
  22: optional i32 MinAttack
  23: optional i32 MaxAttack
  24: optional i32 MinDefense
  25: optional i32 MaxDefense
  26: optional i32 MinWisdom
  27: optional i32 MaxWisdom
  28: optional i32 PassiveSkillId
  29: optional bool PassiveSkill
  30: optional i32 Evo
  31: optional string SecondaryTitle
  32: optional i32 EvolvesInto
  33: optional i32 MinMaxLevel
  34: optional i32 BaseFriendliness
  35: optional bool RealCommander
  36: optional bool Enabled
  37: optional bool IsCommanderEgg
  38: optional i32 UgsPower
}

struct Souls {
  1: optional string Name
  2: optional i32 Rarity
  3: optional i32 Hp
  4: optional i32 Attack
  5: optional i32 Defense
  6: optional i32 Wisdom
  7: optional i32 SellValue
  8: optional i32 Affinity
  9: optional i32 Race
  10: optional i32 CharId
  11: optional bool Craftable
}

struct Gear {
  1: optional string Name
  2: optional i32 Rarity
  3: optional i32 Hp
  4: optional i32 Attack
  5: optional i32 Defense
  6: optional i32 Wisdom
  7: optional i32 SellValue
  8: optional bool Craftable
}

struct AITeams {
}

struct PvpLeague {
  1: optional i32 EndLP
  2: optional string Name
  3: optional i32 Id
  4: optional i32 StartLP
  5: optional i32 EntryReward
}

struct WinStreak {
}

struct LoadingTips {
  1: optional string Message
}

struct Banner {
  1: optional i32 Id
  2: optional i32 Type
  3: optional string Destination
  4: optional i32 GachaId
  5: optional i32 RegionId
  6: optional i32 BundleId
}

struct Badge {
  1: optional i32 RequiredStageUnlocked
  2: optional i32 Id
  3: optional string Feature
}

struct LabelTemplate {
  1: optional string TemplateName
  2: optional string Key
  3: optional string Text
}

struct ImageTemplate {
  1: optional i32 Category
  2: optional i32 ProductType
  3: optional i32 ImageId
  4: optional string TemplateName
  5: optional string Key
}

struct RewardCampaign {
}

struct GachaDetail {
  1: optional i32 Group
  2: optional i32 OrderInGroup
  3: optional string HeaderPrefabFilePath
  4: optional string TemplateName
  5: optional bool ShowOfferList
  6: optional string FooterPrefabFilePath
  7: optional i32 NewsId
}

struct EpRewards {
  1: optional i64 RewardId
  2: optional i64 EpThreshold
}

struct LeaderboardRewards {
  1: optional i64 RewardId
  2: optional i32 Feature
  3: optional i32 BucketUpper
  4: optional i32 BucketLower
}

struct EventDetail {
  1: optional string EventProgressBg
  2: optional string EventTipsURL
}

struct EventHelp {
}

struct InitDownload {
  1: optional i32 Version
  2: optional list<i32> Characters
  3: optional string Title
}

struct InitRequiredAssets {
  1: optional string Path
}

struct Difficulty {
}

struct HelpGuidance {
  1: optional list<string> TemplateIds
  2: optional i32 Id
}

struct GuildPrivilege {
  1: optional i32 Rank
  2: optional bool ProcessRequest
  3: optional bool Edit
  4: optional list<i32> ChangeRank
  5: optional list<i32> Kick
}

struct GuildIcon {
  1: optional i32 Id
}

struct ChatAnnouncement {
  1: optional i32 Type
  2: optional string Destination
  3: optional i32 GachaId
  4: optional i32 RegionId
  5: optional bool IsActive
  6: optional string Title
  7: optional string Message
}

struct StageAltMode {
  1: optional list<string> DisabledBattleRewards
  2: optional i32 Id
  3: optional i32 StarCompletionRequired
  4: optional bool IsNormalEnergyRequired
  5: optional i32 RequiredEnergyItemId
}

struct SocialAchievement {
  1: optional string Google
}

struct AllySpawn {
}

struct AllyClass {
}

struct EventPvpBoost {
}

struct GachaGroup {
  1: optional string Name
  2: optional string Type
}

struct SpellEffect {
}

struct GuildBankTrade {
  1: optional i32 ProductType
  2: optional i32 ProductId
  3: optional i32 BuyAmount
  4: optional i32 DonateAmount
}

struct UgsSpawn {
}

struct EloTier {
}

struct EloKFactor {
}

struct Tournament {
  1: optional string SnovaTournamentId
  2: optional i32 Id
  3: optional string NewsUrl
}

struct TournamentZone {
  1: optional i32 Id
  2: optional string Name
  3: optional string SnovaZoneId
  4: optional string Description
  5: optional i32 TournamentId
}

struct TournamentRound {
  1: optional i32 SnovaRoundIndex
  2: optional i32 Id
  3: optional string Name
  4: optional i32 ZoneId
}

struct EmbeddedAssetOverride {
  1: optional string Path
}

struct EloWinStreak {
}

struct SoulSacrificePower {
  1: optional i32 SoulRarity
  2: optional i32 RarityReq
  3: optional double Addition
}

struct SoulCrafting {
  1: optional double SuccessRate
  2: optional double SuccessRateGrowth
  3: optional i32 Rarity
  4: optional i32 CraftingCost
}

struct GearCrafting {
  1: optional double SuccessRate
  2: optional double SuccessRateGrowth
  3: optional i32 Rarity
  4: optional i32 CraftingCost
}

struct MaxLevelBoost {
  1: optional double GainPerLevel
  2: optional i32 MaxLevel
  3: optional i32 Rarity
}

struct InfoSource {
  1: optional i32 Type
  2: optional string Content
}

struct InfoPopup {
  1: optional string Url
  2: optional string Title
  3: optional string Message
}

struct ShopGold {
}

struct AllCommandersPerGacha {
  1: optional set<i32> Commanders
  2: optional set<i32> Featured
}

struct ShopItem {
  1: optional list<string> Skus
  2: optional i32 Id
  3: optional i32 PurchaseLimit
}

struct AvailableFeature {
  1: optional bool Enabled
}

struct DefeatInfo {
  1: optional i32 DestinationType
  2: optional string Destination
  3: optional string ImageId
  4: optional string Name
  5: optional string HelpText
  6: optional list<i32> DefeatTypes
}

struct EventPvpSPCost {
  1: optional i32 EventId
  2: optional i32 CharacterId
  3: optional i32 SpCost
}

struct CommanderStatsMultiplier {
  1: optional i32 Multiplier
  3: optional double RealMultiplier
  4: optional i32 EliteType
}

struct RaidBossAssetDefinition {
}

struct RaidBossSkillAnimReference {
}

struct RaidBossSkillStat {
}

struct RaidBossEncounterRules {
  1: optional i32 DistributionId
  2: optional i32 RaidBossId
}

struct StageRaidBossInfo {
  1: optional i32 DistributionId
}

struct StageMapRaidBossInfo {
  1: optional i32 DistributionId
}

struct Recipe {
}

struct SquadRestriction {
  1: optional list<i32> RequiredRace
  2: optional list<i32> RequiredRarity
  3: optional list<i32> RequiredAffinity
  4: optional bool RequiresHeroic
  5: optional bool RequiresQuickStrike
  6: optional bool RequiresNonQuickStrike
  7: optional bool RequiresMaxLevel
  8: optional bool RequiresMaxASC
}

