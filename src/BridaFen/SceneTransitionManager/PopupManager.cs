using System.Collections;
using System.Collections.Generic;
using BridaFen.MVP;
using BridaFen.UIStack;
using Scene = BridaFen.UIStack.Scene;

namespace BridaFen.SceneTransitionManager
{
	/// <summary>
	/// Shows popup models on the MVP stack, each in the scene its model names, and keeps the ones
	/// it showed until they are popped (by Hide or by the popup closing itself).
	/// </summary>
	public static class PopupManager
	{
		private static readonly List<ManagedPopup> shown = new List<ManagedPopup>();

		public static void Show<T>(T model) where T : PopupModel
		{
			var popup = new ManagedPopup(model, model.scene);
			shown.Add(popup);
			Singleton<MVPStack>.Instance.Push(popup);
		}

		/// <summary>
		/// An oldest popup's model is shown as its PopupController closes it: on the view stack, in
		/// the popup scene of the same name, loaded over the current screen.
		/// </summary>
		public static void Show(PopupController.Model model)
		{
			Singleton<UIViewStack>.Instance.Push(new UIPopupSceneController(model, (Scene)System.Enum.Parse(typeof(Scene), model.scene.ToString())));
		}

		/// <summary>
		/// Pops the popup showing model; a model not shown here is ignored.
		/// </summary>
		public static void Hide(PopupModel model)
		{
			ManagedPopup popup = shown.Find(p => p.Model == model);
			if (popup != null)
			{
				shown.Remove(popup);
				Singleton<MVPStack>.Instance.Pop(popup);
			}
		}

		/// <summary>
		/// The model of the popup shown last that is still open, or null.
		/// </summary>
		public static PopupModel CurrentPopupDM
		{
			get { return shown.Count > 0 ? (PopupModel)shown[shown.Count - 1].Model : null; }
		}

		public static int PopupCount
		{
			get { return shown.Count; }
		}

		private class ManagedPopup : Popup
		{
			public ManagedPopup(PopupModel model, SceneName scene) : base(model, scene)
			{
			}

			public override IEnumerator OnPop()
			{
				shown.Remove(this);
				return base.OnPop();
			}
		}
	}
}
