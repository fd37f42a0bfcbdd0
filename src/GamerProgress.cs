using BridaFen.Common;
using System.Collections.Generic;
using Newtonsoft.Json;


/// <summary>
/// Class for handling gamer's story mode progress.
/// </summary>
public class GamerProgress
{
  /// <summary>
  /// Represent stage & its statuus
  /// </summary>
  public class GamerStage
  {
    [JsonProperty("stageId")]
    public long StageId { get; set; }

    [JsonProperty("status")]
    public StatusType Status { get; set; }

    [JsonProperty("earnedStars")]
    public Dictionary<string, int> Stars { get; set; }

    public ThriftMasterData.Stage Stage {
      get {
        ThriftMasterData.MasterData master = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();
        return master.Stage[StageId];
      }
    }

    public int GetStars(int difficulty) {
      int stars = 0;
      // Stars are keyed by difficulty as a string; a null map or a missing key gives 0.
      string difficultyKey = difficulty.ToString();

      if (Stars != null && Stars.ContainsKey(difficultyKey))
      {
        stars = Stars[difficultyKey];
      }

      return stars;
    }

  }

  /// <summary>
  /// Represent region & its status
  /// </summary>
  public class GamerRegion
  {
    [JsonProperty("regionId")]
    public int RegionId { get; set; }

    [JsonProperty("status")]
    public StatusType Status { get; set; }

    public ThriftMasterData.Region Region {
      get {
        ThriftMasterData.MasterData master = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();
        return master.Region[RegionId];
      }
    }
  }

  /// <summary>
  /// Class which represents the world.
  /// </summary>
  public class GamerWorld
  {
    /// <summary>
    /// World id
    /// </summary>
    [JsonProperty("worldId")]
    public int WorldId { get; set; }

    /// <summary>
    /// Whether the world is available to play or blocked.
    /// </summary>
    [JsonProperty("status")]
    public StatusType Status { get; set; }

    /// <summary>
    /// When the world is in a special event, it will have event start time.
    /// </summary>
    [JsonProperty("startAt")]
    public StatusType StartAt { get; set; }

    /// <summary>
    /// When the world is in a special event, it will have event end time.
    /// </summary>
    [JsonProperty("endAt")]
    public StatusType EndAt { get; set; }

    /// <summary>
    /// This status is actually similar to Gamer.GamerEventStatus.EventEnd
    /// When daily event is unlocked, it appears to use the closing date of the event.
    /// </summary>
    [JsonProperty("endServerAt")]
    public StatusType EndServerAt { get; set; }

    /// <summary>
    /// Get the world model object.
    /// </summary>
    public ThriftMasterData.World World {
      get {
        ThriftMasterData.MasterData master = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();
        return master.World[WorldId];
      }
    }
  }

  /// <summary>
  /// Status of the stage.
  /// </summary>
  public enum StatusType
  {
    /// <summary>
    /// The order matters: Locked is the default in every calculation, Unlocked is granted once
    /// conditions are met, and Blocked comes from locks.
    /// </summary>
    Blocked   = -3,
    Locked    = -2,
    Unlocked  = -1,
    Started   =  0,
    Cleared   =  1,
  }

  [JsonProperty("_id")]
  public long Id { get; set; }

  [JsonProperty("worlds")]
  public Dictionary<string, GamerWorld> Worlds { get; set; }

  [JsonProperty("regions")]
  public Dictionary<string, GamerRegion> Regions { get; set; }

  [JsonProperty("stages")]
  public Dictionary<string, GamerStage> Stages { get; set; }

  [JsonProperty("lastStartedStageId")]
  public int LastStartedStageId { get; set; }

  [JsonProperty("lastClearedStageId")]
  public int LastClearedStageId { get; set; }

  [JsonProperty("gamerProgress")]
  public int Progress { get; set; }

  /// <summary>
  /// Get every world with its status for this gamer.
  /// </summary>
  /// <returns>The worlds.</returns>
  public GamerWorld[] GetAvailableWorlds() {
    ThriftMasterData.MasterData master = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();
    List<GamerWorld> worlds = new List<GamerWorld>();

    foreach (KeyValuePair<int, ThriftMasterData.World> pair in master.World)
    {
      ThriftMasterData.World world = pair.Value;
      GamerWorld gamerWorld = new GamerWorld();

      gamerWorld.WorldId = world.Id;
      gamerWorld.Status = StatusType.Locked;

      // With no UnlockedBy entries the counts match at 0, so a world with no conditions unlocks by
      // default.
      int worldConditions = world.UnlockedBy.Count;
      int worldMatchedConditions = 0;

      foreach (KeyValuePair<string, GamerWorld> gamerWorldPair in Worlds)
      {
        // Each gamer world entry found in UnlockedBy adds one match, so duplicate entries for one
        // world would be counted again.
        if (world.UnlockedBy.Contains(gamerWorldPair.Value.WorldId))
        {
          worldMatchedConditions++;
        }

        if (gamerWorldPair.Value.WorldId != world.Id)
          continue;

        // A stored status replaces Locked; the unlock step below only promotes a status that is
        // still Locked.
        gamerWorld.Status = gamerWorldPair.Value.Status;
        gamerWorld.StartAt = gamerWorldPair.Value.StartAt;
        gamerWorld.EndAt = gamerWorldPair.Value.EndAt;
        gamerWorld.EndServerAt = gamerWorldPair.Value.EndServerAt;
      }

      // All unlocked by conditions are met.
      if (worldMatchedConditions == worldConditions && gamerWorld.Status == StatusType.Locked)
      {
        gamerWorld.Status = StatusType.Unlocked;
      }

      worlds.Add(gamerWorld);
    }

    return worlds.ToArray();
  }

