using BridaFen.MVP;

/// <summary>
/// Model of the first-run download scene: the scene to go to when the player presses Start.
/// </summary>
public class DownloadSceneModel
{
	public SceneName nextScene;

	public DownloadSceneModel(SceneName nextScene)
	{
		this.nextScene = nextScene;
	}
}
