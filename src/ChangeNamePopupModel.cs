/*
 * Configures the shared single-input popup for renaming the player, allowing only alphanumeric
 * text of Const.MinNickNameLength to 9 characters. SubmitInput posts the name as JSON to
 * "/gamer/nickname". On success it writes the name into the cached Gamer model and calls
 * onSuccess. The handler registered through SetResponseHandler then receives the outcome and any
 * localized error text.
 */
using UnityEngine;
using System;
using BridaFen.MVP;
using ThriftMasterData;
using BridaFen.Supernova.Client;
using BridaFen.Common;

public class ChangeNamePopupModel : SimpleInputPopupModel {
	public Action onSuccess;

	public ChangeNamePopupModel(Action onSuccess) {
		// The retry text doubles as the help message that the controller shows while the typed
		// name fails validation.
		RequirementText = BBLocalization.Get("ui_name_retry", null);
		DefaultTetxt = null;
		TitleText = "\"They call me...\"";
		this.onSuccess = onSuccess;
	}

	// ChangeNamePopupController: its response handler and its submit.
	public void SubscribeOnNameChange(Action<bool, string> handleResponse) {
		SetResponseHandler(handleResponse);
	}

	public void UpdateNickname(string nickname) {
		SubmitInput(nickname);
	}

	public override UnityEngine.UI.InputField.ContentType InputContentType() {
		return UnityEngine.UI.InputField.ContentType.Alphanumeric;
	}

	public override int CharacterLimit {
		get { return 9; }
	}

	public override bool ValidateInput(string inputString) {
		return inputString.Length >= Const.MinNickNameLength && inputString.Length <= CharacterLimit;
	}

	public override void SubmitInput(string input) {
		// Line breaks are removed and the text is percent-escaped, and this escaped value is also
		// what gets stored in Gamer.Nickname below.
		input = Uri.EscapeDataString(input.Replace("\n", string.Empty).Replace("\r", string.Empty));
		string parameter = string.Format("{{\"nickname\" : \"{0}\"}}", input);
		Singleton<BBRequest>.Instance.Post<SupernovaResponseData<SyncResponse>>("/gamer/nickname", parameter, (response) => {
			var success = response.Success;
			string err = string.Empty;
			if(response.Success) {
				var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
				gamer.Nickname = input;

				if(onSuccess != null) {
					onSuccess();
				}
			} else {
				err = BBLocalization.Get("ui_name_retry", null);
				// One specific server error code replaces the generic retry text with the
				// profanity message.
				if(response.ErrorCode == 1003002) {
					err = BBLocalization.Get("ui_name_profanity", null);
				}
			}

			// The handler runs on both outcomes, after onSuccess when the request succeeded.
			if(onResponseReceived != null) {
				onResponseReceived(success, err);
			}
		});
	}
}
