/*
 * Links the player's game account to Facebook. The upgrade button shows a blocker, initializes the
 * Facebook SDK, logs in, and then posts the access token to the server's connect endpoint. The
 * server's reply decides which notice, if any, appears. A failed login hides the blocker and shows
 * an error popup instead.
 */
using UnityEngine;
using BridaFen.SceneTransitionManager;
using System;
using BridaFen.Supernova.Client;
using BridaFen.Supernova;
using System.Diagnostics;

public class UpgradeFacebookDataModel : PopupController.Model
{
    public UpgradeFacebookDataModel() : base()
    {
        scene = SceneRegistry.Scene.UpgradeFacebookScene;
    }
}

public class UpgradeFacebookPopupController : PopupController {

    public UISprite overlay;
    public GameObject blocker;
    public float animationTime = 0.2f;

    public virtual void Start() {
        Singleton<SoundManager>.Instance.PlayMusic(SoundManager.BGM.Main);   
    }

    public virtual void OnDismissButton() {
        Close();
    }

    public void OnFacebookUpgrade() {

        // The blocker stays up through SDK init, login and the server request; only the
        // login-failure path switches it off again.
        blocker.SetActive(true);

        FB.Init(OnInitComplete, OnHideUnity);
    }



    void OnInitComplete() {
        FacebookController.Login(OnFBLoginSuccessful, OnFBLoginFail);
    }

    void OnHideUnity(bool isGameShown) {    
        Trace.TraceInformation("Is game showing? " + isGameShown);
    }

    void OnFBLoginSuccessful() {
        var url = "/fb/connect";
        // The doubled braces are escapes for string.Format, so the body becomes a one-field JSON
        // object holding the token.
        var body = string.Format("{{\"fbtoken\" : \"{0}\"}}", FB.AccessToken);
        StartCoroutine((
            BBRequest.Post<SupernovaResponseData<FBConnectResponse>>(url, body, result => {
                // The popup closes as soon as any reply arrives, before any follow-up notice is
                // shown.
                Close();

                System.Action action = delegate() {
                    Close();
                };

                // This error code is reported to the player as an account already linked
                // elsewhere.
                if (result.ErrorCode == 1015001) {
                    var data = StandardPopupDataModel.Ok("Account already linked", "You have already linked your Facebook account with another game account");
                    data.rightAction = action;
                    PopupManager.Show(data);
                } else if (result.Result.FirstConnected) {
                    var data = StandardPopupDataModel.Ok("Connect Successful", "You received a gift. Check your Inbox!");
                    data.rightAction = action;
                    PopupManager.Show(data);
                } else {
                    action();
                }
            })
        ));
    }

    void OnFBLoginFail() {
        Trace.TraceInformation("OnFBLoginFail");
        blocker.SetActive(false);
        PopupManager.Show(StandardPopupDataModel.Ok("Error", "Failed to login Facebook"));
    }
}
