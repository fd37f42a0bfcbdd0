using BridaFen.MVP;

/// <summary>
/// Base of the scene views that take any model: it is in sceneModel when
/// SceneController_OnModelChanged runs.
/// </summary>
public abstract class BBView : SceneController<object>
{
	protected object sceneModel
	{
		get { return model; }
	}
}
