/*
 * Fills the settings screen from stored preferences and links the master notification switch to
 * its sub-switches. The remaining handlers open the legal pages, start an account link or load,
 * push a debug scene or write a log line.
 */
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using UnityEngine;

public class SettingsSceneController : BBView
{
    public SettingItem SEItem;
    public SettingItem BGMItem;
    public SettingItem NotificationItem;
    public SettingItem EnergyNotificationItem;
    public SettingItem MoraleNotificationItem;
    public SettingItem VigorNotificationItem;
    public SettingItem ResearchNotificationItem;
    public SettingItem StrengthenNotificationItem;
    public SettingItem PactNotificationItem;
	private void Start() 
	{
        // SetValid also saves the value it is given, so these calls store the current preferences
        // again.
        SEItem.SetValid(BBPrefs.SEVolume > 0);
        BGMItem.SetValid(BBPrefs.BGMVolume > 0);
        // The callback is wired before the master switch is set, so the sub-items' visibility
        // follows the stored value from the first frame. When the master is off, the callback also
        // writes false to each sub preference, so the reads below then load false.
        NotificationItem.afterToggleCallback = AllNotificationsToggled;
        NotificationItem.SetValid(BBPrefs.NotificationsEnabled);
        EnergyNotificationItem.SetValid(BBPrefs.EnergyNotificationsEnabled);
        MoraleNotificationItem.SetValid(BBPrefs.MoraleNotificationEnabled);
        VigorNotificationItem.SetValid(BBPrefs.VigorNotificationEnabled);
        ResearchNotificationItem.SetValid(BBPrefs.ResearchNotificationEnabled);
        PactNotificationItem.SetValid(BBPrefs.PactNotificationEnabled);
        StrengthenNotificationItem.SetValid(BBPrefs.DefeatPopupEnabled);
    }

    /// <summary>
    /// Shows or hides five of the sub-items and leaves StrengthenNotificationItem alone. Turning
    /// the master off also switches those five off and saves that.
    /// </summary>
    public void AllNotificationsToggled(bool isValid)
    {
        EnergyNotificationItem.DisplayItem(isValid);
        MoraleNotificationItem.DisplayItem(isValid);
        VigorNotificationItem.DisplayItem(isValid);
        ResearchNotificationItem.DisplayItem(isValid);
        PactNotificationItem.DisplayItem(isValid);
        
        if (!isValid)
        {
            EnergyNotificationItem.SetValid(false);
            MoraleNotificationItem.SetValid(false);
            VigorNotificationItem.SetValid(false);
            ResearchNotificationItem.SetValid(false);
            PactNotificationItem.SetValid(false);
        }
    }

    public void OnLinkAccountButtonClick()
    {
        SELLEVANController.LinkAccount();
    }

    public void OnLoadGameButtonClick()
    {
        SELLEVANController.LoadAccount();
    }
    
    public void OnTermsOfUse()
    {
        Application.OpenURL("http://legal.publisher.example/terms");
    }
    
    public void OnPrivacyPolicy()
    {
        Application.OpenURL("http://legal.publisher.example/privacy");
    }

    public void OnDebugClicked()
    {
        MVPStack.Instance.Push(new Scene(SceneName.WebViewDebugScene, null), StackBehaviour.None);
    }

    public void ShowAppleLeaderboard()
    {
        Log.Info("Showing Apple Leaderboard UI");
    }

}
