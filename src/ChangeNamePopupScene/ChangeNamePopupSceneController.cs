/*
 * Makes the player pick a nickname before continuing. The back button cannot close the popup, and
 * the submit button is enabled only for 4 to 9 characters. Submitting posts the name as a JSON
 * body to the nickname endpoint. On success the local gamer nickname is updated, a guidance popup
 * is pushed and this popup closes. On failure the button is re-enabled and a message chosen by the
 * server's reason is shown.
 */
using System.Collections;
using BridaFen.SceneTransitionManager;
using BridaFen.Supernova.Client;
using BridaFen.UIStack;

namespace ChangeNamePopupScene
{
	public class ChangeNamePopupSceneController : PopupController
	{
		// This controller is a popup not meant to be dismissed
		protected override bool IsBackButtonAllowed
		{
			get { return false; }
		}

		/// <summary>
		/// Builds a plain popup model pointed at this scene and pushes it onto the UI view stack.
		/// </summary>
		public static void Show()
		{
		    var model = new LegacyPopupModel();
		    model.scene = Scene.ChangeNamePopupScene;
		    UIViewStack.Instance.Push(new UIPopupSceneController(model));
		}

		public BBUIButton    submitButton;
		public UIInput       input;
		public UILabel       message;

		public void Start()
		{
			message.multiLine = false;

		    var gamer = ModelManager.Instance.Get<Gamer>();
			if (gamer != null)
			{
				input.defaultText = string.Empty;
			}

			// Set replaces any delegates already on onChange, so the button state is checked again
			// on every edit.
			EventDelegate.Set(input.onChange, OnInputFinished);

			UpdateButtonStatus();
		}

		private void UpdateButtonStatus() 
		{
			// The length is read from the rendered label text. For example, 4 or 9 characters
			// enable the button, while 3 or 10 disable it.
			submitButton.isEnabled = input.label.text.Length >= 4 && !(input.label.text.Length > 9);
		}

		public void OnInputFinished()
		{
			UpdateButtonStatus();
		}

		public void OnSubmitClicked()
		{
			// The button is disabled at once so a second tap cannot start a second request; only
			// the failure branch turns it back on.
			submitButton.isEnabled = false;
			StartCoroutine(UpdateNickname());
		}
		
		public IEnumerator UpdateNickname()
		{
			if (input.label.text == null)
			{
				// Input can be null from an android glitch
				Close();
				yield break;
			}

			// The UICamera on this object is switched off for the whole request, which blocks
			// further input until the post finishes.
			var uiCamera = GetComponent<UICamera>();
			uiCamera.enabled = false;

			// Backslashes are escaped before quotes so the quote escapes are not doubled. For
			// example, a\"b becomes a\\\"b in the body.
			var paramStr = string.Format("{{\"nickname\" : \"{0}\"}}", input.label.text.Replace("\\", "\\\\").Replace("\"", "\\\""));
			// Line breaks are stripped from both the stored name and the JSON body, so the server
			// and the local gamer get the same value.
			var tempNickName = input.label.text.Replace("\n", string.Empty).Replace("\r", string.Empty);
			paramStr = paramStr.Replace("\n", string.Empty).Replace("\r", string.Empty);

			yield return StartCoroutine(BBRequest.Post<SupernovaResponseData<SyncResponse>> ("/gamer/nickname", paramStr,
				delegate(SupernovaResponseData<SyncResponse> response) {
					if (response.Success) {
						var gamer = ModelManager.Instance.Get<Gamer>();
						gamer.Nickname = tempNickName;

						var model = new GuidancePopupModel("objective_summary");
						UIViewStack.Instance.Push(new UIPopupSceneController(model));
						
						Close();
					} else {
						submitButton.isEnabled = true;
						message.text = Localization.instance.Get( "ui_name_retry" );

						// These checks overwrite the generic retry text, so any reason other than
						// the two known ones keeps the retry message.
						if (response.Reason == "profanity") {
							message.text = Localization.instance.Get( "ui_name_profanity" );
						}

						if (response.Reason == "unique") {
							message.text = Localization.instance.Get("ui_name_unique");
						}
					}
				}
			));
			uiCamera.enabled = true;		
		}
	}
}
