using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The player's state as the server sends it (JSON), kept in the model store. It is the one
/// Gamer type: files of every namespace name it bare. Only the members callers use are here;
/// members that need the decks, the master data or the stats classes are in Gamer.*.cs.
/// </summary>
public partial class Gamer
{
  /// <summary>One research item the player has started, keyed by research id in ProgressingItems.</summary>
  public class GamerResearch
  {
    [JsonProperty("id")]
    public int Id { get; set; }

    [JsonProperty("assignedCharacter")]
    public int AssignedCharacter { get; set; }

    /// <summary>DateTime.MaxValue while the research is paused (progress saved, no end time).</summary>
    [JsonProperty("completeTime")]
    public DateTime CompleteTime { get; set; }

    [JsonProperty("savedProgression")]
    public float SavedProgression { get; set; }
  }

  /// <summary>A soul or gear the player owns.</summary>
  public class Equipment
  {
    [JsonProperty("id")]
    public int Id { get; set; }

    [JsonProperty("uuid")]
    public int UUID { get; set; }

    /// <summary>Id of the commander wearing it; 0 when unequipped.</summary>
    [JsonProperty("equippedBy")]
    public int EquippedBy { get; set; }

    /// <summary>Unix time (seconds) it was obtained.</summary>
    [JsonProperty("obtainedAt")]
    public long ObtainedAt { get; set; }
  }

  /// <summary>A stack of one item (currency, material) the player holds.</summary>
  public class Item
  {
    [JsonProperty("itemId")]
    public int ItemId { get; set; }

    [JsonProperty("quantity")]
    public int Quantity { get; set; }
  }

  /// <summary>The player's place in one login bonus campaign.</summary>
  public class DailyBonus
  {
    [JsonProperty("campaignId")]
    public int CampaignId { get; set; }

    /// <summary>The last day claimed (1-based); 0 before the first claim.</summary>
    [JsonProperty("day")]
    public int Day { get; set; }
  }

  /// <summary>Recovery times of the energies, unix seconds on the server clock.</summary>
  public class GamerStats
  {
    [JsonProperty("recoverAt")]
    public int RecoverAt { get; set; }

    [JsonProperty("battleRecoverAt")]
    public int BattleRecoverAt { get; set; }

    [JsonProperty("purchaseFullyRechargeAt")]
    public int PurchaseFullyRechargeAt { get; set; }
  }

  /// <summary>The player's research: finished ids and the items in progress.</summary>
  public class GamerResearchState
  {
    [JsonProperty("completeItems")]
    public int[] CompleteItems { get; set; } = new int[0];

    [JsonProperty("progressingItems")]
    public Dictionary<string, GamerResearch> ProgressingItems { get; set; } = new Dictionary<string, GamerResearch>();
  }

  /// <summary>A commander the player owns.</summary>
  public partial class Character : ICloneable
  {
    /// <summary>A soul or gear worn in one slot, keyed by slot index in Equipments.</summary>
    public class CharacterEquipment
    {
      /// <summary>EquipmentMasterData.EquipmentType as int: soul or gear.</summary>
      [JsonProperty("type")]
      public int Type { get; set; }

      [JsonProperty("uuid")]
      public int UUID { get; set; }
    }

    [JsonProperty("characterId")]
    public int CharacterId { get; set; }

    [JsonProperty("xp")]
    public long Xp { get; set; }

    [JsonProperty("xpGainCurrentLevel")]
    public long XpGainCurrentLevel { get; set; }

    [JsonProperty("ascension")]
    public int Ascension { get; set; }

    [JsonProperty("cooldown")]
    public int Cooldown { get; set; }

    [JsonProperty("levelMax")]
    public int LevelMax { get; set; }

    [JsonProperty("maxBoostedLevel")]
    public int MaxBoostedLevel { get; set; }

    [JsonProperty("awakened")]
    public bool Awakened { get; set; }

    [JsonProperty("absolved")]
    public bool Absolved { get; set; }

    [JsonProperty("isCommanderEgg")]
    public bool IsCommanderEgg { get; set; }

    /// <summary>Unix time (seconds) it was obtained.</summary>
    [JsonProperty("obtainedAt")]
    public long ObtainedAt { get; set; }

    /// <summary>Soul id sacrificed into each stat, keyed by Const.Stats name; absent = none.</summary>
    [JsonProperty("statsUnlockSouls")]
    public Dictionary<string, int> StatsUnlockSouls { get; set; }

    [JsonProperty("equipments")]
    public Dictionary<string, CharacterEquipment> Equipments { get; set; }

