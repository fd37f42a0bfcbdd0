/*
 * Popup model that carries one PvpResult, given at construction.
 */
using BridaFen.SceneTransitionManager;

public class PvpResultModel : PopupController.LegacyPopupModel {

    public PvpResultModel(PvpResult result) {
        PvpResult = result;
    }

    public PvpResult PvpResult { get; set; }
}
