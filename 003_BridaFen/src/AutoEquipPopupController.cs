using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The stat choice before a commander is equipped automatically (AutoEquipPopupScene): one button
/// per Const.Stats, starting on the model's stat; OK closes and hands the chosen stat on.
/// </summary>
public class AutoEquipPopupController : PopupController<AutoEquipPopupModel> {

    [SerializeField] private Text selectedStatLabel;

    protected override void OnModelChanged() {
        UpdateSelectedStat();
    }

    /// <summary>A stat button, given the Const.Stats value it stands for.</summary>
    public void OnStatClick(int stat) {
        sceneModel.SelectedStat = (Const.Stats)stat;
        UpdateSelectedStat();
    }

    public void OnLeftButton() {
        Close();
    }

    public void OnRightButton() {
        AutoEquipPopupModel model = sceneModel;
        Close();
        if (model.onSelect != null) {
            model.onSelect(model.SelectedStat);
        }
    }

    private void UpdateSelectedStat() {
        selectedStatLabel.text = sceneModel.SelectedStat.ToString();
    }
}