    /// <summary>The soul id sacrificed into the stat, or 0 when none is.</summary>
    public int GetStatsUnlockSoul(Const.Stats stat)
    {
      int soulId;
      return StatsUnlockSouls != null && StatsUnlockSouls.TryGetValue(stat.ToString(), out soulId) ? soulId : 0;
    }

    /// <summary>A copy whose equipment map can change without touching this one.</summary>
    public object Clone()
    {
      var copy = (Character)MemberwiseClone();
      if (Equipments != null) {
        copy.Equipments = new Dictionary<string, CharacterEquipment>(Equipments);
      }
      return copy;
    }
  }

  [JsonProperty("id")]
  public long Id { get; set; }

  [JsonProperty("nickname")]
  public string Nickname { get; set; }

  /// <summary>The id the player gives others to find them.</summary>
  [JsonProperty("gamerTag")]
  public string GamerTag { get; set; }

  [JsonProperty("gold")]
  public int Gold { get; set; }

  [JsonProperty("energy")]
  public int Energy { get; set; }

  [JsonProperty("battleEnergy")]
  public int BattleEnergy { get; set; }

  [JsonProperty("raidBossEnergy")]
  public int RaidBossEnergy { get; set; }

  [JsonProperty("stats")]
  public GamerStats Stats { get; set; } = new GamerStats();

  [JsonProperty("highestStage")]
  public int HighestStage { get; set; }

  /// <summary>The tutorial as the server records it: how many steps are finished, in
  /// TutorialController.Step order, and whether it is complete (as the debug skip marks it).</summary>
  [JsonProperty("tutorialStep")]
  public int TutorialStep { get; set; }

  [JsonProperty("tutorialComplete")]
  public bool TutorialComplete { get; set; }

  /// <summary>The stage the player is playing; 0 when not in a stage.</summary>
  [JsonProperty("stageId")]
  public int StageId { get; set; }

  public bool IsInStage {
    get { return StageId > 0; }
  }

  /// <summary>The older screens' name for IsInStage.</summary>
  public bool IsInCombat {
    get { return IsInStage; }
  }

  /// <summary>The PvP match the player is queued in or fighting; null when none.</summary>
  [JsonProperty("pvpId")]
  public string PvpId { get; set; }

  public void clearPvPId()
  {
    PvpId = null;
  }

  [JsonProperty("pvp")]
  public GamerPvp Pvp { get; set; }

  [JsonProperty("characters")]
  public Dictionary<string, Character> Characters { get; set; } = new Dictionary<string, Character>();

  [JsonProperty("souls")]
  public Dictionary<string, Equipment> Souls { get; set; } = new Dictionary<string, Equipment>();

  [JsonProperty("gear")]
  public Dictionary<string, Equipment> Gear { get; set; } = new Dictionary<string, Equipment>();

  [JsonProperty("items")]
  public Dictionary<string, Item> Items { get; set; } = new Dictionary<string, Item>();

  /// <summary>Slots the player has; the Max*WithExtraSlots count the bought extra slots too.</summary>
  [JsonProperty("maxCharacters")]
  public int MaxCharacters { get; set; }

  [JsonProperty("extraCharacterSlots")]
  public int ExtraCharacterSlots { get; set; }

  [JsonProperty("maxSouls")]
  public int MaxSouls { get; set; }

  [JsonProperty("extraSoulSlots")]
  public int ExtraSoulSlots { get; set; }

  [JsonProperty("maxGear")]
  public int MaxGear { get; set; }

  [JsonProperty("extraGearSlots")]
  public int ExtraGearSlots { get; set; }

  public int MaxCharsWithExtraSlots { get { return MaxCharacters + ExtraCharacterSlots; } }

  public int MaxSoulWithExtraSlots { get { return MaxSouls + ExtraSoulSlots; } }

  public int MaxGearWithExtraSlots { get { return MaxGear + ExtraGearSlots; } }

  public bool HasMaxCharacters()
  {
    return Characters.Count >= MaxCharsWithExtraSlots;
  }

  public bool HasMaxSouls()
  {
    return Souls.Count >= MaxSoulWithExtraSlots;
  }

  public bool HasMaxGears()
  {
    return Gear.Count >= MaxGearWithExtraSlots;
  }

  /// <summary>True while the roster still has free slots (storing needs them all filled).</summary>
  public bool IsCharacterSlotsExpandable()
  {
    return Characters.Count < MaxCharsWithExtraSlots;
  }

