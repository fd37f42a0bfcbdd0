/*
 * Popup listing units for a move. Each unit from the model fills one of a fixed set of icons.
 * Picking one passes the unit id to the model's selection callback and then closes; closing or the
 * back button runs the cancel callback instead.
 */
using UnityEngine;
using BridaFen.MVP;

public class MoveSelectionPopupController : PopupController<MoveSelectionPopupModel> {

    [SerializeField] private MoveSelectIcon[] unitIcons;

    private MoveSelectionPopupModel model;

    private event System.Action<int> moveUnitSelected;
    
    protected override void OnModelChanged() {
        model = sceneModel;
        moveUnitSelected = model.MoveUnitSelected;
        
        // When Units is null, the icons keep their earlier state; otherwise icons past the unit
        // count are hidden, and units past the icon count are not shown.
        if(model.Units != null) {
            for (int i = 0; i < unitIcons.Length; i++) {
                if (i < model.Units.Length) {
                    var unit = model.Units[i];
                    unitIcons[i].gameObject.SetActive(true);
                    unitIcons[i].Init(unit.Leader, unit.Id, OnUnitSelected);
                } else {
                    unitIcons[i].gameObject.SetActive(false);
                }
            }
        }
    }

    private void OnUnitSelected(int unitId) {
        if(moveUnitSelected != null) {
            moveUnitSelected(unitId);
        }
        Close();
    }

    public void OnClose() {
        if(model.MoveCanceled != null) { 
            model.MoveCanceled();
        }
        Close();
    }

    public override void OnBackButton() {
        OnClose();
    }

}
