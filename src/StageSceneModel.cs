/*
 * Holds the parameters a stage scene is opened with: stage id, difficulty, alt mode, optional mode
 * options and a display name. DefaultModel rebuilds them from the current server stage, and
 * UgsModel builds a Ugs run carrying UgsOptions. The controller sends these fields in its init
 * request, reading the options back through GetOptions.
 */
using Newtonsoft.Json;
using BridaFen.Common;

public class StageSceneModel
{
    /// <summary>
    /// Serialized under the JSON names given by JsonProperty, with the search type stored as its
    /// int value.
    /// </summary>
    public class UgsOptions
    {
        public UgsOptions(
                string sessionId,
                long opponentId,
                Const.UgsSearchType searchType
             )
        {
            SessionId = sessionId;
            OpponentId = opponentId;
            SearchType = ( int )searchType;
        }

        [JsonProperty( "relatedUgsSessionId" )]
        public string SessionId { get; set; }

        [JsonProperty( "altModeOpponentId" )]
        public long OpponentId { get; set; }

        [JsonProperty( "searchType" )]
        public int SearchType { get; set; }
    }

    public long StageId;

    public int Difficulty = 1;

    public Const.StageAltModeType AltModeId;

    /// <summary>
    /// Private; set only by the constructor or UgsModel and read back through GetOptions.
    /// </summary>
    object Options;

    public string StageName = string.Empty;

    /// <summary>
    /// Used by the factory methods, which then fill the public fields directly.
    /// </summary>
    protected StageSceneModel( )
    {
    }

    public StageSceneModel( long stageId, string stageName, int difficulty, Const.StageAltModeType altModeId, object options = null )
    {
        StageId = stageId;
        Difficulty = difficulty;
        AltModeId = altModeId;
        Options = options;

        StageName = stageName;
    }

    /// <summary>
    /// Queries master data on every read; true only when the stage at this difficulty can award 5
    /// stars.
    /// </summary>
    public bool ShowBattleRound
    {
        get
        {
            ThriftMasterData.MasterData masterData = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>( );
            ThriftMasterData.StageInfo stageInfo = masterData.GetStageInfo( StageId, Difficulty );
            return stageInfo.GetMaxPossibleStars( ) == 5;
        }
    }

    /// <summary>
    /// Uses the current stage's id when it is positive, else stage 1, so a StageId of 0 falls back
    /// to 1.
    /// </summary>
    public static StageSceneModel DefaultModel( )
    {
        var stageModel = new StageSceneModel( );
        long stageId = 1;

        var gamerCurrentStage = SuperNovaModelManager.Instance.Get<GamerCurrentStage>( );

        if( gamerCurrentStage != null && gamerCurrentStage.StageId > 0 ) {
            stageId = gamerCurrentStage.StageId;
        }

        stageModel.StageId = stageId;
        // Difficulty and alt mode keep their defaults when there is no GamerCurrentStage.
        if( gamerCurrentStage != null ) {
            stageModel.Difficulty = gamerCurrentStage.Difficulty;
            stageModel.AltModeId = ( Const.StageAltModeType )gamerCurrentStage.AltModeId;
        }

        stageModel.SetStageName( stageId );

        return stageModel;
    }

    public static StageSceneModel UgsModel(
            long stageId,
            string stageName,
            long opponentId,
            string sessionId,
            Const.UgsSearchType searchType
            )
    {
        var stageModel = new StageSceneModel( );

        var ugsOptions = new StageSceneModel.UgsOptions(
                sessionId    : sessionId,
                opponentId   : opponentId,
                searchType   : searchType
             );

        stageModel.StageId = stageId;
        // Ugs runs always use difficulty 1.
        stageModel.Difficulty = 1;
        stageModel.AltModeId = Const.StageAltModeType.Ugs;
        stageModel.Options = ugsOptions;
        stageModel.StageName = stageName;

        return stageModel;
    }

    public bool IsAltMode
    {
        get
        {
            return AltModeId != Const.StageAltModeType.None;
        }
    }

    /// <summary>
    /// Returns null when no options were set or they are not a T.
    /// </summary>
    public T GetOptions<T>( ) where T : class
    {
        return Options as T;
    }

    /// <summary>
    /// Ugs stages that have Ugs data fill a localized template with the opponent's name; every
    /// other stage takes its name from master data.
    /// </summary>
    void SetStageName( long stageId )
    {
        var gamerCurrentStage = SuperNovaModelManager.Instance.Get<GamerCurrentStage>( );

        if( AltModeId == Const.StageAltModeType.Ugs && gamerCurrentStage != null ) {
            var ugsData = gamerCurrentStage.Ugs;

            if( ugsData != null ) {
                StageName = string.Format( BBLocalization.Get( "player_stage_name" ), ugsData.OpponentName );
                return;
            }
        }

        var masterData = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>( );
        var stage = masterData.Stage[ stageId ];
        StageName = stage.Name;
    }
}
