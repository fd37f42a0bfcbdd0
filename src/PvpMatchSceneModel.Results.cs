/// <summary>
/// The results of the match just played, shown as a popup when the match scene opens again.
/// </summary>
public partial class PvpMatchSceneModel
{
	public PvpResultsPopupModel PvpResultModel { get; set; }
}
