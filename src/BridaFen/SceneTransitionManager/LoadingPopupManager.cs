/*
 * Static helpers that open and close the loading popup through the UI view stack. Show pushes a
 * popup scene controller wrapping a new model and returns that controller as an opaque handle.
 * Hide later casts the handle back and pops it.
 */
using System.Diagnostics;
using BridaFen.UIStack;

namespace BridaFen.SceneTransitionManager
{
	public class LoadingPopupManager
	{
		public static object Show(float delay, bool showHint = false)
		{
			var model = new LoadingPopupController.LoadingPopupModel(delay, showHint);
			var scene = new UIPopupSceneController(model, Scene.LoadingPopupScene);

			Singleton<UIViewStack>.Instance.Push(scene, StackBehaviour.RunImmediate, null);
			return scene;
		}

		public static void Hide(object id)
		{
			UIViewController scene = id as UIViewController;
			if (scene == null)
			{
				Trace.TraceError("Invalid loading popup!!");
			}
			Singleton<UIViewStack>.Instance.Pop(scene, null, false);
		}

		public static bool IsLoading
		{
			// True only when the topmost view's model is a loading popup model.
			get { return Singleton<UIViewStack>.Instance.Peek().Model is LoadingPopupController.LoadingPopupModel; }
		}
	}
}
