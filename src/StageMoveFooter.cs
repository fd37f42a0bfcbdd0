/*
 * Footer that rebuilds a grid of unit icons for a list of stage units and reports which unit the
 * player picks. Show replaces all existing icons, fills each new one's name, face texture and
 * unit, and wires its button to OnUnitSelected, which reads the clicked button through
 * UIButton.current and raises MoveUnitSelected with that unit's id.
 */
using UnityEngine;
using System.Linq;
using System;
using BridaFen;

public class StageMoveFooter : MonoBehaviour {

    public GameObject unitPrefab;
    public UIGrid grid;

    /// <summary>
    /// Empty default handlers let both events be raised without null checks.
    /// </summary>
    public event Action<int> MoveUnitSelected = delegate {};
    public event Action MoveCanceled = delegate {};
    
    public void OnUnitSelected() {
        var icon = UIButton.current.gameObject.GetComponent<MoveFooterUnitIcon>();
        MoveUnitSelected(icon.Unit.Id);
    }
    
    public void OnCanceled() {
        MoveCanceled();
    }
    
    public void Show(GamerCurrentStage.GamerStageUnit[] units) {
        foreach (Transform child in grid.transform) {
            Destroy(child.gameObject);
        }
        // Destroy takes effect only at frame end, so children are detached now to keep Reposition
        // from laying out the removed icons.
        grid.transform.DetachChildren();
        int i = 1;
        foreach (var unit in units.ToList()) {
            var go = NGUITools.AddChild(grid.gameObject, unitPrefab);
            // Names run from unit_1 upward in list order.
            go.name = string.Format("unit_{0}", i);
            
            var swipeable = go.GetComponent<MoveFooterUnitIcon>();
            swipeable.NameLabel.text = unit.Leader.CharacterMaster.Name;
            var path = AssetPath.GetCharacterAssetPath (Const.CharacterAssetType.Face, unit.Leader.CharId);
            swipeable.TextureReplaceProxy.ChangeAsset(path);
            swipeable.Unit = unit;
            
            var button = go.GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, OnUnitSelected);
            i++;
        }

        grid.Reposition();
    }
}
