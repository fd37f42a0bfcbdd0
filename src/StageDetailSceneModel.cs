/*
 * Gathers, in its constructor, what the stage detail view needs for one stage and difficulty. From
 * master data it takes the stage and its difficulty-specific info, and from progress it takes the
 * player's star count. It also stores the race match bonuses, the alternate mode and the enemy
 * spawn list. Two flags are worked out each time they are read: the leaderboard flag asks event
 * status for a live event on the stage, and the alt mode flag compares stars to the mode's
 * requirement.
 */
using System.Collections.Generic;
using BridaFen.Common;
using ThriftMasterData;

public class StageDetailSceneModel {
    public StageDetailSceneModel(long stageId, int difficulty) {
        ThriftMasterData.MasterData masterData = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();
        Difficulty = difficulty;
        CurrentStage = masterData.Stage[stageId];

        GamerProgress progress = SuperNovaModelManager.Instance.Get<GamerProgress>();
        string stageIdKey = stageId.ToString();
        // A stage missing from progress leaves NumberOfStars at 0.
        if (progress.Stages.ContainsKey(stageIdKey)) {
            NumberOfStars = progress.Stages[stageIdKey].GetStars(difficulty);
        }

        CurrentStageInfo = masterData.GetStageInfo(stageId, difficulty);

        RaceBoosts = CurrentStageInfo.GetRaceMatchBonusList();

        AltMode = CurrentStage.GetAltMode();

        EnemySpawnList = masterData.GetEnemySpawnListByStageId(stageId, true);
    }

    public int Difficulty { get; private set; }
    public int NumberOfStars { get; private set; }
    public ThriftMasterData.StageInfo CurrentStageInfo { get; private set; }
    public Stage CurrentStage { get; private set; }
    public StageAltMode AltMode { get; private set; }
    public List<RaceMatchBonus> RaceBoosts { get; private set; }
    public List<EnemySpawn> EnemySpawnList { get; private set; }
    public bool IsStageLbEnabled {
        get {
            EventStatus eventStatus = SuperNovaModelManager.Instance.Get<EventStatus>();
            EventStatus.Event lbEvent = eventStatus.GetLiveEventForStage(CurrentStage.Id);
            if (lbEvent != null && lbEvent.IsStageLbEnabled) {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// A mode that requires 3 stars is available at 3 stars but not at 2. A null mode is never
    /// available.
    /// </summary>
    public bool IsStageAltModeAvailable => AltMode != null && NumberOfStars >= AltMode.StarCompletionRequired;
}
