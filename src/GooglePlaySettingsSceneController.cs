/*
 * Settings screen that shows or hides the service objects according to BBPrefs.SocialEnabled and
 * opens the platform leaderboard and achievement screens through UnityEngine.Social. Start
 * refreshes once, then again on every Toggled event.
 */
using UnityEngine;
using BridaFen.Common;
using BridaFen.MVP;

public class GooglePlaySettingsSceneController : BBView
{
    public SettingItem	SocialLoginItem;
    public  GameObject[] GoogleServiceItems;

    void Start()
    {
        SocialLoginItem.SetValid(BBPrefs.SocialEnabled);
        RefreshSocialItems();

        SocialLoginItem.Toggled += RefreshSocialItems;
    }

    void RefreshSocialItems()
    {
        // Visibility follows BBPrefs.SocialEnabled at call time, not any value carried by the
        // Toggled event.
        foreach (GameObject item in GoogleServiceItems)
	    {
            if (null != item)
                item.SetActive(BBPrefs.SocialEnabled);
	    }
    }

    public void ShowLeaderboard()
    {
        Log.Info("Showing Leaderboard UI");
        UnityEngine.Social.ShowLeaderboardUI();
    }

    public void ShowAchievement()
    {
        Log.Info("Showing Achievement UI");
        UnityEngine.Social.ShowAchievementsUI();
    }

    public void OnDebugClicked()
    {
        MVPStack.Instance.Push(new Scene(SceneName.WebViewDebugScene, null), StackBehaviour.None, null);
    }
}
