/*
 * Holds one stage record of master data and moves it to and from a Thrift protocol stream, plus
 * helpers that look up related records through the MasterData instance held by
 * SuperNovaModelManager. Read walks the incoming fields by ID, fills the properties, and rejects
 * the struct if any of its 23 required fields never arrived. Write emits those required fields
 * every time, but emits the optional ones only when their Isset flag is raised (and, for the two
 * optional lists, only when the list is non-null). The optional properties share that flag state
 * with Write: every optional setter, including those Read calls, raises its flag, so a value
 * assigned by any path gets serialized. The helper members read MasterData tables keyed by this
 * stage's ids and the server clock, and keep no state of their own.
 */
namespace ThriftMasterData {
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
/// <summary>
/// Implements TBase through Read and Write, which must stay in step: each field keeps the same
/// numeric ID and wire type on both sides. Fields 1–22 and 30 are required; fields 23–29 and 31 are
/// optional and tracked through __isset.
/// </summary>
[Serializable]
  public class Stage : TAbstractBase, TBase {
    #region Properties
    /// <summary>
    /// Looks the id up in the MasterData Stage table through TryGetValue with null as its second
    /// argument. The static GetAltMode below uses the table's indexer instead.
    /// </summary>
    public static Stage GetStage(long stageId)
    {
      return BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>().Stage.TryGetValue(stageId, null);
    }
    /// <summary>
    /// A bound of 0 on either side means that side is open, so a stage with both StartAt and EndAt
    /// at 0 is always active.
    /// </summary>
    public bool IsActive
    {
        get
        {
            // The server's Unix time is used, so the result follows the server clock rather than
            // the device clock.
            int time = BridaFen.Supernova.Client.ServerTime.CurrentServerUnixTime;
            // The start is inclusive and the end exclusive. Example: with StartAt 900 and EndAt
            // 1000, time 900 gives true, 999 gives true and 1000 gives false.
            return (StartAt == 0 || StartAt <= time)
                && (EndAt == 0 || EndAt > time);
        }
    }
    /// <summary>
    /// Resolved on every read by going from RegionId to the Region table; the value is not cached
    /// on the stage.
    /// </summary>
    public int WorldId
    {
        get
        {
            MasterData masterData = BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>();
            return masterData.Region[RegionId].WorldId;
        }
    }

    /// <summary>
    /// Sums the scaled HP of every enemy class listed in this stage's spawn entries, all at the
    /// stage's single EnemyLevel. Each spawn entry contributes its three class slots, EnClass1 to
    /// EnClass3, so N entries add 3N class terms.
    /// </summary>
    public long GetTotalEnemyHp()
    {
      var masterData = BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>();
      // The spawn list comes from MasterData, keyed by this stage's Id.
      var enemySpawnList = masterData.GetEnemySpawnListByStageId(Id, true);
      int enemyLevel = EnemyLevel;
      // Fetches MasterData from the model manager again rather than reusing masterData; both calls
      // go through the same Get<MasterData>() accessor.
      var enemyClasses = BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>().EnemyClass;
      // The sum is accumulated in an int and widened to long only on return.
      int totalHp = 0;
      foreach (var enemySpawn in enemySpawnList) {
        var enemyClass1 = enemyClasses.TryGetValue(enemySpawn.EnClass1, null);
        var enemyClass2 = enemyClasses.TryGetValue(enemySpawn.EnClass2, null);
        var enemyClass3 = enemyClasses.TryGetValue(enemySpawn.EnClass3, null);
        // HP grows linearly from level 1: MinHP + GrowthHP × (level − 1). Example: with EnemyLevel
        // 3, MinHP 100 and GrowthHP 20, this class adds 100 + 20 × 2 = 140. At level 1 only MinHP
        // is added.
        totalHp += enemyClass1.MinHP + enemyClass1.GrowthHP * (enemyLevel - 1);
        totalHp += enemyClass2.MinHP + enemyClass2.GrowthHP * (enemyLevel - 1);
        totalHp += enemyClass3.MinHP + enemyClass3.GrowthHP * (enemyLevel - 1);
      }
      return totalHp;
    }

