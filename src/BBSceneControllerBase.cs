/*
 * Untyped controller whose Initialize action logs a breadcrumb with the concrete controller's type
 * name, then calls StartupManager.CreateInstance.
 */
using BridaFen.SceneTransitionManager;

public class BBSceneControllerBase : SceneControllerBase
{
	protected override System.Action Initialize {
		get {
			return () =>
			{
                Reporting.ReportBreadcrumb(string.Format("Initialized Scene:{0}", GetType().Name));
				StartupManager.CreateInstance ();
			};
		}
	}
}
