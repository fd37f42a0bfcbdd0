/*
 * A tappable icon that shows a stage unit's leader name and portrait; Init stores the unit id, and
 * OnClick passes that id to the stored callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MoveSelectIcon : MonoBehaviour {

    [SerializeField] private ItemThumbnail commanderPortrait;

    [SerializeField] private Text nameLabel;

    private int unitId;

    private System.Action<int> onClick;

    private void Awake() {
        // Until Init runs, the label shows the GameObject's name.
        nameLabel.text = this.name;
    }

    public void Init(GamerCurrentStage.GamerStageUnitCharacter character, int unitId, System.Action<int> onClick) {
        nameLabel.text = character.CharacterMaster.Name;
        commanderPortrait.LoadThumbnail(Const.ProductType.Character, character.CharId, Const.CharacterAssetType.BattleCommander);

        this.unitId = unitId;
        this.onClick = onClick;
    }

    public void OnClick() {
        if(onClick != null) {
            onClick(unitId);
        }
    }

}
