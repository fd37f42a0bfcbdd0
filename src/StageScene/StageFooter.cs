/*
 * Builds the numbered row of player-unit portraits at the bottom of the stage screen from the
 * current stage model. Each icon is created once, and later UpdateView calls only refresh its
 * name, number and portrait.
 */
using System.Collections.Generic;
using UnityEngine;
using BridaFen.Supernova.Client;

namespace StageScene {

    public class StageFooter : MonoBehaviour {

        public GameObject footerUnitPrefab;
        public UIGrid footerUnitGrid;

        /// <summary>
        /// Icon objects keyed by unit id, kept across calls so a unit already shown is reused
        /// rather than added again.
        /// </summary>
        private Dictionary<int, GameObject> footerUnits = new Dictionary<int, GameObject>();

        private void Start() {
            this.UpdateView();
        }

        public void UpdateView() {
            var gamerCurrentStage = ModelManager.Instance.Get<GamerCurrentStage>();
            var units = gamerCurrentStage.GetUnits(Const.Team.Player);
            var index = 1;

            foreach (var unitData in units) {
                if (!this.footerUnits.ContainsKey(unitData.Id)) {
                    var footerUnit = NGUITools.AddChild(this.footerUnitGrid.gameObject, this.footerUnitPrefab);
                    footerUnit.GetComponent<FooterUnitIcon>().Unit = unitData;
                    this.footerUnits[unitData.Id] = footerUnit;
                }

                var footerUnitScript = this.footerUnits[unitData.Id].GetComponent<FooterUnitIcon>();
                // Numbering follows the order GetUnits returns, not the id: units with ids 7 and 3
                // become unit_1 and unit_2, labelled 1 and 2.
                footerUnitScript.name = string.Format("unit_{0}", index);
                footerUnitScript.NumberLabel.text = index.ToString();
                if (unitData.Leader != null) {
                    footerUnitScript.TextureReplaceProxy.ChangeAsset(AssetPath.GetCharacterAssetPath(Const.CharacterAssetType.Portrait, unitData.Leader.CharId));
                } else {
                    Debug.LogWarning("Unity leader is null!");
                }
                index++;
            }

            this.footerUnitGrid.Reposition();
        }
    }
}