    /// <summary>
    /// Any positive StageAltModeId counts as having an alternate mode; 0 and negative ids both mean
    /// none.
    /// </summary>
    public bool HasStageMode()
    {
      return StageAltModeId > 0;
    }

    /// <summary>
    /// Returns null without touching MasterData when HasStageMode is false. Otherwise it reads the
    /// StageAltMode table by its indexer.
    /// </summary>
    public StageAltMode GetAltMode()
    {
      if (!HasStageMode()) {
        return null;
      }

      var masterData = BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>();
      return masterData.StageAltMode[this.StageAltModeId];
    }

    /// <summary>
    /// Fetches the stage by indexer and then applies the instance GetAltMode. A stage with no alt
    /// mode therefore yields null, the same as the instance call.
    /// </summary>
    public static StageAltMode GetAltMode(long stageId)
    {
      var masterData = BridaFen.Common.SuperNovaModelManager.Instance.Get<MasterData>();
      var stage = masterData.Stage[stageId];
      return stage.GetAltMode();
    }

    /// <summary>
    /// Maps a win condition to its localized UI label via BBLocalization keys. The WinCondition
    /// property is stored as an int, so callers pass it as a Const.StageWinCondition value.
    /// </summary>
    public static string GetWinConditionText(Const.StageWinCondition winCondition)
    {
      switch (winCondition) {
        case Const.StageWinCondition.CONQUER:
          return BBLocalization.Get("ui_win_condition_castle");
        case Const.StageWinCondition.BOSS:
          return BBLocalization.Get("ui_win_condition_boss");
        case Const.StageWinCondition.SWEEPALL:
          return BBLocalization.Get("ui_win_condition_defeat_all");
        // Any win condition other than the three listed yields an empty label rather than an
        // exception.
        default:
          return string.Empty;
      }
    }
    /// <summary>
    /// Auto-properties from here to StageBgImageId are the required fields 1–22. They carry no
    /// Isset flag, because Write emits them unconditionally and Read enforces their presence.
    /// </summary>
    public long Id { get; set; }

    public int RequiredProgress { get; set; }

    public int TurnLimit { get; set; }

    public int EnergyCost { get; set; }

    public int RegionId { get; set; }

    public int EnemyLevel { get; set; }

    public long RewardId { get; set; }

    /// <summary>
    /// Required list (field 8). Write reads its Count directly, so it must be non-null before Write
    /// is called.
    /// </summary>
    public List<long> UnlockedBy { get; set; }

    public string CellBgImageId { get; set; }

    public string BattleBgImageId { get; set; }

    public string Desc { get; set; }

    public int UnitTileId1 { get; set; }

    public int DeckSize { get; set; }

    public bool IsBoss { get; set; }

    public int EnemyTurns { get; set; }

    public int IsGoal { get; set; }

    public int XpReward { get; set; }

    public string Name { get; set; }

    public long TileMapId { get; set; }

    /// <summary>
    /// Stored as the raw int from the wire. GetWinConditionText takes the enum form.
    /// </summary>
    public int WinCondition { get; set; }

    public int UnlockType { get; set; }

    public string StageBgImageId { get; set; }

    /// <summary>
    /// Each optional field below uses a backing field so that its setter can raise the matching
    /// __isset flag. Assigning 0 or null still raises the flag, so an explicit default is
    /// serialized just like any other value.
    /// </summary>
    private int _unitTileId2;
    public int UnitTileId2
    {
      get
      {
        return _unitTileId2;
      }
      set {
        __isset.unitTileId2 = true;
        this._unitTileId2 = value;
      }
    }

    private int _unitTileId3;
    public int UnitTileId3
    {
      get
      {
        return _unitTileId3;
      }
      set {
        __isset.unitTileId3 = true;
        this._unitTileId3 = value;
      }
    }

