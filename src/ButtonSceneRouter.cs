/*
 * Routes a button press to one of three destinations picked by the serialized navigation type: the
 * friend invitation UI, the guild home scene, or the progress scene of the current main event.
 * Start wires the click listener and hides the button when it targets event progress but no
 * current event exists.
 */
using BridaFen.Common;
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BBButton))]
public class ButtonSceneRouter : MonoBehaviour
{
    public enum NavigationType
    {
        FriendInvite,
        Guild,
        EventProgress
    }

    [SerializeField]
    private NavigationType navType;

    private void Start()
    {
        BBButton button = this.GetComponent<BBButton>();
        button.onClick.AddListener(ButtonClicked);
        // Start runs once, so the button stays visible if the event later disappears;
        // ButtonClicked therefore looks the event up again instead of caching it.
        if (navType == NavigationType.EventProgress && GetCurrentEvent() == null)
        {
            gameObject.SetActive(false);
        }
    }

    private EventStatus.Event GetCurrentEvent()
    {
        var eventStatus = SuperNovaModelManager.Instance.Get<EventStatus>();
        return eventStatus != null ? eventStatus.GetCurrentMainEvent () : null;
    }

    public void ButtonClicked()
    {
        switch (navType)
        {
            case NavigationType.FriendInvite:
                SELLEVANController.OpenInvitationUI();
                break;
            case NavigationType.Guild:
                SceneRouter.ToGuildHomeScene();
                break;
            case NavigationType.EventProgress:
                var evt = GetCurrentEvent();
                // A null event at click time leaves the click with no effect.
                if (evt != null)
                {
                    SceneRouter.ToEventProgressScene(evt, "SD");
                }
                break;
        }
    }
}
