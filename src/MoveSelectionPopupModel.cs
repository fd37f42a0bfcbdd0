/*
 * Carries the units offered for a move, the callback that receives the chosen unit id and the
 * callback run on cancel, and sets the popup's scene.
 */
using BridaFen.MVP;

public class MoveSelectionPopupModel : PopupModel {

    public GamerCurrentStage.GamerStageUnit[] Units;
    public System.Action<int> MoveUnitSelected;
    public System.Action MoveCanceled;

    public MoveSelectionPopupModel(GamerCurrentStage.GamerStageUnit[] units, System.Action<int> onUnitClick, System.Action onCancel) {
        scene = BridaFen.MVP.SceneName.MoveSelectionPopupScene;
        Units = units;
        MoveUnitSelected = onUnitClick;
        MoveCanceled = onCancel;
    }

}
