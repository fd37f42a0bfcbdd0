/*
 * Shows the waiting popup while a PVP opponent is matched. Update adds frame time and grows a
 * dotted label every 0.7 seconds. Cancel, or the back button, runs the model's left action,
 * switches the title to the cancelling text and hides the cancel button.
 */
using System.Linq;
using BridaFen.SceneTransitionManager;
using UnityEngine;

/// <summary>
/// Popup Controller for Matching a PVP Opponent 
/// </summary>
public class PvpMatchingPopupController : BridaFen.MVP.PopupController<StandardPopupDataModel> {

    public UILabel titleLabel;
    public UILabel dotsLabel;
    public GameObject cancelButton;

    protected StandardPopupDataModel model;

    private int maxNumOfDots = 5;
    private float updateInterval = 0.7f;
    private float timeElapsed;
    private float totalTimeElapsed;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public PvpMatchingPopupController() {

    }

    protected override void OnModelChanged() {
        model = sceneModel;
    }

    void Update() {
        timeElapsed += Time.deltaTime;
        totalTimeElapsed += Time.deltaTime;

        if (timeElapsed >= updateInterval) {
            // Resetting to zero drops any time that ran past the interval.
            timeElapsed = 0;
            UpdateText();
        }
    }

    public void OnCancelButton() {
        if (model.leftAction != null) model.leftAction();
        titleLabel.text = Localization.instance.Get("ui_cancelling");
        cancelButton.SetActive(false);
    }

    /// <summary>
    /// Counts the dots already in the label, so "." grows to ". ." and so on up to five dots, after
    /// which it restarts at one.
    /// </summary>
    void UpdateText() {
        string dots = dotsLabel.text;
        int numOfDots = dots.Count(f => f == '.');
        if(numOfDots >= maxNumOfDots) {
            dots = ".";
        } else {
            dots += " .";
        }
        dotsLabel.text = dots;
    }

    public override void OnBackButton() {
        OnCancelButton();
    }
}
