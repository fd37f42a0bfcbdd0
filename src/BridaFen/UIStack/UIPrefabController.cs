using UnityEngine;
using System.Collections;

/// <summary>
/// 単一Sceneで動作するPrefabをインスタンス化するクラス
/// UIPrefabController.prefabにアタッチしたPrefabをロードする
/// 
/// （例）CharacterModalの画面をとだす
/// 
///  public void OnButton() {
///  	UIViewStack.Instance.Push(new UIPrefabController(Resources.Load("Prefabs/Lobby/CharacterModal"), model));
///  }
/// 
/// </summary>
namespace BridaFen.UIStack {
	public class UIPrefabController : UIViewController {
		
		private Object prefab;
		private GameObject instance;
		
		public UIPrefabController(Object prefab, object model):base(model) {
			this.prefab = prefab;
		}
		
		/// <summary>
		/// プッシュされて初期化された時の処理
		/// </summary>
		public override IEnumerator OnPush() {
			// A prefab that is not a GameObject gives null. The controller then holds no instance
			// and OnPop has nothing to destroy.
			GameObject o = Object.Instantiate(prefab) as GameObject;
			if (o == null) {
				System.Diagnostics.Trace.TraceWarning("UIPrefabController could not instantiate game object");
				yield break;
			}
			instance = o;
		}
		
		/// <summary>
		/// スタックがPopされて破棄される時の処理
		/// </summary>
		public override IEnumerator OnPop() {
			if (instance != null) {				
				Object.Destroy(instance);
			}
			yield break;
		}
		
		/// <summary>
		/// OnParentPushed destroyed the instance, so closing a modal above builds a fresh one and
		/// any state in the old one is lost.
		/// </summary>
		public override System.Collections.IEnumerator OnParentPopped( bool isParentModal ) {
			if (isParentModal) {
				return OnPush();
			}
			
			// When the parent was not modal, the caller receives an empty enumerator.
			return new object[0].GetEnumerator();
		}
		
		/// <summary>
		/// A modal above destroys the instance outright instead of hiding it.
		/// </summary>
		public override void OnParentPushed(bool isParentModal) {
			if (isParentModal && instance != null) {
				Object.Destroy(instance);
			}
		}
		
		public override bool IsModal {
			get {
				return true;
			}
		}
	}
}
