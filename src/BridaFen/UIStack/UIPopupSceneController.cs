/*
 * Shows a popup scene on top of the current one. OnPush records the existing ModelReceivers, loads
 * the scene additively, and hands the model to the first new receiver that accepts it. OnPop
 * unloads that receiver. The static isPushing flag is shared by all instances, and OnPop waits for
 * it to clear before unloading. When a modal parent is pushed over or popped off this entry, the
 * receiver's GameObject is hidden or shown again.
 */
using System.Collections;
using System.Diagnostics;
using UnityEngine;

namespace BridaFen.UIStack {
	/// <summary>
	/// ScreenStackではなく、SceneStackで管理されている ScenceController をインスタンス化する
	/// viewstack.Pushでこのコントローラーを作成することにより、StandardPopupSceneを表示することができる
	/// </summary>
	public class UIPopupSceneController : UIViewController {
		private static bool isPushing;
		
		private ModelReceiver receiver;
		private Scene scene;

	    public UIPopupSceneController(object model, Scene scene = Scene.StandardPopupScene) : base(model) {
			this.scene = scene;
		}

		public override IEnumerator OnPop() {
			while (isPushing) {
				yield return 0;
			}

			if (receiver != null) receiver.Unload();
		}
		
		public override System.Collections.IEnumerator OnPush() {
			// The additive load keeps the current scene underneath, and the popup scene's objects
			// join it.
			// The receiver takes its model as soon as the level is loaded, before its Start.
			ModelReceiver[] before = Object.FindObjectsOfType(typeof(ModelReceiver)) as ModelReceiver[];
			AsyncOperation load = Application.LoadLevelAdditiveAsync(scene.ToString());
			load.completed += op => {
				// A receiver that existed before the load is skipped, so only objects from the
				// popup scene can take the model; the first one that also accepts it wins.
				foreach (ModelReceiver r in Object.FindObjectsOfType(typeof(ModelReceiver)) as ModelReceiver[]) {
					bool isNew = IsNew(r, before);
					if (r.CanCreateReceiver(Model) && isNew) {
						// isPushing is true only while Load runs, so an OnPop arriving then yields
						// frame by frame until the receiver has its model.
						isPushing = true;
						receiver = r;
						receiver.Controller = this;
						receiver.Load(Model);
						isPushing = false;
						break;
					}
				}
			};
			yield return load;

			// ポップアップの時背面のScreenをdisableにする
			if (IsModal) {
				foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject))) {
					foreach (ModelReceiver r in Object.FindObjectsOfType(typeof(ModelReceiver))) {
						if (IsNew(r, Object.FindObjectsOfType(typeof(ModelReceiver)) as ModelReceiver[])) {
							r.gameObject.SetActive(false);	
						}
					}
				}
			}
						
			Trace.TraceInformation(receiver == null ? "Receiver was null!" : "Receiver :" + receiver.name);
		}
		
		/// <summary>
		/// The receiver is hidden only when a modal parent is pushed over it; OnParentPopped shows
		/// it again under the same condition.
		/// </summary>
		public override void OnParentPushed( bool isParentModal ) {
			if (isParentModal && receiver != null) {
				receiver.gameObject.SetActive(false);
			}
		}
		
		public override IEnumerator OnParentPopped( bool isParentModal ) {
			if (isParentModal && receiver != null) {
				receiver.gameObject.SetActive(true);
			}
			yield break;
		}
		
		public override bool IsModal
		{
			get
			{
				return true;
			}
		}
		
		/// <summary>
		/// Compares by reference and returns true when the receiver is absent from the array; an
		/// empty array gives true.
		/// </summary>
		bool IsNew(ModelReceiver receiver, ModelReceiver[] receivers) {
			foreach (ModelReceiver r in receivers) {
				if (r == receiver) return false;
			}
			return true;
		}
	
	}
}
