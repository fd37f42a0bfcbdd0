using BridaFen.Common;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// GAMER -> STAGE
/// Represents the current stage that gamer's playing.
/// </summary>
public class GamerCurrentStage
{
  public enum StageState
  {
    OPEN   =  0, /// Player hasn't decided his stage result yet
    WIN    =  1, /// Player has WIN the battle
    LOSE   =  2, /// Player has LOSE the battle
  }

  private Const.DefeatType _defeatType = Const.DefeatType.Battle;

  /// <summary>
  /// Class which contains cutin displaying context.
  /// </summary>
  public class GamerStageContextModal
  {
    [JsonProperty("cutinId")]
    public int CutinId { get; set; }
  }

  /// <summary>
  /// Class which contain battle result context.
  /// </summary>
  public class GamerStageContextBattle
  {
    [JsonProperty("tileId")]
    public int TileId { get; set; }

    [JsonProperty("playerId")]
    public int PlayerId { get; set; }

    [JsonProperty("enemyId")]
    public int EnemyId { get; set; }

    [JsonProperty("phase")]
    public string Phase { get; set; }

    [JsonProperty("attacker")]
    public int Attacker { get; set; }
  }

  /// <summary>
  /// Class which holds additional data specific for PVP battles.
  /// </summary>
  public class GamerStageUgs
  {
    [JsonProperty("searchType")]
    public int SearchType { get; set; }

    [JsonProperty("relatedUgsSessionId")]
    public string RelatedUgsSessionId { get; set; }

    [JsonProperty("oppTier")]
    public int OpponentTier { get; set; }

    [JsonProperty("guildId")]
    public int PlayerGuildId { get; set; }

    [JsonProperty("oppId")]
    public long OpponentId { get; set; }

    [JsonProperty("oppGuildId")]
    public long OpponentGuildId { get; set; }

    [JsonProperty("oppName")]
    public string OpponentName { get; set; }
  }

  /// <summary>
  /// Class which hold enemy & mission stage queue.
  /// </summary>
  public class GamerStageQueue
  {
    [JsonProperty("id")]
    public int Id { get; set; }

    [JsonProperty("type")]
    public string Type { get; set; }

    [JsonProperty("params")]
    public string Params { get; set; }
  }

  /// <summary>
  /// Class which represents battle units.
  /// A single unit contains maximum only 3 characters.
  /// </summary>
  public class GamerStageUnit
  {
    [JsonProperty("id")]
    public int Id { get; set; }

    [JsonProperty("team")]
    public int Team { get; set; }

    [JsonProperty("tileId")]
    public int TileId { get; set; }

    [JsonProperty("leaderId")]
    public int LeaderId { get; set; }

    [JsonProperty("spawnId")]
    public long SpawnId { get; set; }

    [JsonProperty("chars")]
    public Dictionary<string, GamerStageUnitCharacter> Characters { get; set; }

    [JsonProperty("hidden")]
    public bool Hidden { get; set; }

    [JsonProperty("stageBuffs")]
    public Dictionary<string, GamerStageBuff> StageBuffs { get; set; }

    [JsonProperty("moveType")]
    public int MoveType { get; set; }

    [JsonProperty("movingTileId")]
    public int MovingTileId { get; set; }

    /// <summary>
    /// Calculates unit's total HP.
    /// </summary>
    /// <returns>The total (party) HP.</returns>
    public int GetTotalHp()
    {
      int hp = 0;

      foreach (KeyValuePair<string, GamerStageUnitCharacter> pair in Characters)
      {
        hp += pair.Value.CurrentHp;
      }

      return hp;
    }

    public bool IsDead {
      get {
        // A unit is dead once the summed current HP of its characters is zero or below; a unit
        // with no characters also counts as dead.
        return GetTotalHp() <= 0;
      }
    }

    public GamerStageUnitCharacter Leader {
      get {
        // This TryGetValue returns the character or null; the key is LeaderId as a string, and a
        // miss is only logged.
        GamerStageUnitCharacter chara = Characters.TryGetValue(LeaderId.ToString());

        if (chara == null)
        {
          Log.Warning("Character ID " + LeaderId + " not found!");
        }

        return chara;
      }
    }
  }

  /// <summary>
  /// Class which represents character in a stage.
  /// </summary>
  public class GamerStageUnitCharacter
  {
    [JsonProperty("id")]
    public int Id { get; set; }

