/// <summary>
/// The end of a stage for the results scene: the server's stage result and how the stage was
/// lost (None for a clear).
/// </summary>
public class StageResultsModel
{
    public StageResultsModel()
    {
    }

    public StageResultsModel(StageEvent.StageResult result, Const.DefeatType defeatType)
    {
        Result = result;
        DefeatType = defeatType;
    }

    public StageEvent.StageResult Result { get; set; }

    public Const.DefeatType DefeatType { get; set; }

    /// <summary>
    /// The results scene is only worth showing when the stage earned something: experience, or
    /// units with results.
    /// </summary>
    public bool ShouldShowResults
    {
        get { return Result != null && (Result.Xp > 0 || (Result.Units != null && Result.Units.Count > 0)); }
    }
}