  public Character GamerCharacterForId(int characterId)
  {
    Character character;
    return Characters.TryGetValue(characterId.ToString(), out character) ? character : null;
  }

  public bool OwnsCharacter(int characterId)
  {
    return GamerCharacterForId(characterId) != null;
  }

  /// <summary>How many of the item the player holds; 0 when none.</summary>
  public int ItemBalance(int itemId)
  {
    Item item;
    return Items.TryGetValue(itemId.ToString(), out item) ? item.Quantity : 0;
  }

  /// <summary>The souls and gear no commander wears.</summary>
  public int GetUnequippedEquipmentCount()
  {
    int count = 0;
    foreach (Equipment soul in Souls.Values) {
      if (soul.EquippedBy == 0) count++;
    }
    foreach (Equipment gear in Gear.Values) {
      if (gear.EquippedBy == 0) count++;
    }
    return count;
  }

  /// <summary>Failed crafting attempts per required rarity; each raises the next chance.</summary>
  [JsonProperty("soulCraftingAttempts")]
  public Dictionary<int, int> SoulCraftingAttempts { get; set; }

  [JsonProperty("gearCraftingAttempts")]
  public Dictionary<int, int> GearCraftingAttempts { get; set; }

  /// <summary>Keyed by campaign id.</summary>
  [JsonProperty("dailyBonuses")]
  public Dictionary<string, DailyBonus> DailyBonuses { get; set; } = new Dictionary<string, DailyBonus>();

  /// <summary>An array, as the update handler patches arrays (whole) but not lists.</summary>
  [JsonProperty("readNews")]
  public int[] ReadNews { get; set; } = new int[0];

  public bool IsNewsRead(int newsId)
  {
    return ReadNews != null && Array.IndexOf(ReadNews, newsId) >= 0;
  }

  [JsonProperty("unlockedStageAbilities")]
  public List<int> UnlockedStageAbilities { get; set; } = new List<int>();

  public bool IsStageAbilityUnlocked(int stageAbilityId)
  {
    return UnlockedStageAbilities != null && UnlockedStageAbilities.Contains(stageAbilityId);
  }

  /// <summary>The sync part (limits, tactics) kept beside the gamer in the model store.</summary>
  public GamerSync GetGamerSync()
  {
    return BridaFen.Common.SuperNovaModelManager.Instance.Get<GamerSync>();
  }

  /// <summary>True when any stage ability (tactic) is switched on in the sync data.</summary>
  public bool HasAnyStageAbilityEnabled()
  {
    GamerSync sync = GetGamerSync();
    if (sync == null || sync.TacticsStates == null) return false;
    foreach (int state in sync.TacticsStates.Values) {
      if (state > 0) return true;
    }
    return false;
  }

  /// <summary>The player's standing in each event, keyed by event id.</summary>
  [JsonProperty("events")]
  public Dictionary<string, EventData> Events { get; set; } = new Dictionary<string, EventData>();

  /// <summary>The player's data for the event; null when the player has none yet.</summary>
  public EventData GetGamerEvent(int eventId)
  {
    EventData data;
    return Events != null && Events.TryGetValue(eventId.ToString(), out data) ? data : null;
  }

  /// <summary>The player's squad data in special-deck events, keyed by event id.</summary>
  [JsonProperty("sd")]
  public Dictionary<string, GamerSD> Sd { get; set; } = new Dictionary<string, GamerSD>();

  [JsonProperty("research")]
  public GamerResearchState Research { get; set; } = new GamerResearchState();

  [JsonProperty("achievementStats")]
  public Dictionary<string, int> AchievementStats { get; set; } = new Dictionary<string, int>();

  [JsonProperty("claimedAchievements")]
  public int[] ClaimedAchievements { get; set; } = new int[0];

  [JsonProperty("dailyClaimedAchievements")]
  public int[] DailyClaimedAchievements { get; set; } = new int[0];

  /// <summary>Unix time (seconds) at which the current day of daily achievements started.</summary>
  [JsonProperty("dailyAchievementStartAt")]
  public long DailyAchievementStartAt { get; set; }

  /// <summary>True once a day has passed on the server clock since DailyAchievementStartAt.</summary>
  [JsonIgnore]
  public bool IsDailyAchievementExpired {
    get { return BridaFen.Supernova.Client.ServerTime.CurrentServerUnixTime >= DailyAchievementStartAt + Const.DayInSeconds; }
  }

  [JsonProperty("shopItemPurchases")]
  public Dictionary<string, int> ShopItemPurchases { get; set; } = new Dictionary<string, int>();
}
