/*
 * Holds the data for a standard popup, built through static factories. Custom sets every field,
 * and Full wraps Custom with a content builder that adds one text label. The other factories are
 * presets over Full or One with fixed or localized labels, and some attach an application quit as
 * the action. The constructor is protected, so outside subclasses these factories are the only way
 * to create one.
 */
using System;
using UnityEngine;

	/// <summary>
	/// エンジン謹製のポップアップウィンドウ（ `StandardPopup` ）で使用するデータを管理するクラス
	/// </summary>
	/// <remarks>
	/// 表示・挙動は `StandardPopupController` に実装する
	/// </remarks>
	public class StandardPopupDataModel : BridaFen.MVP.PopupModel
	{
		/// <summary>
		/// These fields are filled once by Custom and read by the controller; a null or empty
		/// leftLabel or rightLabel hides that button.
		/// </summary>
		public string title;
		public string message;
		public bool closeButtonEnabled;
		public string leftLabel;
		public string rightLabel;
		public Action leftAction;
		public Action rightAction;
		/// <summary>
		/// A width or height of 0 tells the controller to keep the background's own size.
		/// </summary>
		public int width;
		public int height;

		/// <summary>
		/// Called by the controller with the content container and its default font; whatever this
		/// adds is the popup's body.
		/// </summary>
		public Action<GameObject, Font> buildContent;

		protected StandardPopupDataModel()
		{
			
		}

		// 
		// A message with a left and a right button
		// 
		public static StandardPopupDataModel Full (string title, string message, string leftLabel, Action leftAction, string rightLabel, Action rightAction, bool closeButtonEnabled = false)
		{
			// The lambda captures message and runs only later, when the controller calls
			// buildContent; Full also stores message in the field for other readers.
			var model = Custom (title, (content, font) => 
			{                     // 表示内容のクロージャを定義
				// Expects the content object to carry a UIPanel; the new label is anchored to that
				// panel's transform.
				UIPanel panel = content.GetComponent<UIPanel> ();       // 		コンテンツ内容の定義。文字表示
				UILabel label = content.AddComponent<UILabel> ();
				label.trueTypeFont = font;
				label.text = message;
				label.fontSize = 26;
				label.SetAnchor (panel.transform);
			}, leftLabel, leftAction, rightLabel, rightAction, closeButtonEnabled);
			model.message = message;
			return model;
		}
		
		// 
		// Default [ StandardPopupScene ] is used to custom-build pop-up window.
		// 
		public static StandardPopupDataModel Custom (string title, Action<GameObject, Font> contentInitializer, string leftLabel, Action leftAction, string rightLabel, Action rightAction, bool closeButtonEnabled, int width = 0, int height = 0)
		{
			var model = new StandardPopupDataModel ();
			// Setting scene to StandardPopupScene selects the scene that shows this model.
			model.scene = BridaFen.MVP.SceneName.StandardPopupScene;
			model.title = title;
			model.leftLabel = leftLabel;
			model.leftAction = leftAction;
			model.rightLabel = rightLabel;
			model.rightAction = rightAction;
			model.buildContent = contentInitializer;		// 表示内容のクロージャ定義をセット
			model.width = width;
			model.height = height;
			model.closeButtonEnabled = closeButtonEnabled;

			return model;
		}

		/// <summary>
		/// Presets pass this as the button action, so pressing that button quits the application.
		/// </summary>
		public static void QuitApplication ()
		{
			Application.Quit ();
		}

		// "OK" or "CANCEL"
		public static StandardPopupDataModel CancelOk (string title, string message, Action okAction, Action cancelAction = null)
		{
			// OK is the right button and Cancel the left; with a null cancelAction, Cancel still
			// shows and only closes the popup.
			return Full (title, message, "Cancel", cancelAction, "OK", okAction);
		}

		// "Yes" or "No"
		public static StandardPopupDataModel NoYes (string title, string message, Action yesAction, Action noAction = null)
		{
			// Same layout as CancelOk, but with localized No on the left and Yes on the right.
			return Full (title, message, Localization.instance.Get("ui_no"), noAction, Localization.instance.Get("ui_yes"), yesAction);
		}


		// 
		// Only one button is placed
		// 
		public static StandardPopupDataModel One (string title, string message, string buttonLabel, Action buttonAction, bool closeButtonEnabled = false)
		{
			// Passing a null left label hides the left button, so the single button is centred.
			return Full (title, message, null, null, buttonLabel, buttonAction, closeButtonEnabled);
		}

		// 
		// [ OK ] Button is placed
		// 
		public static StandardPopupDataModel Ok (string title, string message)
		{
			// With a null action, the OK button only closes the popup.
			return Full (title, message, null, null, "OK", null );
		}

		// 
		// [ OK ] Button is placed & specify function when final Action is executed
		// 
		public static StandardPopupDataModel Ok (string title, string message, Action okAction)
		{
			return Full (title, message, null, null, "OK", okAction );
		}
		
		/// <summary>
		/// アセットのダウンロードに失敗した時の処理
		/// </summary>
		/// <param name='onClose'>
		/// OKボタンが押された際に実行される処理
		/// </param>
		public static StandardPopupDataModel DownloadRetry (Action onClose)
		{
			// The wrapping delegate checks for null, so a null onClose still gives a button that
			// just closes.
			return One (Localization.instance.Get("ui_content_download_fail_title"), Localization.instance.Get("ui_content_download_fail_body"), Localization.instance.Get("ui_content_download_fail_button"), delegate {
				if (onClose != null) {
					onClose ();
				}
			});
		}
		
		// 
		// When the connection failed
		// 
		public static StandardPopupDataModel ConnectionError (Action retry)
		{

			// On the splash scene only a retry button is offered; elsewhere quit sits on the left
			// and retry on the right.
			if (BridaFen.MVP.Singleton<BridaFen.MVP.MVPStack>.Instance.CurrentScene == BridaFen.MVP.SceneName.SplashScene) {
				return StandardPopupDataModel.One (Localization.instance.Get("ui_cannot_connect"), Localization.instance.Get("ui_try_again"), Localization.instance.Get("ui_retry"), retry);
			} else {
				return StandardPopupDataModel.Full (Localization.instance.Get("ui_cannot_connect"), Localization.instance.Get("ui_try_again"), Localization.instance.Get("ui_quit"), QuitApplication, Localization.instance.Get("ui_retry"), retry);
			}
		}
		
		// 
		// [OK] Button is placed
		// quit if the [ OK ] is clicked
		//
		public static StandardPopupDataModel ForceRestart ()
		{
			// ForceRestart, SessionExpire and Maintenance all quit the application when OK is
			// pressed.
			return StandardPopupDataModel.Ok (Localization.instance.Get("ui_oops"), Localization.instance.Get("ui_game_restart"), QuitApplication);
		}

		// 
		// When the session has expired
		// 
		public static StandardPopupDataModel SessionExpire ()
		{
			return StandardPopupDataModel.Ok (Localization.instance.Get("ui_session_expired"), Localization.instance.Get("ui_session_expired_restart"), QuitApplication);
		}
		
		/// <summary>
		/// アプリケーションのバイナリをアップデートする必要がある場合の処理
		/// </summary>
		public static StandardPopupDataModel BinaryUpdateRequired (string url)
		{
			// The button opens the given URL and then quits the application.
			return StandardPopupDataModel.One (Localization.instance.Get("ui_new_version"), Localization.instance.Get("ui_improvements"), Localization.instance.Get("ui_update"), delegate {
				Application.OpenURL(url);
				QuitApplication();
			});
		}

		/// <summary>
		/// アプリケーションがメンテナンスモードの場合の処理
		/// </summary>
		public static StandardPopupDataModel Maintenance(string message)
		{
			return StandardPopupDataModel.Ok (Localization.instance.Get("ui_be_right_back"), message, QuitApplication);
		}

		// 
		// When the data is out of sync
		// 
		public static StandardPopupDataModel OutOfSync (Action okAction)
		{
			return StandardPopupDataModel.Ok (Localization.instance.Get("ui_out_of_sync"), Localization.instance.Get("ui_sync_wait"), okAction);
		}
	}
