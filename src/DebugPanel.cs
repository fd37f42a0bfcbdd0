/*
 * Hidden developer panel that a device shake toggles once the player is logged in. Start builds
 * one button per entry of a fixed title-and-action table and stores each created button on its
 * entry, which ShowPanel later reads to reset interactivity. Update runs a low-pass filter over
 * the accelerometer and treats a large deviation from the filtered value as a shake, allowing at
 * most one toggle per second. The actions post debug commands to the game server and then restart,
 * or push mock notification, bracket, collection, screenshot and restart-prompt screens, and then
 * hide the panel.
 */
using BridaFen;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using BridaFen.TournamentModule.Model;
using System;
using System.Collections.Generic;
using ThriftMasterData;
using UnityEngine;
using UnityEngine.UI;
using BridaFen.Common;
using TournamentRound = BridaFen.TournamentModule.Model.TournamentRound;

public class DebugPanel : MonoBehaviour
{
    private const float accelerometerUpdateInterval = 1.0F / 60.0F;
    private const float lowPassKernelWidthInSeconds = 1.0F;
    private float shakeDetectionThreshold = 2.0F;
    /// <summary>
    /// Minimum seconds between two toggles, so one shaking motion that stays above the threshold
    /// over several frames flips the panel only once.
    /// </summary>
    private const float shakeDetectionDelay = 1.0f;

    [SerializeField]
    private VerticalLayoutGroup layoutGroup;

    [SerializeField]
    private GameObject debugButtonPrefab;

    [SerializeField]
    private CanvasGroup canvasGroup;

    [SerializeField]
    private Canvas canvas;

    private float lowPassFilterFactor;

    private Vector3 lowPassValue = Vector3.zero;
    private Vector3 acceleration;
    private Vector3 deltaAcceleration;

    private float lastShakeTime;

    private DebugButtonDesc[] buttonDescs;

    void Start()
    {
        // Squared once because Update compares it with sqrMagnitude: 2.0 becomes 4.0, so a
        // deviation of length 2 or more counts as a shake.
        shakeDetectionThreshold *= shakeDetectionThreshold;
        // Seeding with the current reading keeps the first frames from treating the whole resting
        // reading as a sudden change.
        lowPassValue = Input.acceleration;
        // Each frame the filtered value moves 1/60 of the way toward the current reading, so it
        // follows slow changes and lags behind sudden ones.
        lowPassFilterFactor = accelerometerUpdateInterval;

        // Index 0 must stay Skip Tutorial, because ShowPanel disables buttonDescs[0] by position
        // once the tutorial is complete.
        buttonDescs = new DebugButtonDesc[]
        {
            new DebugButtonDesc("Skip Tutorial", OnSkipTutorialClick),
            new DebugButtonDesc("Reset User", onResetUser),
            new DebugButtonDesc("Notification Test", OnTestNotificationClick),
            new DebugButtonDesc("Brackets Test", OnTestBracketsClick),
            new DebugButtonDesc("Collection Test", OnShowCollectionClick),
            new DebugButtonDesc("Take News ScreenShot", TakeNewsScreenShot),
            new DebugButtonDesc("Prompt Restart", OnPromptRestartClick)
        };

        foreach (DebugButtonDesc desc in buttonDescs)
        {
            GameObject go = Instantiate(debugButtonPrefab);
            BBButton button = go.GetComponent<BBButton>();
            Text title = button.GetComponentInChildren<Text>();
            title.text = desc.Title;
            // Copied into a local so that each listener invokes its own entry's action.
            System.Action captured = desc.Action;
            button.onClick.AddListener(() =>
            {
                captured();
            });
            go.transform.SetParent(layoutGroup.gameObject.transform);
            go.transform.localPosition = Vector3.zero;
            // Stored so ShowPanel can reach the button later; until this runs Button is null, so
            // ShowPanel must not be called before Start.
            desc.Button = button;
        }
    }

