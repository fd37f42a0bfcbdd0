/*
 * Popup view that renders a MaxLevelBoostPopupModel: the material character's stats and portrait,
 * the base character's old and new max-level boost, and the model's title, message and warning
 * text. The left button only closes; the right button closes and then runs the model's confirm
 * callback if one was set.
 */
using UnityEngine;
using UnityEngine.UI;
using BridaFen.MVP;

public class MaxLevelBoostPopupController : PopupController<MaxLevelBoostPopupModel> {

    [SerializeField] private CommanderDetailedStats _statsInitializer;

    [SerializeField] private MaxLevelBoostController _maxLevelBoostController;

    [SerializeField] private ItemThumbnail _commanderPortrait;

    [SerializeField] private Text _title;

    [SerializeField] private Text _message;

    [SerializeField] private Text _warningMsg;

    protected override void OnModelChanged() {

        MaxLevelBoostPopupModel model = sceneModel;

        _statsInitializer.Init(model.MaterialCharacter, null);

        _commanderPortrait.LoadThumbnail(Const.ProductType.Character, model.MaterialCharacter.Id, Const.CharacterAssetType.Face);
       
        _maxLevelBoostController.Init(model.BaseCharacter, model.MaxLevelBoostBefore, model.NewMaxLevelBoost);

        _title.text = model.Title;
        
        _message.text = model.Message;

        _warningMsg.text = model.WarningMsg;

    }

    public void OnLeftButton() {
        Close();
    }

    public void OnRightButton() {
        MaxLevelBoostPopupModel model = sceneModel;
        // Close comes before the confirm callback, so the popup is already closing when the
        // callback runs.
        Close();
        if (model.onConfirm != null) {
            model.onConfirm();
        }
    }

}
