/*
 * Debug scene whose handlers trigger test actions: popups, loading overlays, asset-bundle cache
 * clearing, master-data version changes and a scene push. Message is the shared output, writing
 * each step to the log and to the optional status label.
 */
using BridaFen.Supernova.Client;
using System.Collections;
using System.Collections.Generic;
using BridaFen.SceneTransitionManager;
using UnityEngine;
using BridaFen;

public class DebugController : BBSceneController<DebugModel> {

  public UILabel statusLine;

  protected override DebugModel MakeDefaultModel()
    {
        // Sets aValue to "Greetings!" in place of the "Welcome!" given by DebugModel's field
        // initializer.
        return new DebugModel() { aValue = "Greetings!"};
    }

    // Use this for initialization
    private void Start ()
    {
        Message("Model value \"{0}\". Now waiting for test load.", rc.aValue);
        Log.Debug<DebugController, DebugModel, IEnumerator, SphereCollider>("Tagged log test");
        StartLoading(StartStuff());
	}

	/// <summary>
	/// Waits one frame before reporting ready, then a separate coroutine sets the status to "-"
	/// after 1.5 seconds.
	/// </summary>
	private IEnumerator StartStuff ()
    {
        yield return 0;
        Message("Ready to display {0}", rc.aValue);
        StartCoroutine(StartStuffDoneCoroutine());
	}

    private IEnumerator StartStuffDoneCoroutine ()
    {
        yield return new WaitForSeconds(1.5f);
        Message("-");
	}

    public void OnCurrencyClick() {
        CurrencyPopupManager.Show(null, null);
    }

    public void OnClearAssetBundles() {
        Caching.CleanCache();
    }

    private  void OnChangeNameClicked() {
        ChangeNamePopupScene.ChangeNamePopupSceneController.Show();
    }

    public void OnFacebookUpgrade()
    { 
        PopupManager.Show(new UpgradeFacebookDataModel());
    }

    public void OnFullRosterClick()
    {
    }

    private void OnPurchaseContinue()
    {
        string purchaseRequest = null;
        BBRequest.Post<SupernovaResponseData<SyncResponse>>("/purchase/continue", purchaseRequest, response =>
        {
            System.Diagnostics.Trace.TraceInformation("Continue success!");
        });        
    }

    private  void OnDataModelIncrement() {
        ModelManager.MasterDataVersion++;
    }


    private  void OnDataModelDecrement() {
        ModelManager.MasterDataVersion--;
    }

    /// <summary>
    /// WaitForTransition runs on the WorkQueue singleton rather than on this controller, so it does
    /// not depend on this object staying active after the login scene push. It shows the second
    /// popup once IsTransitioning returns false.
    /// </summary>
    private void PopupPhase1Done ()
    {
        Message("Ok!");
        SceneTransitionManager.PushScene(SceneRegistry.Scene.LoginScene);
        Singleton<WorkQueue>.Instance.StartCoroutine(WaitForTransition());
    }

    private IEnumerator WaitForTransition ()
    {
        while (SceneTransitionManager.IsTransitioning()) {
            yield return 0;
        }
        PopupManager.Show(StandardPopupDataModel.Ok("Phase 2", "Aaargh!"));
    }

    /// <summary>
    /// Shows one loading popup and hides it four seconds later. After a two-second pause it shows
    /// another and hides it one second later; each message states what that phase is expected to
    /// display.
    /// </summary>
    private IEnumerator OnShowLoading ()
    {
        Message("Wait for it...");

        var id1 = LoadingPopupManager.Show(2, false);

        yield return new WaitForSeconds(2.0f);
        Message("Should now be visible...");

        yield return new WaitForSeconds(2.0f);

        LoadingPopupManager.Hide(id1);

        Message("Phase done.");

        yield return new WaitForSeconds(2.0f);
        id1 = LoadingPopupManager.Show(2, false);

        Message("Should not show at all");
        
        yield return new WaitForSeconds(1f);
        LoadingPopupManager.Hide(id1);

        Message("And done.");
    }

    /// <summary>
    /// First, id1 and id2 overlap, with id1 hidden first. Later, id2 is shown and id1 is hidden in
    /// the same frame, and id2 is hidden two seconds after that.
    /// </summary>
    private IEnumerator OnMultiLoading ()
    {
        var id1 = LoadingPopupManager.Show(0, false);

        Message("Should now be visible...");

        yield return new WaitForSeconds(2.0f);

        var id2 = LoadingPopupManager.Show(1, false);

        yield return new WaitForSeconds(2f);
        LoadingPopupManager.Hide(id1);

        yield return new WaitForSeconds(2.0f);
        LoadingPopupManager.Hide(id2);

        Message("Phase done.");
        
        yield return new WaitForSeconds(2.0f);
        id1 = LoadingPopupManager.Show(0, false);
        Message("Should now be visible...");

        yield return new WaitForSeconds(2.0f);
        
        id2 = LoadingPopupManager.Show(1, false);
        LoadingPopupManager.Hide(id1);

        Message("Should hide, then show a second later...");
        yield return new WaitForSeconds(2.0f);

        LoadingPopupManager.Hide(id2);
        Message("And done.");
    }

    /// <summary>
    /// string.Format runs only when arguments are passed, so a message that contains braces but has
    /// no arguments is shown unchanged.
    /// </summary>
    public void Message (string message, params object[] args)
    {
        if (args != null && args.Length > 0) {
            message = string.Format(message, args);
        }

        Log.Debug<DebugController>(message);

        if (statusLine != null)
        {
            statusLine.text = message;
        }
    }
}