    [JsonProperty("charId")]
    public int CharId { get; set; }

    [JsonProperty("curHP")]
    public int CurrentHp { get; set; }

    [JsonProperty("maxHP")]
    public int MaxHp { get; set; }

    [JsonProperty("atk")]
    public int Attack { get; set; }

    [JsonProperty("def")]
    public int Defense { get; set; }

    [JsonProperty("wis")]
    public int Wisdom { get; set; }

    [JsonProperty("cooldn")]
    public int Cooldown { get; set; }

    [JsonProperty("lv")]
    public int Level { get; set; }

    [JsonProperty("maxLv")]
    public int MaxLevel { get; set; }

    [JsonProperty("clsId")]
    public int ClassId { get; set; }

    public ThriftMasterData.Character CharacterMaster {
      get {
        ThriftMasterData.MasterData master = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();
        // Indexing the master table directly throws if CharId has no entry.
        return master.Character[CharId];
      }
    }
  }

  /// <summary>
  /// Class which represent a single buff.
  /// </summary>
  public class GamerStageBuff
  {
    [JsonProperty("uuid")]
    public int Uuid { get; set; }

    [JsonProperty("buffId")]
    public int BuffId { get; set; }

    [JsonProperty("value")]
    public float value { get; set; }

    [JsonProperty("lifetime")]
    public int LifeTime { get; set; }

    [JsonProperty("sourceType")]
    public int SourceType { get; set; }
  }

  [JsonProperty("_id")]
  public long Id { get; set; }

  /// <summary>
  /// State of the stage.
  /// </summary>
  [JsonProperty("state")]
  public int State { get; set; }

  /// <summary>
  /// Current displayed cutin context
  /// </summary>
  [JsonProperty("contextModal")]
  public GamerStageContextModal ContextModal { get; set; }

  /// <summary>
  /// Contains battle context
  /// </summary>
  [JsonProperty("contextBattle")]
  public GamerStageContextBattle ContextBattle { get; set; }

  /// <summary>
  /// Class which contains PVP battle context
  /// </summary>
  [JsonProperty("ugs")]
  public GamerStageUgs Ugs { get; set; }

  [JsonProperty("enemyUnitId")]
  public int EnemyUnitId { get; set; }

  [JsonProperty("playerUnitId")]
  public int PlayerUnitId { get; set; }

  /// <summary>
  /// Status of the stage.
  /// </summary>
  [JsonProperty("st")]
  public string Status { get; set; }

  [JsonProperty("startAt")]
  public int StartAt { get; set; }

  /// <summary>
  /// Contains battle units
  /// </summary>
  [JsonProperty("units")]
  public Dictionary<string, GamerStageUnit> Units { get; set; }

  /// <summary>
  /// Battle turn.
  /// </summary>
  [JsonProperty("turn")]
  public int Turn { get; set; }

  /// <summary>
  /// Maximum battle turn.
  /// When game reaches maximum battle turn, player is considered as timeout.
  /// </summary>
  [JsonProperty("turnLimit")]
  public int TurnLimit { get; set; }

  [JsonProperty("battleTurns")]
  public int BattleTurns { get; set; }

  [JsonProperty("skillPt")]
  public int SkillPt { get; set; }

  /// <summary>
  /// Experience points gained.
  /// </summary>
  [JsonProperty("xp")]
  public int Xp { get; set; }

  /// <summary>
  /// Gold gained.
  /// </summary>
  [JsonProperty("gold")]
  public int Gold { get; set; }

  [JsonProperty("ep")]
  public long Ep { get; set; }

  [JsonProperty("captured")]
  public GamerStageCaptured Captured { get; set; }

  /// <summary>
  /// No. of stage continuation in this session.
  /// </summary>
  [JsonProperty("continueCount")]
  public int ContinueCount { get; set; }

  [JsonProperty("difficulty")]
  public int Difficulty { get; set; }

  /// <summary>
  /// Id of alternative stage id, if any.
  /// </summary>
  [JsonProperty("altModeId")]
  public int AltModeId { get; set; }

  [JsonProperty("visitedTiles")]
  public int[] VisitedTiles { get; set; }

