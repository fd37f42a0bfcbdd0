/*
 * Fills the stage ability popup from its model. It shows current and maximum points and creates
 * one cell per sorted ability under the layout. When a cell is picked, it closes the popup and
 * passes the ability id on to the model.
 */
using UnityEngine;
using BridaFen.MVP;
using UnityEngine.UI;
using ThriftMasterData;

public class StageAbilityPopupSceneCotroller : PopupController<StageAbilityPopupModel>
{
    [SerializeField]
    private Text abilityPointLabel;

    [SerializeField]
    private GameObject abilityCellPrefab;

    [SerializeField]
    private VerticalLayoutGroup layout;

    protected StageAbilityPopupModel model;

    protected override void OnModelChanged()
    {
        this.model = this.sceneModel;
        // For example, 3 points against a cap of 10 shows as 3/10.
        this.abilityPointLabel.text = string.Format("{0}/{1}", model.CurrentSkillPoints, model.MaxStageAbilityPoints);
 
        foreach(var ability in this.model.SortedAbilityList)
        {
            GameObject instance = (GameObject)Instantiate(this.abilityCellPrefab);
            var cell = instance.GetComponent<StageAbilityCell>();
            // A prefab instance without a StageAbilityCell is still parented and named, but is
            // never initialised.
            if(cell != null)
            {
                cell.Init(ability,
                          this.model.IsStageAbilityUnlocked(ability),
                          this.model.IsLockedByDarkStage(ability),
                          this.model.HasEnoughPointsToUseAbility(ability),
                          this.OnItemSelected);
            }
            instance.transform.SetParent(this.layout.transform);
            instance.transform.localScale = Vector3.one;
            instance.name = string.Format("{0}_ability_cell", ability.Name.ToLower());
        }
    }

    private void OnItemSelected(int abilityId)
    {
        // The popup closes before the model's selection callback runs.
        this.Close();

        if (this.model != null)
        {
            this.model.OnAbilitySelected(abilityId);
        }
    }
}
