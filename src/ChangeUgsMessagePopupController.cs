/*
 * Fills the field from the stored GamerUgs and gates submit on Const.MinUgsMessageLength, then
 * posts the text as JSON to "/ugs/message", closing on success.
 */
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The message on the player's guild stage (SpSquadSceneController.ShowSetMessagePopup): the
/// current one to edit; submit sends it to the server, which answers the changed GamerUgs.
/// </summary>
public class ChangeUgsMessagePopupController : PopupController<ChangeUgsMessagePopupModel>
{
    [SerializeField]
    private InputField inputField;

    [SerializeField]
    private BBButton submitButton;

    protected override void OnModelChanged()
    {
        GamerUgs ugs = SuperNovaModelManager.Instance.Get<GamerUgs>();
        // With no GamerUgs stored the field starts empty, so submit stays off unless the minimum
        // length is zero.
        inputField.text = ugs == null ? string.Empty : ugs.UgsMessage;
        submitButton.interactable = inputField.text.Length >= Const.MinUgsMessageLength;
        // Each edit reapplies the same length rule that set the initial state.
        inputField.onValueChange.AddListener(text => submitButton.interactable = text.Length >= Const.MinUgsMessageLength);
    }

    public void OnSubmit()
    {
        // Off while the request is pending so a second tap cannot post again; only a failed reply
        // turns it back on.
        submitButton.interactable = false;
        string body = JsonConvert.SerializeObject(new { ugsMessage = inputField.text });
        Singleton<BBRequest>.Instance.Post<SupernovaResponseData<SyncResponse>>("/ugs/message", body, response =>
        {
            if (response.Success)
            {
                Close();
            }
            else
            {
                submitButton.interactable = true;
            }
        });
    }
}