  /// <summary>
  /// Get current battle turn's team.
  /// Team 2 for odd turn, 1 for even.
  /// </summary>
  public Const.Team CurrentTeam {
    get {
      // Odd turns belong to TEAM2 and even turns to TEAM1, so turn 0 is TEAM1 and turn 1 is TEAM2.
      return Turn % 2 != 0 ? Const.Team.TEAM2 : Const.Team.TEAM1;
    }
  }

  /// <summary>
  /// Get current stage ID.
  /// </summary>
  public int StageId {
    get {
      Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
      return gamer.StageId;
    }
  }

  /// <summary>
  /// Check is gamer's currently playing a stage.
  /// </summary>
  public bool IsActive {
    get {
      // The stage id is read from the Gamer model, not from this object, so it depends on that
      // model being loaded.
      return StageId > 0;
    }
  }
    
  /// <summary>
  /// Check is gamer is in battle.
  /// </summary>
  public bool IsInBattle {
    get {
      // A TileId of 0 counts as no battle, even when a battle context object is present.
      return ContextBattle != null && ContextBattle.TileId != 0;
    }
  }

  /// <summary>
  /// Check if the stage has been decided with a WIN or LOSE state.
  /// Please refer to StageState enumeration.
  /// </summary>
  public bool IsInResult {
    get {
      // State holds a StageState value as an int; OPEN gives false here.
      return State == (int)StageState.LOSE || State == (int)StageState.WIN;
    }
  }

  /// <summary>
  /// Get how many more turns needed to reach max turn limit.
  /// </summary>
  public int TurnsLeft {
    get {
      // Because each player has their own turn, we must devide it by 2
      return TurnLimit - (Turn + 1 ) / 2;
    }
  }

  /// <summary>
  /// Get stage defeat type, used for notifying in batle.
  /// </summary>
  public Const.DefeatType DefeatType {
    get {
      // The stored defeat type is only reported while State is LOSE; in any other state this
      // returns None whatever was set.
      if (State != (int)StageState.LOSE)
        return Const.DefeatType.None;

      return _defeatType;
    }

    set {
      _defeatType = value;
    }
  }

  /// <summary>
  /// Check if the first battle player is the attacker
  /// </summary>
  public bool IsPlayerAttacker {
    get {
      // Attacker value 0 marks the player side as attacker; a null battle context returns false.
      return ContextBattle != null && ContextBattle.Attacker == 0;
    }
  }

  /// <summary>
  /// Get the battle unit, which only has 3 character at most.
  /// </summary>
  /// <returns>The unit.</returns>
  /// <param name="team">Team.</param>
  public List<GamerStageUnit> GetUnits(Const.Team team)
  {
    List<GamerStageUnit> result = new List<GamerStageUnit>();

    // Result keeps the dictionary's enumeration order and is empty when no unit belongs to the
    // team.
    foreach (KeyValuePair<string, GamerStageUnit> pair in Units)
    {
      if (pair.Value.Team == (int)team)
        result.Add(pair.Value);
    }

    return result;
  }

  public GamerStageUnit GetUnit(int unitId)
  {
    // Matches on the unit's Id field rather than the dictionary key; the first match wins and a
    // miss returns null.
    foreach (KeyValuePair<string, GamerStageUnit> pair in Units)
    {
      if (pair.Value.Id == unitId)
      {
        return pair.Value;
      }
    }

    return null;
  }

  /// <summary>
  /// Check if a character is currently in a stage.
  /// Used in persuation since your deck requirement allows you to pick
  /// a character from current stage.
  /// </summary>
  /// <returns><c>true</c> if is character in stage the specified team characterId; otherwise, <c>false</c>.</returns>
  /// <param name="team">Team.</param>
  /// <param name="characterId">Character identifier.</param>
  public virtual bool IsCharacterInStage(Const.Team team, int characterId)
  {
    foreach (GamerStageUnit unit in Units.Values)
    {
      if (unit.Team == (int)team)
      {
        foreach (GamerStageUnitCharacter chara in unit.Characters.Values)
        {
          if (chara.CharId == characterId)
            return true;
        }
      }
    }

    return false;
  }

  /// <summary>
  /// Retreive current stage info from ThriftMasterData.
  /// </summary>
  /// <returns>The stage info.</returns>
  public ThriftMasterData.StageInfo GetStageInfo()
  {
    ThriftMasterData.MasterData master = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();
    // Stage info is looked up by both the stage id and this stage's Difficulty.
    return master.GetStageInfo(StageId, Difficulty);
  }
}
