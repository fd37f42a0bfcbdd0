/*
 * Hosts a single cutin inside a popup. When the model arrives, the controller places the cutin
 * prefab under cutinParent and routes taps and back presses to the cutin's OnNext. The cutin
 * receives Close as its completion action. Close ends the reporting transaction that ShowCutin
 * began, closes the popup and then notifies the model through OnPopupClose. The overlay is active
 * only while the current MVPStack scene is listed in overlayScenes.
 */
using System;
using BridaFen.MVP;
using UnityEngine;

public class EventCutinPopupController : PopupController<EventCutinPopupDataModel>
{
    /// <summary>
    /// Lists the scenes in which the overlay object is activated. In every other scene it is
    /// deactivated.
    /// </summary>
    private static SceneName[] overlayScenes = new SceneName[]
    {
        SceneName.RaidBossResultScene,
    };

    public GameObject cutinParent;
    public GameObject overlay;

    protected EventCutinPopupDataModel model;

    /// <summary>
    /// ShowCutin adds the cutin's OnNext here with +=. OnNext invokes every handler that has been
    /// added.
    /// </summary>
    private event Action clickCallback;
    private Action endCallback;
    private string cutinTransaction;


    /// <summary>
    /// The back button behaves like a tap and advances the cutin, instead of closing the popup
    /// directly.
    /// </summary>
    public override void OnBackButton()
    {
        OnNext();
    }

    protected override void OnModelChanged()
    {
        // sceneModel is cached in model so that Close and InstantiateCutin can read it. A null
        // model stops here and nothing is shown.
        model = sceneModel;

        if (model == null)
        {
            Reporting.ReportBreadcrumb(string.Format("EventCutinPopupController: OnModelChanged: model == null"));
            return;
        }
        // A missing prefab is only recorded as a breadcrumb here. ShowCutin then closes the popup.
        if (model.AnimationPrefab == null)
        {
            Reporting.ReportBreadcrumb(string.Format("EventCutinPopupController: OnModelChanged: model.AnimationPrefab == null"));
        }

        overlay.SetActive(Array.IndexOf(overlayScenes, MVPStack.Instance.CurrentScene) >= 0);

        ShowCutin(model.AnimationPrefab, model.Data);
    }

    public void OnNext()
    {
        if (clickCallback != null)
        {
            Reporting.ReportBreadcrumb(string.Format("EventCutinPopupController: OnNext: calling clickCallback"));
            clickCallback();
        }
        else
        {
            Reporting.ReportBreadcrumb(string.Format("EventCutinPopupController: OnNext: NOT calling clickCallback"));
        }
    }

    private void ShowCutin(GameObject prefab, object param)
    {
        if (prefab == null)
        {
            cutinTransaction = null;
            Reporting.ReportBreadcrumb(string.Format("EventCutinPopupController: ShowCutin called: prefab == null"));
            Close();
            return;
        }
        else
        {
            // The transaction name is built from the prefab name so that Close ends the same
            // transaction. It stays null when no prefab was shown, and Close checks for that.
            cutinTransaction = "CutInPopup_" + prefab.name.ToString();
            Reporting.ReportBreadcrumb(string.Format("EventCutinPopupController: ShowCutin called: prefab.name={0}", prefab.name.ToString()));
            Reporting.ReportCrittercismBeginTransaction(cutinTransaction);
        }

        // This runs only when prefab is not null; a null prefab closes the popup above.
        var go = InstantiateCutin(prefab, cutinParent);

        var cutin = go.GetComponent<CutinHandlerBase>();
        if (cutin != null)
        {
            clickCallback += cutin.OnNext;
            // Passing Close as the completion action makes the popup end when the cutin reports
            // that it is complete.
            cutin.SetCompleteAction(Close);
            cutin.SetParam(param);
        }
    }

    public override void Close()
    {
        if( !string.IsNullOrEmpty(cutinTransaction) )
        {
            Reporting.ReportCrittercismEndTransaction(cutinTransaction);
        }

        Reporting.ReportBreadcrumb(string.Format("EventCutinPopupController: Close called"));

        base.Close();
        
        // model.OnPopupClose runs after base.Close and only when a model was set.
        if(model != null)
        {
            model.OnPopupClose();
        }
    }

    private GameObject InstantiateCutin(GameObject prefab, GameObject parent)
    {
        if (parent == null)
        {
            Reporting.ReportBreadcrumb(string.Format("EventCutinPopupController: InstantiateCutin called. parent==null"));
        }
        else
        {
            Reporting.ReportBreadcrumb(string.Format("EventCutinPopupController: InstantiateCutin called. parent.name={0}", parent.name));
        }

        // When the model marks the prefab as an existing instance, the object is reparented as it
        // is. Otherwise a copy is created, which leaves the loaded asset untouched.
        var item = model.IsPrefabInstance ? prefab : UnityEngine.Object.Instantiate(prefab) as GameObject;

        item.transform.SetParent(parent.transform);
        item.transform.localPosition = Vector3.zero;
        item.transform.localScale = Vector3.one;

        var rectTransform = item.GetComponent<RectTransform>();
        if (rectTransform != null)
        {
            // Together with zero local position and unit scale, a zero sizeDelta makes a
            // RectTransform with stretched anchors match its parent's size exactly.
            rectTransform.sizeDelta = Vector2.zero;
        }

        return item;
    }
}
