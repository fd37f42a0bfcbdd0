/*
 * Drives one on/off switch on the settings screen: the switch graphic slides between two
 * positions, and each change writes the stored preference that matches the item's Type. Depending
 * on the Type, a change also sets sound volume, the notification service or Google Play Games
 * sign-in. Awake must run before SetValid because it captures the two positions. The Toggled event
 * fires only for sound and Social items, while afterToggleCallback hears every change.
 */
using System;
using BridaFen.Common;
using BridaFen.LocalNotifications;
using BridaFen.Supernova.Client;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using BridaFen.MVP;
using LitJson;

public class SettingItem : MonoBehaviour
{
    public enum Type
    {
        SE,
        BGM,
        AllNotifications,
        EnergyNotifications,
        MoraleNotifications,
        VigorNotifications,
        ResearchNotifications,
        PactNotifications,
        Social,
        StrengthenNotification,
    }
    public GameObject switchImage;
    public Vector3 positionDelta;
    Vector3 onPosition;
    Vector3 offPosition;
    public Type type;
    public Action<bool> afterToggleCallback;
    bool isValid;

    /// <summary>
    /// Starts with an empty handler so the event can be raised without a null check.
    /// </summary>
    public event Action Toggled = () => { };


    public void Awake()
    {
        // The knob's placement in the editor becomes the on position, and off is that position
        // plus positionDelta.
        onPosition = switchImage.transform.localPosition;
        offPosition = onPosition + positionDelta;
    }

    public void SetValid(bool isValid)
    {
        this.isValid = isValid;
        switchImage.transform.localPosition = isValid ? onPosition : offPosition;


        switch (type)
        {
            case Type.SE:
                BBPrefs.SaveSEVolume(isValid ? 1f : 0f);
                Toggled();
                break;
            case Type.BGM:
                // Volume is all or nothing: 1 when on and 0 when off, saved and applied to the
                // music at once.
                float volume = isValid ? 1f : 0f;
                BBPrefs.SaveBGMVolume(volume);
                SoundManager.Instance.SetMusicVolume(volume, true);
                Toggled();
                break;
            case Type.AllNotifications:
                BBPrefs.NotificationsEnabled = isValid;
                NotificationService.instance.IsNotificationEnabled = isValid;
                break;
            case Type.EnergyNotifications:
                BBPrefs.EnergyNotificationsEnabled = isValid;
                break;
            case Type.MoraleNotifications:
                BBPrefs.MoraleNotificationEnabled = isValid;
                break;
            case Type.VigorNotifications:
                BBPrefs.VigorNotificationEnabled = isValid;
                break;
            case Type.ResearchNotifications:
                BBPrefs.ResearchNotificationEnabled = isValid;
                break;
            case Type.PactNotifications:
                BBPrefs.PactNotificationEnabled = isValid;
                break;
            case Type.StrengthenNotification:
                BBPrefs.DefeatPopupEnabled = isValid;
                break;
            case Type.Social:
                PlayGamesPlatform.Activate();
                if (isValid)
                {
                    // Sign-in is asynchronous. On failure the item calls itself with false, which
                    // clears the preference and signs out, so Toggled fires once from that nested
                    // call and once more here.
                    PlayGamesPlatform.Instance.Authenticate((success) => {
                        if (success)
                        {
                            Log.Info("GooglePlay Authentication is successful");
                            BBPrefs.SocialEnabled = true;
                        }
                        else
                        {
                            Log.Error("GooglePlay Authentication failed");
                            SetValid(false);
                        }
                        Toggled();
                    });
                }
                else
                {
                    BBPrefs.SocialEnabled = false;
                    PlayGamesPlatform.Instance.SignOut();
                    Toggled();
                }
                break;
        }
        // Runs right after the switch, so for Social it reports the requested value before
        // authentication has answered.
        if (afterToggleCallback != null)
        {
            afterToggleCallback(isValid);
        }
    }

    public void DisplayItem(bool show)
    {
        transform.parent.gameObject.SetActive(show);
    }

    public void ToggleButtonClicked()
    {
        SetValid(!isValid);
    }

}