    /// <summary>
    /// StartAt and EndAt feed IsActive, where 0 means no bound.
    /// </summary>
    private int _startAt;
    public int StartAt
    {
      get
      {
        return _startAt;
      }
      set {
        __isset.startAt = true;
        this._startAt = value;
      }
    }

    private int _endAt;
    public int EndAt
    {
      get
      {
        return _endAt;
      }
      set {
        __isset.endAt = true;
        this._endAt = value;
      }
    }

    private List<int> _raceMatchIds;
    public List<int> RaceMatchIds
    {
      get
      {
        return _raceMatchIds;
      }
      set {
        __isset.raceMatchIds = true;
        this._raceMatchIds = value;
      }
    }

    /// <summary>
    /// HasStageMode and GetAltMode read this field; values of 0 or below mean the stage has no
    /// alternate mode.
    /// </summary>
    private int _stageAltModeId;
    public int StageAltModeId
    {
      get
      {
        return _stageAltModeId;
      }
      set {
        __isset.stageAltModeId = true;
        this._stageAltModeId = value;
      }
    }

    private int _stageAltModeRequiredItemEnergy;
    public int StageAltModeRequiredItemEnergy
    {
      get
      {
        return _stageAltModeRequiredItemEnergy;
      }
      set {
        __isset.stageAltModeRequiredItemEnergy = true;
        this._stageAltModeRequiredItemEnergy = value;
      }
    }

    /// <summary>
    /// Required field 30, declared among the optional ones but kept as a plain auto-property with
    /// no flag. Write emits it unconditionally and reads Locks.Count, so it must be non-null before
    /// Write is called.
    /// </summary>
    public List<long> Locks { get; set; }

    private List<long> _squadRestrictionIds;
    public List<long> SquadRestrictionIds
    {
      get
      {
        return _squadRestrictionIds;
      }
      set {
        __isset.squadRestrictionIds = true;
        this._squadRestrictionIds = value;
      }
    }

    /// <summary>
    /// Starts all false on a new instance. Only the optional property setters raise these flags,
    /// and nothing in this class clears them.
    /// </summary>
    public Isset __isset;
    /// <summary>
    /// One flag per optional field. Write consults these to decide whether to emit fields 23–29 and
    /// 31.
    /// </summary>
    [Serializable]
    public struct Isset {
      public bool unitTileId2;
      public bool unitTileId3;
      public bool startAt;
      public bool endAt;
      public bool raceMatchIds;
      public bool stageAltModeId;
      public bool stageAltModeRequiredItemEnergy;
      public bool squadRestrictionIds;
    }
    #endregion

    /// <summary>
    /// Leaves every field at its default, with all Isset flags false. Read relies on this
    /// constructor to start from a blank instance.
    /// </summary>
    public Stage() {
    }

    /// <summary>
    /// Takes exactly the 23 required fields. The optional ones stay unset and unflagged, so Write
    /// omits them until their setters are used.
    /// </summary>
    public Stage(long id, int requiredProgress, int turnLimit, int energyCost, int regionId, int enemyLevel, long rewardId, List<long> unlockedBy, string cellBgImageId, string battleBgImageId, string desc, int unitTileId1, int deckSize, bool isBoss, int enemyTurns, int isGoal, int xpReward, string name, long tileMapId, int winCondition, int unlockType, string stageBgImageId, List<long> locks) : this() {
      this.Id = id;
      this.RequiredProgress = requiredProgress;
      this.TurnLimit = turnLimit;
      this.EnergyCost = energyCost;
      this.RegionId = regionId;
      this.EnemyLevel = enemyLevel;
      this.RewardId = rewardId;
      this.UnlockedBy = unlockedBy;
      this.CellBgImageId = cellBgImageId;
      this.BattleBgImageId = battleBgImageId;
      this.Desc = desc;
      this.UnitTileId1 = unitTileId1;
      this.DeckSize = deckSize;
      this.IsBoss = isBoss;
      this.EnemyTurns = enemyTurns;
      this.IsGoal = isGoal;
      this.XpReward = xpReward;
      this.Name = name;
      this.TileMapId = tileMapId;
      this.WinCondition = winCondition;
      this.UnlockType = unlockType;
      this.StageBgImageId = stageBgImageId;
      this.Locks = locks;
    }

