/*
 * Builds the stage ability popup. On a model change it reads the gamer, the current stage and the
 * master data, and fills the grid category by category. Every ability gets a cell wired to
 * OnItemSelected, enabled when the stage's skill points cover its cost and locked when the gamer
 * hasn't unlocked it. A category gets a header cell only if at least one of its abilities is
 * unlocked. A help cell, the points label and a grid reposition come last. Picking a cell closes
 * the popup and passes that ability's id to the model's OnAbilitySelected.
 */
using BridaFen.SceneTransitionManager;
using UnityEngine;
using System;
using ThriftMasterData;

namespace StageAbilityPopupScene {
    public class PopupDataModel : PopupController.LegacyPopupModel {
        public Action<int> OnAbilitySelected;
    }

    public class StageAbilityPopupSceneCotroller : PopupController {

        public UILabel abilityPointLabel;
        public GameObject abilityTypeCell;
        public GameObject abilityCellPrefab;
        public GameObject masteryInstructionsPrefab;
        public UIGrid grid;

        protected override void OnModelChanged() {
            var gamer = BridaFen.Supernova.Client.ModelManager.Instance.Get<Gamer>();
            var currentStage = BridaFen.Supernova.Client.ModelManager.Instance.Get<GamerCurrentStage>();
            var masterData = BridaFen.Supernova.Client.ModelManager.Instance.Get<ThriftMasterData.MasterData>();
            var category = masterData.GetStageAbilityCategories();

            // Category index used in cell names. It advances for every category, even one that
            // gets no header.
            int i = 0;

            foreach (var pair in category) {
                var data = pair.Value;
                int numUnlocked = 0;
                for (int j = 0; j < data.Abilities.Count; j++) {
                    var ability = data.Abilities[j];

                    var go = Instantiate(abilityCellPrefab) as GameObject;
                    // Names carry category index i and ability index j; for example, the third
                    // ability of the first category is 0_2_ability_cell.
                    go.name = string.Format("{0}_{1}_ability_cell", i, j);

                    go.transform.parent = grid.transform;
                    go.transform.localScale = Vector3.one;
                    go.transform.localPosition = Vector3.zero;

                    var button = go.GetComponent<UIButton>();
                    // Every cell, locked or not, gets this click handler, and OnItemSelected tells
                    // them apart through UIButton.current.
                    EventDelegate.Add(button.onClick, OnItemSelected);

                    var comp = go.GetComponent<StageAbilityCell>();
                    comp.abilityId = ability.Id;
                    comp.titleLabel.text = ability.Name;
                    comp.descLabel.text = ability.Description;
                    comp.costLabel.text = ability.ApCost.ToString();
                    comp.lockSprite.enabled = false;

                    // Affordability and lock state are set separately, so a cell can be affordable
                    // but locked, or unlocked but too costly.
                    comp.SetEnabled(currentStage.SkillPt >= ability.ApCost);
                    bool locked = !gamer.IsStageAbilityUnlocked(ability.Id);
                    comp.SetLocked(locked);

                    if (!locked) {
                        numUnlocked++;
                    }
                }

                if(numUnlocked > 0) {
                    var cell = Instantiate(abilityTypeCell) as GameObject;
                    cell.transform.parent = grid.transform;
                    cell.transform.localScale = Vector3.one;
                    cell.transform.localPosition = Vector3.zero;
                    cell.name = string.Format("{0}__type_cell", i);

                    var label = cell.GetComponentInChildren<UILabel>();
                    label.text = data.Name;
                }
                i++;
            }

            var helper = Instantiate(masteryInstructionsPrefab) as GameObject;
            helper.transform.parent = grid.transform;
            helper.transform.localScale = Vector3.one;
            helper.transform.localPosition = Vector3.zero;
            helper.name = "helperCell";

            var label2 = helper.GetComponentInChildren<UILabel>();
            label2.text = Localization.instance.Get("ui_popup_tactics_helper_text");

            // Points are shown against a fixed maximum, so 35 points reads "35/100".
            abilityPointLabel.text = currentStage.SkillPt.ToString() +"/100";

            grid.Reposition();
        }
        public void OnCloseClicked() {
            Close();
        }

        public void OnItemSelected() {
            // This is a direct cast, so a scene model of another type throws here.
            var model = (PopupDataModel)sceneModel;
            var comp = UIButton.current.gameObject.GetComponent<StageAbilityCell>();
            // The popup closes before the callback runs.
            Close();

            if(model.OnAbilitySelected != null) {
                model.OnAbilitySelected(comp.abilityId);
            }

        }
    }
}
