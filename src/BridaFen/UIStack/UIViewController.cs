using System.Collections;
using BridaFen.UIStack;

namespace BridaFen.UIStack {
	/// <summary>
	/// Abstract base class of ViewController.
	/// ViewControllerのベースとなるクラス.
	/// </summary>
	public abstract class UIViewController {
		
	    /// <summary>
	    /// The model may be null. UISceneController passes null by default.
	    /// </summary>
	    public UIViewController(object model) {
	        this.Model = model;
	    }

	    /// <summary>
		/// initiatem
		/// スタック生成時に行われる処理
		/// </summary>
		public abstract IEnumerator OnPush();

		/// <summary>
		/// destroy
		/// スタックPop時に行われる処理
		/// </summary>
		public abstract IEnumerator OnPop();
		
		/// <summary>
	    /// 親のスタックがポップされた時の処理
	    /// </summary>
	    /// <param name='isParentModal'>
	    /// 親スタックがモーダルの場合true.
	    /// </param>
		public abstract IEnumerator OnParentPopped(bool isParentModal);
		
		/// <summary>
		/// 親のスタックがプッシュされた時の処理
		/// </summary>
		/// <param name='isParentModal'>
		/// 親スタックがモーダルの場合true.
		/// </param>
		public abstract void OnParentPushed(bool isParentModal);

		/// <summary>
		/// モーダルが表示される際に、背面からの入力操作をできないようにする
		/// </summary>
		public abstract bool IsModal { get; }

	    /// <summary>
	    /// The receiver's Load gets this object unchanged.
	    /// </summary>
	    public object Model { get; set; }
	}
}
