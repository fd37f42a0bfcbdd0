/*
 * Runs the first scene's startup. Start begins a reporting transaction, calls Init, then fades the
 * logo in through the Fade coroutine. Init clears notifications, starts reporting, merges built-in
 * error strings into localization, hides the logo, launches Adjust tracking and applies the saved
 * language. Fade holds the splash until an access token exists. It then creates the debug,
 * transition and loading singletons, wires MVPStack events to input blocking and transitions, and
 * replaces the stack with the login scene.
 */
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.LocalNotifications;
using com.adjust.sdk;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Splash Scene controller
/// </summary>
public class SplashSceneController : MonoBehaviour
{
	/// <summary>
	/// Used both as the fade-in duration and as the minimum wait before the token check.
	/// </summary>
	const float AnimationTime = 1f;
	const string languageKey = "PlayerLanguage";
	public static object Timestamp { get; private set; }
	public RawImage logo;
	void Init()
	{
		BridaFen.Common.Singleton.Singleton<NotificationService>.instance.ClearNotifications();
		Reporting.Initialize();
		// Merges English text for connection, session, update and download errors into
		// localization during Init.
		PreloadErrorMessages();
		// A zero-duration cross-fade makes the logo transparent at once.
		logo.CrossFadeAlpha(0f, 0f, true);
		DownloadObb();
		Timestamp = Reporting.GetStart();

		// Tracking launch failures are logged and do not stop startup.
		try
		{
			Adjust.appDidLaunch("YOUR_ADJUST_APP_TOKEN", AdjustUtil.AdjustEnvironment.Production, AdjustUtil.LogLevel.Info, false);
			BB2DeepLink.CheckAndNotifyAdjust();
		}
		catch (System.Exception e)
		{
			Log.Error(e.ToString());
		}

		Singleton<SELLEVANController>.CreateInstance();

		// The value -1 means no saved language, which falls back to English. Any other value is
		// cast to SystemLanguage. The value read, including -1, is written back under the same
		// key.
		var savedLanguage = PlayerPrefs.GetInt(languageKey, -1);
		BBLocalization.CurrentLanguage = savedLanguage >= 0 ? (SystemLanguage)savedLanguage : SystemLanguage.English;
		PlayerPrefs.SetInt(languageKey, savedLanguage);
	}

	void Start()
	{
		Reporting.ReportCrittercismBeginTransaction("SplashScene");

		Init();

		// Sets the renderer alpha to 0.01 just before Fade cross-fades the logo to full opacity.
		logo.canvasRenderer.SetAlpha(0.01f);
		StartCoroutine(Fade());
	}

	void DownloadObb()
	{
	}

	IEnumerator Fade()
	{
		logo.CrossFadeAlpha(1f, AnimationTime, false);

		yield return new WaitForSeconds(AnimationTime);

		while (string.IsNullOrEmpty(SELLEVAN.LCDSDK.GetAccessToken()))
		{
			//for full roudning of splash on slow environment
			yield return 0;
		}
		// The shake-opened debug panel (only where its prefab is in Resources) and the debug
		// console's commands; built here, after the hold, as the singletons below are, so that a
		// restart's teardown of the old singletons (RestartService) does not take them.
		Singleton<DebugManager>.CreateInstance();
		Singleton<BB2DebugCommands>.Instance.AddCommands();
		BBSceneTransition.Color = Color.black;
		Singleton<BBSceneTransition>.CreateInstance();

		// A modal push disables the event system through InputBlocker, tagged with the event
		// string. A modal pop uses the popup variant.
		Singleton<MVPStack>.Instance.OnPushModal += (eventStr) => Singleton<InputBlocker>.Instance.SetEventSystemEnabled(false, eventStr);
		Singleton<MVPStack>.Instance.OnPopModal += () => Singleton<InputBlocker>.Instance.PopupSetEventSystemEnabled(false);

		Singleton<LoadingPopupManager>.CreateInstance();
		Singleton<MVPStack>.Instance.OnLoadingStatusChanged += Singleton<InputBlocker>.Instance.OnSceneLoadingStatusChanged;

		// The scene transition is shown before each stack transition and hidden after it.
		Singleton<MVPStack>.Instance.AddPreTransitionHook(Singleton<BBSceneTransition>.Instance.ShowTransition);
		Singleton<MVPStack>.Instance.AddPostTransitionHook(Singleton<BBSceneTransition>.Instance.HideTransition);

		// Replace swaps the splash out for the login scene. This comes after all singletons and
		// hooks are set up, and only the end-transaction report follows it.
		Singleton<MVPStack>.Instance.Push(new Scene(SceneName.LoginScene), StackBehaviour.Replace);

		Reporting.ReportCrittercismEndTransaction("SplashScene");
	}

	void PreloadErrorMessages()
	{
		var localizationDict = new Dictionary<string, string>();
		//Disconect message
		localizationDict["ui_cannot_connect"] = "Cannot Connect";
		localizationDict["ui_cannot_connect_button"] = "Retry";
		localizationDict["ui_try_again"] = "Would you like to try again?";
		localizationDict["ui_oops"] = "Oops";
		localizationDict["ui_restart"] = "Restart";
		localizationDict["ui_retry"] = "Retry";
		localizationDict["ui_game_restart"] = "Something has gone wrong.  Please restart.";
		localizationDict["ui_ok"] = "OK";
		localizationDict["ui_be_right_back"] = "We'll be right back.";
		localizationDict["ui_session_expired"] = "Session Expired";
		localizationDict["ui_session_expired_restart"] = "Session is expired!  Please restart.";
		localizationDict["ui_new_version"] = "New Version Available";
		localizationDict["ui_improvements"] = "Great improvements are on the way.\n Get the new update to play!";
		localizationDict["ui_update"] = "UPDATE";
		localizationDict["ui_quit"] = "QUIT";
		localizationDict["ui_content_download_fail_title"] = "Download Failed";
		localizationDict["ui_content_download_fail_body"] = "Failed to download content. Please ensure you have a stable connection.";
		localizationDict["ui_content_download_fail_button"] = "Retry";

		BBLocalization.Merge(localizationDict);
	}
}
