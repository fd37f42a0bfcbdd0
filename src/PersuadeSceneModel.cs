/// <summary>
/// The persuade scene's model: the stage completion whose characters may join, and the stage's
/// difficulty and alternate mode for the way back.
/// </summary>
public class PersuadeSceneModel : BridaFen.SceneTransitionManager.SceneModel
{
	public CompleteResponse Result { get; private set; }
	public int Difficulty { get; private set; }
	public int AltModeId { get; private set; }

	public PersuadeSceneModel(CompleteResponse result, int difficulty, int altModeId)
	{
		Result = result;
		Difficulty = difficulty;
		AltModeId = altModeId;
	}
}
