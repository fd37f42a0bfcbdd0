/*
 * A generic view for one text field, with all rules supplied by its model. It registers
 * HandleResponse with the model and checks every edit to enable submit and show or clear the help
 * text. Submit stays disabled while a request is pending. On success the popup closes; on failure
 * it shows the error and re-enables submit if the current text is valid.
 */
using UnityEngine;
using BridaFen.MVP;
using UnityEngine.UI;

public class SimpleInputPopupController : PopupController<SimpleInputPopupModel> {

	[SerializeField] protected BBButton submitButton;
	[SerializeField] protected InputField inputField;
	[SerializeField] protected Text helpMessage;
	[SerializeField] protected Text titleMessage;

	protected SimpleInputPopupModel model;

	protected override bool IsBackButtonAllowed {
		get { return model.IsBackButtonAllowed; }
	}

	protected override void OnModelChanged() {
		this.model = this.sceneModel;
		// Submit starts disabled until an edit passes validation.
		submitButton.interactable = false;

		if(model != null) {
			model.SetResponseHandler(HandleResponse);
			helpMessage.text = model.RequirementText;
			titleMessage.text = model.TitleText;
			inputField.characterLimit = model.CharacterLimit;

			inputField.onValueChange.AddListener(delegate(string input) {
				bool isValid = model.ValidateInput(input);
				submitButton.interactable = isValid;

				helpMessage.text = (isValid ? string.Empty : model.RequirementText);
			});

			if(!string.IsNullOrEmpty(model.DefaultTetxt)) {
				inputField.text = model.DefaultTetxt;
			}

			inputField.contentType = model.InputContentType();
		}
	}

	public void OnSubmit() {
		string input = inputField.text;

		if(model != null && model.ValidateInput(input)) {
			// Submit is disabled after sending, so the same input cannot be sent again before
			// HandleResponse runs.
			submitButton.interactable = false;
			model.SubmitInput(input);
		}
	}

	private void HandleResponse(bool success, string err) {
		if(success) {
			Close();
		} else {
			helpMessage.text = err;
			if(model != null) {
				// After an error, the button's state follows the current text rather than being
				// re-enabled unconditionally.
				submitButton.interactable = model.ValidateInput(inputField.text);
			}
		}
	}
}
