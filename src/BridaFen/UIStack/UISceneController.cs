/*
 * Switches to a whole scene for a stack entry. OnPush loads the scene non-additively and then
 * gives the model to a ModelReceiver found in it, and OnPop unloads that receiver. This entry is
 * not modal, so when a non-modal entry above it is popped it reloads its scene and injects the
 * model again.
 */
using System;
using System.Collections;
using UnityEngine;

namespace BridaFen.UIStack {
	/// <summary>
	/// ScreenStackではなく、SceneStackで管理されている ScenceController をインスタンス化する
	/// viewstack.Pushでこのコントローラーを作成することにより、シーンを切り替えることができる
	/// </summary>
	public class UISceneController : UIViewController {
        public Scene Scene { get; private set; }
	    private ModelReceiver modelReceiver;
		
		public UISceneController(Scene scene, object model = null) : base(model) {
			// Rejecting Scene.None here means OnPush's check always passes for instances built by
			// this constructor.
			if (scene == Scene.None) {
				throw new ArgumentException("Invalid scene " + scene);
			}
			this.Scene = scene;
		}

		/// <summary>
		/// スタックがPopされて破棄される時の処理
		/// </summary>
		public override IEnumerator OnPop() {
		    if (modelReceiver != null) modelReceiver.Unload();
		    yield break;
		}
		
		public override IEnumerator OnParentPopped(bool isModal) {
		    // After a modal parent pops, this scene was only overlaid and stays loaded, so it is
		    // reloaded only in the non-modal case.
		    if (!isModal) {
		        yield return GotoScene(Scene);
		        InjectModel();
		    }
		}
		
		public override IEnumerator OnPush() {
		    if (Scene != Scene.None) {
                yield return GotoScene(Scene);
                InjectModel();
		    }
		}

		private AsyncOperation GotoScene(Scene scene) {
			return Application.LoadLevelAsync(scene.ToString());
		}

		private void InjectModel() {
			// If no receiver is found, the model is not delivered and modelReceiver stays null, so
			// OnPop unloads nothing.
			modelReceiver = UnityEngine.Object.FindObjectOfType<ModelReceiver>();
			if (modelReceiver != null) {
                modelReceiver.Controller = this;
                modelReceiver.Load(Model);
			}
		}

		public override bool IsModal {
			get {
				return false;
			}
		}
		
		public override void OnParentPushed(bool isParentModal) {}
	}
}
