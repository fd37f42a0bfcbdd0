/*
 * Lazily created singleton around the Helpshift SDK. Init installs the SDK with keys from
 * HelpshiftConfig and identifies the user, while ShowConversation and ShowFAQs first fetch extra
 * user data from the backend and then open the matching screen with the configuration built from
 * it. The SDK handle is fetched again on every access to Instance.
 */
using System;
using System.Collections.Generic;
using SELLEVAN.Internal.Web;
using UnityEngine;
using SELLEVAN;
using HSMiniJSON;


public class HelpShiftController
{
    protected static HelpShiftController instance;
    private Helpshift.HelpshiftSdk _support;
    /// <summary>
    /// Set only after Init succeeds, and LeaveBreadcrumb does nothing until then.
    /// </summary>
    private bool initialized;

    public static int minAndroidSDKLevel = 15;

    public static HelpShiftController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new HelpShiftController();
            }

            // get support instance
            instance._support = Helpshift.HelpshiftSdk.getInstance();
            return instance;
        }
    }

    public void Init(SELLEVAN.User.User user, string nickname)
    {
        try
        {
            var config = HelpshiftConfig.Instance;
            var apiKey = config.ApiKey;
            var domainName = config.DomainName;
            var installConfig = new Dictionary<string, object>();

            //just for android: enables push notification for in app notifications(replies)
            installConfig.Add("enableInAppNotification", true);

            // Calls go through Instance, so they use the SDK handle the getter has just refreshed.
            Instance._support.install(apiKey, domainName, config.AndroidAppId, installConfig);

            //Sets user identifier(which might be an accountId you use in your app) that enables us to follow up.(can not be null or empty)
            Instance._support.setUserIdentifier(user.userId.ToString());
            //Set the name of the user
            Instance._support.setNameAndEmail(nickname, null);
            // Reached only if every SDK call above succeeded; otherwise the exception is logged
            // and initialized stays false.
            Instance.initialized = true;

        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public void ShowConversation(Action callback)
    {
        // The caller's callback runs once the request has been handled, just before the
        // conversation screen opens, and configId is the map built by HelpShiftCallbackHandler.
        LCDSDK.SELLEVANExecute("GET", "/helpshift/userextradata", null, null, new HelpShiftCallbackHandler(configId =>
        {
            if (callback != null)
                callback();
            Instance._support.showConversation(configId);
        }));
    }

    public void ShowFAQs(Action callback)
    {
        LCDSDK.SELLEVANExecute("GET", "/helpshift/userextradata", null, null, new HelpShiftCallbackHandler(configId =>
        {
            if (callback != null)
                callback();
            Instance._support.showFAQs(configId);
        }));
    }

    public void LeaveBreadcrumb(string sceneName)
    {
        if (!initialized)
        {
            return;
        }
        _support.leaveBreadCrumb("Went to " + sceneName);
    }

    /// <summary>
    /// Reads the count from the SDK handle that Instance last stored, passing false to the SDK
    /// call.
    /// </summary>
    public int GetInAppNotifications()
    {
        int unreadAndClearedNotificationCount = _support.getNotificationCount(false);
        return unreadAndClearedNotificationCount;
    }
}