    void Update()
    {
        // Before login the filter is not updated and shakes are ignored, so the panel cannot open.
        if (!LoginSceneController.IsLoggedIn)
        {
            return;
        }
        acceleration = Input.acceleration;
        // Example: with the filtered value at (0,0,-1) and a reading of (2,0,-1), the filter moves
        // to about (0.033,0,-1), the delta is about (1.97,0,0) and its squared length is about
        // 3.87, just under 4, so there is no toggle.
        lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
        deltaAcceleration = acceleration - lowPassValue;
        // Both conditions must hold: the squared deviation must reach the squared threshold, and
        // more than one second must have passed since the last toggle.
        if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold && Time.time - lastShakeTime > shakeDetectionDelay)
        {
            lastShakeTime = Time.time;
            ToggerPanel();
        }
    }

    private void Restart()
    {
        // Undoes the lock that OnSkipTutorialClick sets while its second request is in flight.
        canvasGroup.interactable = true;
        ShowPanel(false);
        RestartService.Restart();
    }

    private void OnSkipTutorialClick()
    {
        // Two requests run in sequence: the tutorial-complete command, then, in its callback, the
        // progress request for world 1; the canvas group stays non-interactable until the second
        // reply arrives and Restart runs.
        SendCommand("/debug/gamer/tutorial/complete", () => {
            canvasGroup.interactable = false;
            // Doubled braces are literal braces in string.Format, so a gamer id of 42 yields
            // {"gamerId":42, "worldId":1}.
            string request = string.Format("{{\"gamerId\":{0}, \"worldId\":{1}}}", SuperNovaModelManager.Instance.Get<Gamer>().Id, 1);
            SupernovaRequest.Post<SupernovaResponse>("/debug/gamer/progress/make_all", request, (response) => {
                Restart();
            });
        });
    }

    private void onResetUser()
    {
        SendCommand("/debug/gamer/reset", () => {
            Restart();
        });
    }

    public void OnTestNotificationClick()
    {
        string guid = Guid.NewGuid().ToString();
        // Activation is 5 after now and expiry 60*60+5 = 3605 after now, both in the units
        // DateToUnix returns, which leaves 3600 between them.
        long utcNow = DateTime.UtcNow.DateToUnix();
        BBNotificationFactory.CreateRedirectNotification(
            id: guid,
            source: "client_mock",
            type: "redirect",
            title:  "Free Gacha",
            message: "Free Characters",
            activeTime: utcNow + 5L, 
            expirationTime: utcNow + (60L * 60L) + 5L,
            regionId: 1,
            redirectType: Const.RedirectType.Scene,
            destinationName: "GachaScene",
            priority: 1,
            gachaId: 0);

        ShowPanel(false);
    }

    public void OnTestBracketsClick()
    {
        // All times are mocks relative to the local clock: now is one hour ahead, end two hours
        // ahead, and start is end plus 30 minutes, which is 150 minutes ahead.
        DateTime now = DateTime.Now.AddHours(1);
        DateTime end = now.AddHours(1);
        DateTime start = end.AddMinutes(30);

        TournamentMatch challenge = new TournamentMatch("1", now, start, null, null, new List<TournamentUser>()
        {
          new TournamentUser(1, "YOU", string.Empty),
          new TournamentUser(2, "MOCK-PLAYER-2", string.Empty)
        });

        TournamentMatch challenge1 = new TournamentMatch("2", now, start, null, null, new List<TournamentUser>()
        {
          new TournamentUser(3, "MOCK-PLAYER-3", string.Empty),
          new TournamentUser(4, "MOCK-PLAYER-4", string.Empty)
        });

        TournamentMatch challenge2 = new TournamentMatch("3", now, start, null, null, new List<TournamentUser>()
        {
          new TournamentUser(5, "MOCK-PLAYER-5", string.Empty),
          new TournamentUser(6, "MOCK-PLAYER-6", string.Empty)
        });

        TournamentMatch challenge3 = new TournamentMatch("4", now, start, null, null, new List<TournamentUser>()
        {
          new TournamentUser(7, "MOCK-PLAYER-7", string.Empty),
          new TournamentUser(8, "MOCK-PLAYER-8", string.Empty)
        });

        // The last argument nests earlier matches: 1 and 2 feed match 5, 3 and 4 feed 6, and 5 and
        // 6 feed 7. That gives eight mock players over three levels, each level one hour later.
        TournamentMatch grandFinalMatch1 = new TournamentMatch("5", now.AddHours(1), start.AddHours(1), null, null, null, null, null,
            new List<TournamentMatch>() { challenge, challenge1 });

        TournamentMatch grandFinalMatch2 = new TournamentMatch("6", now.AddHours(1), start.AddHours(1), null, null, null, null, null,
            new List<TournamentMatch>() { challenge2, challenge3 });

        TournamentMatch grandFinal = new TournamentMatch("7", now.AddHours(2), start.AddHours(2), null, null, null, null, null,
            new List<TournamentMatch>() { grandFinalMatch1, grandFinalMatch2 });

        // Match 8 has no users and no nested matches, and it is passed to the bracket next to
        // match 7.
        TournamentMatch final = new TournamentMatch("8", now.AddHours(2), start.AddHours(2));

        var bracket = new TournamentBracket("1", grandFinal, final);

        TournamentRound round = new TournamentRound("1", 1, now, now.AddDays(1), now.AddDays(1), bracket);

        TournamentBracketZone bracketZone = new TournamentBracketZone("1", now, new List<TournamentRound>() { round });

        List<TournamentBracketZone> bracketZones = new List<TournamentBracketZone>
        {
            bracketZone
        };

        TournamentBracketSceneModel model = new TournamentBracketSceneModel(bracketZones[0], "Hacky");

        // Pushes the bracket scene with the mock zone, so no server data is needed.
        MVPStack.Instance.Push(new Scene(SceneName.TournamentBracketScene, model));

        ShowPanel(false);
    }

    private void OnShowCollectionClick()
    {
        ShowPanel(false);
        SceneRouter.ToCharacterCollection();
    }

    private void SendCommand(string path, Action onComplete)
    {
        // Every command body carries only the current gamer id; the response is not inspected, so
        // onComplete runs whenever the reply callback fires.
        string request = string.Format("{{\"gamerId\":{0}}}", SuperNovaModelManager.Instance.Get<Gamer>().Id);
        SupernovaRequest.Post<SupernovaResponse>(path, request, (response) => {
            onComplete();
        });
    }

    private void ToggerPanel()
    {
        // The canvas's current active-and-enabled state is the only record of whether the panel is
        // shown.
        ShowPanel(!canvas.isActiveAndEnabled);
    }

    private void ShowPanel(bool show)
    {
        canvas.enabled = show;
        // Showing resets every button to interactable; the line after this block runs for both
        // show and hide.
        if (show)
        {
            foreach (DebugButtonDesc desc in buttonDescs)
            {
                desc.Button.interactable = true;
            }
        }
        // &= can only clear the flag: with the tutorial complete, a show sets it true and this
        // line sets it back to false.
        buttonDescs[0].Button.interactable &= !TutorialController.IsTutorialComplete;
    }

    private class DebugButtonDesc
    {
        public string Title;
        public Action Action;
        public BBButton Button;

        public DebugButtonDesc(string title, Action action)
        {
            this.Title = title;
            this.Action = action;
            this.Button = null;
        }
    }

    private void TakeNewsScreenShot()
    {
        ShowPanel(false);

        // The screenshot is taken by the news scene's controller, so one must be loaded; otherwise
        // an OK popup explains why nothing happened.
        NewsAssetBundleSceneController newsSceneController = FindObjectOfType<NewsAssetBundleSceneController>();

        if (newsSceneController == null)
        {
            StandardPopupDataModel popupDataModel = StandardPopupDataModel.Ok("Unable to take screenshot", "Unable to take screenshot because there is no news scene loaded");
            Singleton<MVPStack>.Instance.Push(new Popup(popupDataModel, popupDataModel.scene, true));

            return;
        }

        newsSceneController.TakeSceneScreenShot();
    }

    private void OnPromptRestartClick()
    {
        StandardPopupDataModel popupDataModel = StandardPopupDataModel.ForceRestart();
        Singleton<MVPStack>.Instance.Push(new Popup(popupDataModel, popupDataModel.scene, true));

        ShowPanel(false);
    }
}
