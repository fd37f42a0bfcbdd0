/*
 * Supplies data for the stage ability popup. The constructor fetches the player, current stage,
 * sorted abilities and the point cap. The query methods give each ability's unlock, affordability
 * and dark-stage lock state, and OnAbilitySelected forwards a choice to the callback passed in.
 */
using System;
using System.Collections.Generic;
using ThriftMasterData;
using BridaFen.MVP;
using UnityEngine;
using BridaFen.Common;

public class StageAbilityPopupModel : PopupModel
{
    private event Action<int> selectAbility;

    private Gamer gamer;
    private GamerCurrentStage gamerCurrentStage;

    public StageAbilityPopupModel(Action<int> onSelect)
    {
        this.scene = SceneName.StageAbilityPopupScene;
        this.gamer = SuperNovaModelManager.Instance.Get<Gamer>();
        this.gamerCurrentStage = SuperNovaModelManager.Instance.Get<GamerCurrentStage>();
        this.selectAbility = onSelect;
        this.SortedAbilityList = SuperNovaModelManager.Instance.Get<MasterData>().GetSortedStageAbilityList();
        // int.Parse throws if the stored value is not an integer.
        this.MaxStageAbilityPoints = int.Parse(KeyValue.GetValue("max_stage_ability_point"));
    }

    public List<StageAbility> SortedAbilityList { get; private set; }
    public int MaxStageAbilityPoints { get; private set; }

    /// <summary>
    /// With no current stage, the player counts as having 0 points.
    /// </summary>
    public int CurrentSkillPoints { get { return (this.gamerCurrentStage == null) ? 0 : this.gamerCurrentStage.SkillPt; } }

    public void OnAbilitySelected(int abilityId)
    {
        if(this.selectAbility != null)
        {
            this.selectAbility(abilityId);
        }
    }

    public bool IsStageAbilityUnlocked(StageAbility ability)
    {
        return (this.gamer != null && this.gamer.IsStageAbilityUnlocked(ability.Id));
    }

    public bool HasEnoughPointsToUseAbility(StageAbility ability)
    {
        // For example, 5 points against a cost of 5 is enough, but 4 is not.
        return this.CurrentSkillPoints >= ability.ApCost;
    }

    public bool IsLockedByDarkStage(StageAbility ability)
    {
        // Any map visibility other than show counts as dark, but only abilities flagged
        // DisableInDarkStage are locked by it.
        return gamerCurrentStage.GetStageInfo().MapVisibilityEnumType != MasterDataMapVisibility.ENUM.show && ability.DisableInDarkStage;
    }
}
