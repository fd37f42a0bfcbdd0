/*
 * Friend-invite cell that fills its title, body and button labels from localization keys in Start,
 * and opens the invitation UI when its button is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;


using BridaFen.Supernova.Client;

using UnityEngine.UI;

public class FriendInviteCell : MonoBehaviour
{
    [SerializeField]
    private Text inviteTitle;

    [SerializeField]
    private Text inviteBody;

    [SerializeField]
    private Text buttonLabel;

    public void Start()
    {
        inviteTitle.text = BBLocalization.Get("ui_friend_invite_title");
        inviteBody.text = BBLocalization.Get("ui_friend_invite_content");
        buttonLabel.text = BBLocalization.Get("btn_free");
    }

    public void OnFriendshipSigilClicked()
    {
        SELLEVANController.OpenInvitationUI();
    }
}
