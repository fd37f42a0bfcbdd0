/*
 * Shows a selectable list of units for a move and rebuilds the grid on every Show call. A click on
 * an icon becomes a MoveUnitSelected event carrying that unit's id, and a cancel becomes
 * MoveCanceled.
 */
using System;
using UnityEngine;

namespace StageScene {

    public class StageMoveFooter : MonoBehaviour {

        public GameObject unitPrefab;
        public UIGrid grid;

        /// <summary>
        /// Both events start with an empty handler, so raising them with no subscribers does not
        /// throw.
        /// </summary>
        public event Action<int> MoveUnitSelected = delegate {};
        public event Action MoveCanceled = delegate {};

        public void OnUnitSelected() {
            // One handler serves every icon; UIButton.current identifies which button fired, and
            // its MoveFooterUnitIcon supplies the unit.
            var item = UIButton.current.gameObject.GetComponent<MoveFooterUnitIcon>();
            this.MoveUnitSelected(item.Unit.Id);
        }

        public void OnCanceled() {
            MoveCanceled();
        }

        public void Show(GamerCurrentStage.GamerStageUnit[] units) {
            // remove current item
            foreach (Transform child in this.grid.transform) {
                // Destroy is deferred to the end of the frame, so the old children are detached
                // below to keep them out of this frame's Reposition.
                Destroy(child.gameObject);
            }
            this.grid.transform.DetachChildren();
            // set unit icon
            var index = 1;
            foreach (var unit in units) {
                var item = NGUITools.AddChild(this.grid.gameObject, this.unitPrefab);
                item.name = string.Format("unit_{0}", index);
                var iconScript = item.GetComponent<MoveFooterUnitIcon>();
                // Each unit must have a Leader, since its name and face asset are read here
                // without a null check.
                iconScript.NameLabel.text = unit.Leader.CharacterMaster.Name;
                iconScript.TextureReplaceProxy.ChangeAsset(AssetPath.GetCharacterAssetPath(Const.CharacterAssetType.Face, unit.Leader.CharId));
                iconScript.Unit = unit;

                var btn = item.GetComponent<UIButton>();
                EventDelegate.Add(btn.onClick, OnUnitSelected);
                index++;
            }
            this.grid.Reposition();
        }

    }
}
