/*
 * Stays alive across scene loads and logs the support SDK's session, rating, notification,
 * conversation, survey and attachment events, each of which arrives as a string. Most handlers log
 * the payload unchanged; the survey handler first parses its JSON into a dictionary.
 */
using UnityEngine;
using HSMiniJSON;
using System.Collections.Generic;

public class HelpShiftDelegateReceiver : MonoBehaviour
{
    private void Awake()
    {
        // Without this call, the receiver would be destroyed on the next scene load.
        DontDestroyOnLoad(gameObject);
    }

    public void helpshiftSessionBegan(string message)
    {
        Debug.Log("HelpShiftController.helpshiftSessionBegan: " + message);
    }

    public void helpshiftSessionEnded(string message)
    {
        Debug.Log("HelpShiftController.helpshiftSessionEnded: " + message);
    }

    public void alertToRateAppAction(string result)
    {
        Debug.Log("HelpShiftController.alertToRateAppAction: " + result);
    }

    /// <summary>
    /// The count arrives as a string and is logged without being parsed.
    /// </summary>
    public void didReceiveNotificationCount(string count)
    {       
        Debug.Log("HelpShiftController.didReceiveNotificationCount: " + count);
    }

    public void didReceiveInAppNotificationCount(string count)
    {       
        Debug.Log("HelpShiftController.didReceiveInAppNotificationCount: " + count);
    }

    public void newConversationStarted(string message)
    {
        Debug.Log("HelpShiftController.newConversationStarted: " + message);
    }

    public void userRepliedToConversation(string newMessage)
    {
        Debug.Log("HelpShiftController.userRepliedToConversation: " + newMessage);
    }

    public void userCompletedCustomerSatisfactionSurvey(string json)
    {
        Dictionary<string, object> dict = (Dictionary<string, object>)Json.Deserialize(json);
        // Dictionary does not override ToString, so this log line shows the type name rather than
        // the survey contents.
        Debug.Log("HelpShiftController.userCompletedCustomerSatisfactionSurvey: " + dict);
    }

    public void displayAttachmentFile(string path)
    {
        Debug.Log("HelpShiftController.displayAttachmentFile: " + path);
    }
}