  /// <summary>
  /// Grab list of regions which belongs to Normal mode only.
  /// </summary>
  /// <returns>List of region model.</returns>
  private List<ThriftMasterData.Region> GetListOfNormalRegions() {
    List<ThriftMasterData.Region> locked = new List<ThriftMasterData.Region>();
    
    foreach (ThriftMasterData.Region region in SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().Region.Values)
    {
      // Only regions whose WorldId is 1 count as normal mode.
      if (region.WorldId == 1)
        locked.Add(region);
    }

    return locked;
  }

  /// <summary>
  /// Grab list of regions which corresponds to live event.
  /// </summary>
  /// <returns>List of region model.</returns>
  private List<ThriftMasterData.Region> GetListOfLiveEventRegions() {
    List<ThriftMasterData.Region> regions = new List<ThriftMasterData.Region>();
    EventStatus status = SuperNovaModelManager.Instance.Get<EventStatus>();

    if (status != null)
    {
      EventStatus.Event[] events = status.Events;

      if (events.Length > 0)
      {
        foreach (EventStatus.Event evt in events)
        {
          // Only support story event for now.
          if (evt.IsLive && evt.Type == "SD")
          {
            // Daily events are skipped outside their daily live window.
            if (evt.IsDaily && !evt.IsDailyLive)
              continue;

            regions.AddRange(evt.GetContents<EventStatus.EventSD>().Regions);
          }
        }
      }
    }

    return regions;
  }

  /// <summary>
  /// Check if the region is cleared.
  /// </summary>
  /// <returns><c>true</c> if region is cleared; otherwise, <c>false</c>.</returns>
  /// <param name="regionId">Region ID.</param>
  private bool IsRegionCleared(int regionId)
  {
    // A region with no gamer record is never cleared.
    if (!Regions.ContainsKey(regionId.ToString()))
      return false;

    GamerRegion gamerRegion = Regions[regionId.ToString()];
    ThriftMasterData.MasterData master = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();

    // If all stages in the region is cleared, region is completed.
    foreach (KeyValuePair<long, ThriftMasterData.Stage> pair in master.Stage)
    {
      ThriftMasterData.Stage stage = pair.Value;

      // A region with no stages in master data counts as cleared.
      if (stage.RegionId != gamerRegion.RegionId)
        continue;
      
      string stageId = stage.Id.ToString();

      if (!Stages.ContainsKey(stageId) || Stages[stageId].Status != StatusType.Cleared)
        return false;
    }

    return true;
  }

  /// <summary>
  /// Check if pvp condition is satisfied.
  /// </summary>
  /// <returns><c>true</c> if is satisfy pvp condition the specified regionId difficulty; otherwise, <c>false</c>.</returns>
  /// <param name="regionId">Region identifier.</param>
  /// <param name="difficulty">Difficulty.</param>
  private bool SatisfyPvpCondition(int regionId, int difficulty)
  {
    ThriftMasterData.RegionInfo info = ThriftMasterData.RegionInfo.Get(regionId, difficulty);
    Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();

    // Unmet only when the gamer's highest league is below the required league; a missing
    // RegionInfo means no requirement.
    return info == null || !(gamer.Pvp.HighestLeague < info.ReqLeagueId);
  }

  /// <summary>
  /// Check if a selected region with difficulty is available.
  /// </summary>
  /// <returns><c>true</c> if region difficulty is available; otherwise, <c>false</c>.</returns>
  /// <param name="regionId">Region ID.</param>
  /// <param name="difficulty">Difficulty.</param>
  public bool IsRegionDifficultyAvailable(int regionId, int difficulty)
  {
    // Normal mode
    if (difficulty <= 1)
      return true;

    return IsRegionCleared(regionId) && SatisfyPvpCondition(regionId, difficulty);
  }

