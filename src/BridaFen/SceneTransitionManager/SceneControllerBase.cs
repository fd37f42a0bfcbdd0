using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BridaFen.UIStack;
using BridaFen.MVP;
using System;

namespace BridaFen.SceneTransitionManager {
	/// <summary>
	/// 全Sceneの基底クラス
	/// ViewControllerとして使用する
	/// </summary>
	public abstract class SceneControllerBase: ModelReceiver
	{
		/// <summary>
		/// sceneの情報を持つモデル
		/// </summary>
		protected SceneModel sceneModel;

		/// <summary>
		/// ポップアップかどうか
		/// </summary>
		protected bool isPopup = false;
		
		/// <summary>
		/// モデルに変更があった際に呼ばれるImplicitDelegate
		/// </summary>
		protected event Action OnModelChanged;
		
		
		/// <summary>
		/// システムハードウェアバックボタン入力時の処理
		/// チュートリアル完了後、PopViewControllerで戻る
		/// 戻る先がない場合は終了確認ダイアログを表示する
		/// </summary>
		public virtual void OnBackButton() {
			// Back input does nothing at all until the tutorial is complete: it neither pops nor
			// offers to quit.
			if (!TutorialController.IsTutorialComplete) {
				return;
			}
			
			// The quit confirmation appears only when Pop returns null.
			if (MVPStack.Instance.Depth <= 1 || MVPStack.Instance.Pop() == null) {
				ConfirmQuitApplication ();
			}
		}
		
		
		/// <summary>
		/// Quit時に確認ダイアログを呼び出す
		/// </summary>
		public static void ConfirmQuitApplication ()
		{
			// QuitPopupの表示
			StandardPopupDataModel popupModel = StandardPopupDataModel.CancelOk (Localization.instance.Get ("ui_quit"), Localization.instance.Get ("ui_really_quit"), () => {
				Quit ();
			});
			// The popup is shown in the scene held by the model. For every factory-built popup
			// that is StandardPopupScene.
			PopupManager.Show (popupModel);
		}
		
		/// <summary>
		/// Quitが押された時に実行される処理
		/// </summary>
		public static void Quit()
		{
			Application.Quit();
		}
		
		/// <summary>
		/// システムハードウェアホームボタン入力時の処理
		/// </summary>
		public virtual void OnHomeButton() {
			// すでにモーダルが開いているとき何もしない
			if (!MVPStack.Instance.Peek().IsModal) {
				// The home scene replaces the whole stack, so back input from home has nothing to
				// pop.
				MVPStack.Instance.Push(
					new BridaFen.MVP.Scene(SceneName.HomeScene),
					behaviour: BridaFen.MVP.StackBehaviour.ReplaceAll
				);
			}
		}
		
		/// <summary>
		/// sceneが読み込まれた時に呼ばれるメソッド
		/// Initializeは継承クラスで定義する
		/// </summary>
		public virtual void Awake() {
			// The handler is added in Awake. A subclass that overrides Awake without calling the
			// base never receives SceneController_OnModelChanged.
			OnModelChanged += new Action(SceneController_OnModelChanged);
			if(Initialize != null) {
				Initialize();
			}
		}
		
		/// <summary>
		/// sceneが読み込まれたときに初期化を行うメソッド
		/// 継承クラスでデリゲートを記述する
		/// </summary>
		protected abstract Action Initialize { get; }
		
		
		/// <summary>
		/// Called once the scene has come in and holds its model.
		/// </summary>
		public virtual void OnEndTransitionIn() {
		}

		/// <summary>
		/// Called before this scene is left, with how it is left.
		/// </summary>
		public virtual void OnPrepareTransitionOut(SceneTransitionManager.Type type) {
		}

		/// <summary>
		/// モデルが読み込まれた際に呼ばれるメソッド
		/// </summary>
		protected virtual void SceneController_OnModelChanged() {
		}
		
		/// <summary>
		/// モデルを保持し、OnModelChangedを呼び出す
		/// </summary>
		public override void Load(object model) {
			// With `as`, a model that is not a SceneModel leaves sceneModel null, and subscribers
			// are still notified.
			sceneModel = model as SceneModel;
			if(OnModelChanged != null) {
				OnModelChanged();
			}
		}
		
		/// <summary>
		/// This is set to null once WaitForLoadingToFinish runs. Coroutines started later still run
		/// but are no longer awaited.
		/// </summary>
		List<Coroutine> waitingToLoad = new List<Coroutine>();
		
		/// <summary>
		/// 指定されたコルーチンを開始し、処理が終了するのを待つように登録する
		/// </summary>
		public void StartLoading(IEnumerator theCoroutine) {
			Coroutine myCoroutine = StartCoroutine(theCoroutine);
			if(waitingToLoad != null) {
				waitingToLoad.Add(myCoroutine);
			}
		}
		
		/// <summary>
		/// StartLoadingで指定されたコルーチンの処理の終了を待つ
		/// </summary>
		IEnumerator WaitForLoadingToFinish() {
			if(waitingToLoad == null)
				yield break;
			
			// The list is copied, then dropped, so the wait happens only once per instance.
			Coroutine[] waitList = waitingToLoad.ToArray();
			waitingToLoad.Clear();
			waitingToLoad = null;
			foreach(Coroutine c in waitList) {
				yield return c;
			}
		}

		/// <summary>
		/// 現在のすべてのSceneControllerに対しメッセージを送る
		/// なるべく使用しないほうがよい
		/// </summary>
		public static void Broadcast(string methodName, object parameter) {
			// This scans every loaded object, and BroadcastMessage also reaches children.
			// DontRequireReceiver suppresses errors where no method matches.
			SceneControllerBase[] scenes = FindObjectsOfType(typeof(SceneControllerBase)) as SceneControllerBase[];
			foreach(SceneControllerBase scene in scenes) {
				scene.BroadcastMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		/// <summary>
		/// 現在のすべてのSceneControllerに対しメッセージを送る
		/// なるべく使用しないほうがよい
		/// </summary>
		public static void Broadcast(string methodName) {
			SceneControllerBase[] scenes = FindObjectsOfType(typeof(SceneControllerBase)) as SceneControllerBase[];
			foreach(SceneControllerBase scene in scenes) {
				scene.BroadcastMessage(methodName, SendMessageOptions.DontRequireReceiver);
			}
		}

		/// <summary>
		/// Any model is accepted, so the first scene controller found takes it.
		/// </summary>
		public override bool CanCreateReceiver(object model)
		{
			return true;
		}
	}
}