    /// <summary>
    /// Field order in the stream does not matter: each field is dispatched by its ID. Required
    /// presence is checked only after the whole struct has been consumed, so a failing read can
    /// leave the instance partly filled before the exception is thrown.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      // Local presence flags exist only for required fields. Optional fields record their presence
      // through their setters into __isset instead.
      bool isset_id = false;
      bool isset_requiredProgress = false;
      bool isset_turnLimit = false;
      bool isset_energyCost = false;
      bool isset_regionId = false;
      bool isset_enemyLevel = false;
      bool isset_rewardId = false;
      bool isset_unlockedBy = false;
      bool isset_cellBgImageId = false;
      bool isset_battleBgImageId = false;
      bool isset_desc = false;
      bool isset_unitTileId1 = false;
      bool isset_deckSize = false;
      bool isset_isBoss = false;
      bool isset_enemyTurns = false;
      bool isset_isGoal = false;
      bool isset_xpReward = false;
      bool isset_name = false;
      bool isset_tileMapId = false;
      bool isset_winCondition = false;
      bool isset_unlockType = false;
      bool isset_stageBgImageId = false;
      bool isset_locks = false;
      TField field;
      iprot.ReadStructBegin();
      // Loops until the protocol reports the Stop marker that ends the struct.
      while (true)
      {
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) {
          break;
        }
        // A known ID that arrives with an unexpected wire type is skipped, not coerced. For a
        // required field this leaves its flag false, so the check after the loop throws.
        switch (field.ID)
        {
          // If the same ID appears twice, the later value overwrites the earlier one.
          case 1:
            if (field.Type == TType.I64) {
              Id = iprot.ReadI64();
              isset_id = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              RequiredProgress = iprot.ReadI32();
              isset_requiredProgress = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              TurnLimit = iprot.ReadI32();
              isset_turnLimit = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              EnergyCost = iprot.ReadI32();
              isset_energyCost = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              RegionId = iprot.ReadI32();
              isset_regionId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              EnemyLevel = iprot.ReadI32();
              isset_enemyLevel = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I64) {
              RewardId = iprot.ReadI64();
              isset_rewardId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.List) {
              {
                // A new list replaces any previous one on each occurrence of field 8, so repeated
                // fields do not append to each other.
                UnlockedBy = new List<long>();
                TList _list194 = iprot.ReadListBegin();
                for( int _i195 = 0; _i195 < _list194.Count; ++_i195)
                {
                  long _elem196 = 0;
                  _elem196 = iprot.ReadI64();
                  UnlockedBy.Add(_elem196);
                }
                iprot.ReadListEnd();
              }
              isset_unlockedBy = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.String) {
              CellBgImageId = iprot.ReadString();
              isset_cellBgImageId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.String) {
              BattleBgImageId = iprot.ReadString();
              isset_battleBgImageId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.String) {
              Desc = iprot.ReadString();
              isset_desc = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.I32) {
              UnitTileId1 = iprot.ReadI32();
              isset_unitTileId1 = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.I32) {
              DeckSize = iprot.ReadI32();
              isset_deckSize = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.Bool) {
              IsBoss = iprot.ReadBool();
              isset_isBoss = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == TType.I32) {
              EnemyTurns = iprot.ReadI32();
              isset_enemyTurns = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == TType.I32) {
              IsGoal = iprot.ReadI32();
              isset_isGoal = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 17:
            if (field.Type == TType.I32) {
              XpReward = iprot.ReadI32();
              isset_xpReward = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 18:
            if (field.Type == TType.String) {
              Name = iprot.ReadString();
              isset_name = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 19:
            if (field.Type == TType.I64) {
              TileMapId = iprot.ReadI64();
              isset_tileMapId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 20:
            if (field.Type == TType.I32) {
              WinCondition = iprot.ReadI32();
              isset_winCondition = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 21:
            if (field.Type == TType.I32) {
              UnlockType = iprot.ReadI32();
              isset_unlockType = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 22:
            if (field.Type == TType.String) {
              StageBgImageId = iprot.ReadString();
              isset_stageBgImageId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 23:
            // The optional cases from here on set no local flag; assigning through the property
            // raises __isset, which is what makes Write emit the field again later.
            if (field.Type == TType.I32) {
              UnitTileId2 = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 24:
            if (field.Type == TType.I32) {
              UnitTileId3 = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 25:
            if (field.Type == TType.I32) {
              StartAt = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 26:
            if (field.Type == TType.I32) {
              EndAt = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Read fills RaceMatchIds through its setter, so even an empty list on the wire raises
          // the flag and is written back out.
          case 27:
            if (field.Type == TType.List) {
              {
                RaceMatchIds = new List<int>();
                TList _list197 = iprot.ReadListBegin();
                for( int _i198 = 0; _i198 < _list197.Count; ++_i198)
                {
                  int _elem199 = 0;
                  _elem199 = iprot.ReadI32();
                  RaceMatchIds.Add(_elem199);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 28:
            if (field.Type == TType.I32) {
              StageAltModeId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 29:
            if (field.Type == TType.I32) {
              StageAltModeRequiredItemEnergy = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Locks is the only required field among IDs 23–31, so unlike its neighbours it raises a
          // local flag.
          case 30:
            if (field.Type == TType.List) {
              {
                Locks = new List<long>();
                TList _list200 = iprot.ReadListBegin();
                for( int _i201 = 0; _i201 < _list200.Count; ++_i201)
                {
                  long _elem202 = 0;
                  _elem202 = iprot.ReadI64();
                  Locks.Add(_elem202);
                }
                iprot.ReadListEnd();
              }
              isset_locks = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 31:
            if (field.Type == TType.List) {
              {
                SquadRestrictionIds = new List<long>();
                TList _list203 = iprot.ReadListBegin();
                for( int _i204 = 0; _i204 < _list203.Count; ++_i204)
                {
                  long _elem205 = 0;
                  _elem205 = iprot.ReadI64();
                  SquadRestrictionIds.Add(_elem205);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown field IDs are skipped, so a stream carrying fields this class does not define
          // still parses.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // ReadFieldEnd runs for every field, whether it was read or skipped.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // Checks run in field-ID order after ReadStructEnd; the first missing required field throws
      // INVALID_DATA and the rest are not checked.
      if (!isset_id)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_requiredProgress)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_turnLimit)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_energyCost)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_regionId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_enemyLevel)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_rewardId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_unlockedBy)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_cellBgImageId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_battleBgImageId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_desc)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_unitTileId1)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_deckSize)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_isBoss)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_enemyTurns)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_isGoal)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_xpReward)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_name)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_tileMapId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_winCondition)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_unlockType)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_stageBgImageId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_locks)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Writes fields in ascending ID order, with the required field 30 placed between the optional
    /// fields 29 and 31. A null string or a null required list is not guarded here.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("Stage");
      oprot.WriteStructBegin(struc);
      // A single TField instance is reused and mutated for each field, so Name, Type and ID must
      // all be set before each WriteFieldBegin.
      TField field = new TField();
      field.Name = "id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Id);
      oprot.WriteFieldEnd();
      field.Name = "requiredProgress";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(RequiredProgress);
      oprot.WriteFieldEnd();
      field.Name = "turnLimit";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(TurnLimit);
      oprot.WriteFieldEnd();
      field.Name = "energyCost";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(EnergyCost);
      oprot.WriteFieldEnd();
      field.Name = "regionId";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(RegionId);
      oprot.WriteFieldEnd();
      field.Name = "enemyLevel";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(EnemyLevel);
      oprot.WriteFieldEnd();
      field.Name = "rewardId";
      field.Type = TType.I64;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(RewardId);
      oprot.WriteFieldEnd();
      field.Name = "unlockedBy";
      field.Type = TType.List;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      {
        // The element count is written ahead of the elements, so the list must not change between
        // the Count read and the loop.
        oprot.WriteListBegin(new TList(TType.I64, UnlockedBy.Count));
        foreach (long _iter206 in UnlockedBy)
        {
          oprot.WriteI64(_iter206);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "cellBgImageId";
      field.Type = TType.String;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(CellBgImageId);
      oprot.WriteFieldEnd();
      field.Name = "battleBgImageId";
      field.Type = TType.String;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(BattleBgImageId);
      oprot.WriteFieldEnd();
      field.Name = "desc";
      field.Type = TType.String;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Desc);
      oprot.WriteFieldEnd();
      field.Name = "unitTileId1";
      field.Type = TType.I32;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(UnitTileId1);
      oprot.WriteFieldEnd();
      field.Name = "deckSize";
      field.Type = TType.I32;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(DeckSize);
      oprot.WriteFieldEnd();
      field.Name = "isBoss";
      field.Type = TType.Bool;
      field.ID = 14;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(IsBoss);
      oprot.WriteFieldEnd();
      field.Name = "enemyTurns";
      field.Type = TType.I32;
      field.ID = 15;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(EnemyTurns);
      oprot.WriteFieldEnd();
      field.Name = "isGoal";
      field.Type = TType.I32;
      field.ID = 16;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(IsGoal);
      oprot.WriteFieldEnd();
      field.Name = "xpReward";
      field.Type = TType.I32;
      field.ID = 17;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(XpReward);
      oprot.WriteFieldEnd();
      field.Name = "name";
      field.Type = TType.String;
      field.ID = 18;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Name);
      oprot.WriteFieldEnd();
      field.Name = "tileMapId";
      field.Type = TType.I64;
      field.ID = 19;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(TileMapId);
      oprot.WriteFieldEnd();
      field.Name = "winCondition";
      field.Type = TType.I32;
      field.ID = 20;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(WinCondition);
      oprot.WriteFieldEnd();
      field.Name = "unlockType";
      field.Type = TType.I32;
      field.ID = 21;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(UnlockType);
      oprot.WriteFieldEnd();
      field.Name = "stageBgImageId";
      field.Type = TType.String;
      field.ID = 22;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(StageBgImageId);
      oprot.WriteFieldEnd();
      // Optional scalars are written only if their setter was used, even when the stored value is
      // 0.
      if (__isset.unitTileId2) {
        field.Name = "unitTileId2";
        field.Type = TType.I32;
        field.ID = 23;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(UnitTileId2);
        oprot.WriteFieldEnd();
      }
      if (__isset.unitTileId3) {
        field.Name = "unitTileId3";
        field.Type = TType.I32;
        field.ID = 24;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(UnitTileId3);
        oprot.WriteFieldEnd();
      }
      if (__isset.startAt) {
        field.Name = "startAt";
        field.Type = TType.I32;
        field.ID = 25;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(StartAt);
        oprot.WriteFieldEnd();
      }
      if (__isset.endAt) {
        field.Name = "endAt";
        field.Type = TType.I32;
        field.ID = 26;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(EndAt);
        oprot.WriteFieldEnd();
      }
      // Optional lists need both a raised flag and a non-null value, because their setters raise
      // the flag even when null is assigned.
      if (RaceMatchIds != null && __isset.raceMatchIds) {
        field.Name = "raceMatchIds";
        field.Type = TType.List;
        field.ID = 27;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.I32, RaceMatchIds.Count));
          foreach (int _iter207 in RaceMatchIds)
          {
            oprot.WriteI32(_iter207);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.stageAltModeId) {
        field.Name = "stageAltModeId";
        field.Type = TType.I32;
        field.ID = 28;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(StageAltModeId);
        oprot.WriteFieldEnd();
      }
      if (__isset.stageAltModeRequiredItemEnergy) {
        field.Name = "stageAltModeRequiredItemEnergy";
        field.Type = TType.I32;
        field.ID = 29;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(StageAltModeRequiredItemEnergy);
        oprot.WriteFieldEnd();
      }
      // Locks is written unconditionally because it is required.
      field.Name = "locks";
      field.Type = TType.List;
      field.ID = 30;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I64, Locks.Count));
        foreach (long _iter208 in Locks)
        {
          oprot.WriteI64(_iter208);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      if (SquadRestrictionIds != null && __isset.squadRestrictionIds) {
        field.Name = "squadRestrictionIds";
        field.Type = TType.List;
        field.ID = 31;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.I64, SquadRestrictionIds.Count));
          foreach (long _iter209 in SquadRestrictionIds)
          {
            oprot.WriteI64(_iter209);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // The Stop marker ends the struct; Read's loop relies on it to terminate.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Lists every property, optional ones included, whether or not their Isset flag is raised.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("Stage(");
      __sb.Append("Id: ");
      __sb.Append(Id);
      __sb.Append(",RequiredProgress: ");
      __sb.Append(RequiredProgress);
      __sb.Append(",TurnLimit: ");
      __sb.Append(TurnLimit);
      __sb.Append(",EnergyCost: ");
      __sb.Append(EnergyCost);
      __sb.Append(",RegionId: ");
      __sb.Append(RegionId);
      __sb.Append(",EnemyLevel: ");
      __sb.Append(EnemyLevel);
      __sb.Append(",RewardId: ");
      __sb.Append(RewardId);
      __sb.Append(",UnlockedBy: ");
      __sb.Append(UnlockedBy);
      __sb.Append(",CellBgImageId: ");
      __sb.Append(CellBgImageId);
      __sb.Append(",BattleBgImageId: ");
      __sb.Append(BattleBgImageId);
      __sb.Append(",Desc: ");
      __sb.Append(Desc);
      __sb.Append(",UnitTileId1: ");
      __sb.Append(UnitTileId1);
      __sb.Append(",DeckSize: ");
      __sb.Append(DeckSize);
      __sb.Append(",IsBoss: ");
      __sb.Append(IsBoss);
      __sb.Append(",EnemyTurns: ");
      __sb.Append(EnemyTurns);
      __sb.Append(",IsGoal: ");
      __sb.Append(IsGoal);
      __sb.Append(",XpReward: ");
      __sb.Append(XpReward);
      __sb.Append(",Name: ");
      __sb.Append(Name);
      __sb.Append(",TileMapId: ");
      __sb.Append(TileMapId);
      __sb.Append(",WinCondition: ");
      __sb.Append(WinCondition);
      __sb.Append(",UnlockType: ");
      __sb.Append(UnlockType);
      __sb.Append(",StageBgImageId: ");
      __sb.Append(StageBgImageId);
      __sb.Append(",UnitTileId2: ");
      __sb.Append(UnitTileId2);
      __sb.Append(",UnitTileId3: ");
      __sb.Append(UnitTileId3);
      __sb.Append(",StartAt: ");
      __sb.Append(StartAt);
      __sb.Append(",EndAt: ");
      __sb.Append(EndAt);
      __sb.Append(",RaceMatchIds: ");
      __sb.Append(RaceMatchIds);
      __sb.Append(",StageAltModeId: ");
      __sb.Append(StageAltModeId);
      __sb.Append(",StageAltModeRequiredItemEnergy: ");
      __sb.Append(StageAltModeRequiredItemEnergy);
      __sb.Append(",Locks: ");
      __sb.Append(Locks);
      __sb.Append(",SquadRestrictionIds: ");
      __sb.Append(SquadRestrictionIds);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