  /// <summary>
  /// Calculates the region's status.
  /// </summary>
  /// <returns>The region status.</returns>
  /// <param name="regionId">Region ID.</param>
  public StatusType CalculateRegionStatus(int regionId) {
    ThriftMasterData.MasterData master = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();
    ThriftMasterData.Region region = master.Region[regionId];

    StatusType status = StatusType.Locked;

    int regionConditions = region.UnlockedBy.Count;
    int regionMatchedConditions = 0;

    foreach (KeyValuePair<string, GamerRegion> pair in Regions)
    {
      if (region.UnlockedBy.Contains(pair.Value.RegionId))
      {
        regionMatchedConditions++;
      }

      if (pair.Value.RegionId != region.Id)
        continue;

      status = pair.Value.Status;
    }

    // All unlocked by conditions are met.
    if (regionMatchedConditions == regionConditions && status == StatusType.Locked)
    {
      status = StatusType.Unlocked;
    }

    return status;
  }

  /// <summary>
  /// Get the available regions.
  /// </summary>
  /// <returns>The available regions.</returns>
  /// <param name="regions">Regions.</param>
  public GamerRegion[] GetAvailableRegions(List<ThriftMasterData.Region> regions, int difficulty) {
    List<GamerRegion> result = new List<GamerRegion>();

    foreach (ThriftMasterData.Region region in regions)
    {
      GamerRegion gamerRegion = new GamerRegion();

      gamerRegion.RegionId = region.Id;

      StatusType status = StatusType.Locked;

      // Harder difficulties ignore stored region status and only give Unlocked or Locked.
      if (difficulty > 1)
      {
        status = IsRegionDifficultyAvailable(region.Id, difficulty) ? StatusType.Unlocked : StatusType.Locked;
      }
      else
      {
        status = CalculateRegionStatus(region.Id);
      }
      
      gamerRegion.Status = status;
      result.Add(gamerRegion);
    }

    return result.ToArray();
  }

  /// <summary>
  /// Get the available normal regions.
  /// </summary>
  /// <returns>The available normal regions.</returns>
  public GamerRegion[] GetAvailableNormalRegions(int difficulty) {
    return GetAvailableRegions(GetListOfNormalRegions(), difficulty);
  }

  /// <summary>
  /// Get the available Live event regions.
  /// </summary>
  /// <returns>The available Live event regions.</returns>
  public GamerRegion[] GetAvailableEventRegions() {
    // Event regions are always evaluated at difficulty 1.
    return GetAvailableRegions(GetListOfLiveEventRegions(), 1);
  }

  /// <summary>
  /// Get available stages with locks not being added.
  /// </summary>
  /// <returns>The available stages.</returns>
  /// <param name="regionId">Region ID.</param>
  public GamerStage[] GetAvailableStages(int regionId, int difficulty) {
    bool isLocked = false;

    if (difficulty > 1)
    {
      // At harder difficulties every stage stays Locked until the whole region is cleared at
      // normal difficulty.
      isLocked = !IsRegionCleared(regionId);
    }

    ThriftMasterData.MasterData master = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();
    List<GamerStage> stages = new List<GamerStage>();
    List<long> locks = new List<long>();

    foreach (KeyValuePair<long, ThriftMasterData.Stage> pair in master.Stage)
    {
      ThriftMasterData.Stage stage = pair.Value;

      if (stage.RegionId != regionId || !stage.IsActive)
        continue;

      GamerStage state = new GamerStage();

      state.StageId = stage.Id;
      state.Status = StatusType.Locked;

      int conditions = stage.UnlockedBy.Count;
      int matchedConditions = 0;

      // Added before the status is settled; later changes still show because the list holds this
      // same object.
      stages.Add(state);

      foreach (KeyValuePair<string, GamerStage> gamerStagePair in Stages)
      {
        if (stage.UnlockedBy.Contains(gamerStagePair.Value.StageId))
        {
          matchedConditions++;
        }

        if (gamerStagePair.Value.StageId != stage.Id)
          continue;

        state.Status = gamerStagePair.Value.Status;
        state.Stars = gamerStagePair.Value.Stars;

        if (state.Status == StatusType.Cleared && stage.Locks != null)
        {
          // Locks gathered from cleared stages only block stages handled later in this loop, so
          // master data order matters.
          locks.AddRange(stage.Locks);
        }

        // A stored stage with no stars at this difficulty is shown as Started even if it was
        // cleared elsewhere. Stored Stars may be null here.
        if (state.GetStars(difficulty) == 0)
        {
          state.Status = StatusType.Started;
        }
      }

      if (matchedConditions == conditions && state.Status == StatusType.Locked)
      {
        state.Status = StatusType.Unlocked;
      }

      // The region lock takes priority over Blocked.
      if (isLocked)
      {
        state.Status = StatusType.Locked;
      }
      else if (locks.Contains(stage.Id))
      {
        state.Status = StatusType.Blocked;
      }

    }

    return stages.ToArray();
  }

  public StatusType GetStageStatusType(string id) {
    // A stage with no gamer record is reported as Locked.
    return Stages.ContainsKey(id) ? Stages[id].Status : StatusType.Locked;
  }
}
