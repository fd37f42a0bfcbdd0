/*
 * Popup that builds one list cell per character in the model, initializes each cell with the
 * model's four stat boosts and attaches it under a vertical layout.
 */
using UnityEngine;
using BridaFen.MVP;
using UnityEngine.UI;

public class PlayerSquadListPopupController : PopupController<PlayerSquadListPopupModel> {

    [SerializeField]
    private GameObject cellPrefab;

    [SerializeField]
    private VerticalLayoutGroup layout;

    protected override void OnModelChanged() {
        PlayerSquadListPopupModel model = sceneModel;

        foreach (var character in model.Characters) {
            var obj = GameObject.Instantiate(cellPrefab);
            var cell = obj.GetComponent<PlayerSquadListCellController>();
            if (cell != null) {
                cell.Init(character, model.HpBoost, model.AttackBoost, model.DefenseBoost, model.WisdomBoost);
            }
            obj.transform.SetParent(layout.transform);
            // SetParent keeps the world scale by default, so localScale is reset to one to match
            // the layout.
            obj.transform.localScale = Vector3.one;
        }
        
    }
}
