/*
 * Runs a popup for changing the nickname. The model supplies the requirement text and a callback
 * for the result. Each edit checks the input length, which turns the submit button on or off and
 * shows or hides the requirement message. Submitting sends the name through the model. On success
 * the popup opens a guidance popup and closes itself; on failure it shows the error.
 */
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ChangeNamePopupController : PopupController<ChangeNamePopupModel>
{
    protected override bool IsBackButtonAllowed {
        get => false;
    }
    
    [SerializeField]
    private BBButton submitButton;
    [SerializeField]
    private InputField inputField;
    [SerializeField]
    private Text message;
    
    private ChangeNamePopupModel model;
    
    protected override void OnModelChanged() {
        model = sceneModel;
        // Submit stays disabled until an edit passes validation.
        submitButton.interactable = false;
        if (model != null) {
            model.SubscribeOnNameChange(OnRequestNameChange);
            message.text = model.RequirementText;
            inputField.onValueChange.AddListener((input) => { 
                var isValid = ValidateInput(input);
                submitButton.interactable = isValid;
                message.text = isValid ? string.Empty : model.RequirementText;
            });
        }
    }

    public void OnSubmit() {
        if(ValidateInput(inputField.text) && model != null) {
            // Disabled before the request so it can't be pressed again while waiting;
            // OnRequestNameChange turns it back on after a failure if the text is still valid.
            submitButton.interactable = false;

            model.UpdateNickname(inputField.text);       
        }
    }

    private bool ValidateInput(string inputString) {
        // Both bounds are inclusive: a 9-character name passes the upper check and a 10-character
        // one fails.
        return inputString.Length>= Const.MinNickNameLength && inputString.Length <= 9;
    }

    private void OnRequestNameChange(bool success, string err) {
        if(success) {
            var popupModel = new GuidancePopupModel("objective_summary", null);
            // The guidance popup is pushed before Close so it is on the stack when this popup
            // leaves.
            MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene));
            Close();
        }
        else {
            message.text = err;
            submitButton.interactable = ValidateInput(inputField.text);
        }
    }
}
