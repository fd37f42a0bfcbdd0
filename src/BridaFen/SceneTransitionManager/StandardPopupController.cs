/*
 * Drives a standard popup. When the model arrives, OnModelChanged fills the title, builds the
 * content through the model's buildContent delegate, sizes the background, and shows or hides the
 * close, left and right buttons. Each button handler then closes the popup and runs the model's
 * matching action. The model field is set only in OnModelChanged, so every handler relies on that
 * call having happened first.
 */
using UnityEngine;
using BridaFen.UIStack;

namespace BridaFen.SceneTransitionManager {
	/// <summary>
	/// `StandardPopup` の表示・挙動を司るコントローラー
	/// </summary>
	/// <remarks>
	/// 表示の具体的な内容は `StandardPopupDataModel` に記述する
	/// </remarks>
	public class StandardPopupController : BridaFen.MVP.PopupController<StandardPopupDataModel> {
		public UILabel title;
		public GameObject contentContainer;
		public GameObject closeButton;		
		public GameObject leftButton;
		public UILabel leftLabel;
		public GameObject rightButton;
		public UILabel rightLabel;
		public Transform frameRoot;
		public UISprite overlay;
		public UISprite background;

		// 表示内容の構築時にラベルへ渡すフォント
		public Font defaultFont;

		/// <summary>
		/// 表示に使用するデータを格納しておくモデル
		/// </summary>
		protected StandardPopupDataModel model;
		
		/// <summary>
		/// ポップアップのアニメーション時間（秒）
		/// </summary>
		public float animationTime = 0.2f;
		
		protected override void OnModelChanged() {
			model = sceneModel;

			title.text = model.title;
			model.buildContent(contentContainer, defaultFont);
			// A width or height of 0 keeps the background's own size. Full passes no size, so
			// Custom's defaults of 0 leave both values as they are.
			if (model.width != 0)
				background.width = model.width;

			if (model.height != 0)
				background.height = model.height;


			closeButton.SetActive(model.closeButtonEnabled);
			leftLabel.text = model.leftLabel;
			rightLabel.text = model.rightLabel;

			// With no left label the left button is hidden and the right button moves to x = 0,
			// which centres it while keeping its y and z.
			if (string.IsNullOrEmpty (model.leftLabel))
			{
				leftButton.SetActive (false);
				rightButton.transform.localPosition = new Vector3 (0, rightButton.transform.localPosition.y, rightButton.transform.localPosition.z);
			}

			// A null or empty right label hides the right button; with both labels empty, only the
			// close button, if enabled, remains.
			if (string.IsNullOrEmpty (model.rightLabel))
				rightButton.SetActive (false);
		}

		
		/// <summary>
		/// 左ボタンが押された時の処理
		/// </summary>
		public virtual void OnLeftButton() {
			// ボタンが表示されていない場合何もしない
			if (!leftButton.activeSelf)
				return;
			
			// Close is asked for before the action runs, so an action that shows another popup
			// does so after this one has started closing.
			Close();
			
			if(model.leftAction != null) {				
				model.leftAction();
			}		
		}
		
		/// <summary>
		/// 右ボタンが押された時の処理
		/// </summary>
		public virtual void OnRightButton() {
			Close();
			
			if(model.rightAction != null) {				
				model.rightAction();
			}
		}

		/// <summary>
		/// 閉じるボタンが押された時の処理
		/// </summary>
		public virtual void OnDismissButton() {
			Close();
		}
		
		/// <summary>
		/// ハードウェアバックボタン入力時の処理
		/// </summary>
		public override void OnBackButton() {

			// Back mirrors the visible controls in this order: close if the close button is on,
			// else the left button if shown, else the right button only when it has an action, and
			// otherwise just close.
			if (model.closeButtonEnabled) {
				Close ();
				return;
			}
			
			if (leftButton.activeSelf) {
				OnLeftButton ();
				return;
			}
			
			if (model.rightAction != null) {
				OnRightButton ();
				return;
			}
			
			Close ();
		}
	}
}
