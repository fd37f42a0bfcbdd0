using UnityEngine;

/// <summary>
/// The controller a news scene (loaded from its asset bundle by SceneRouter.ToNewsScene) holds;
/// the debug panel takes a screenshot of the news through it.
/// </summary>
public class NewsAssetBundleSceneController : MonoBehaviour
{
	public void TakeSceneScreenShot()
	{
		Application.CaptureScreenshot(string.Format("{0}.png", gameObject.name));
	}
}
