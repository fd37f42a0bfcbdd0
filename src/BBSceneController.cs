/*
 * Typed scene controller whose Initialize action only calls StartupManager.CreateInstance.
 */
using BridaFen.SceneTransitionManager;

public class BBSceneController<T> : SceneController<T> where T : SceneModel
{
	protected override System.Action Initialize {
		get {
			return () =>
			{
                StartupManager.CreateInstance();
			};
		}
	}
}
