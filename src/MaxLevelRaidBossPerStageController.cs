/*
 * Shows the face of the raid boss with the highest display level that can appear on a stage, or
 * hides the face container when the stage has none. SetMaxRaidBossToFound gets the boss id from
 * GetRaidBossId, which reads master data from the model manager. The stage's map raid boss info
 * and stage raid boss info supply distribution ids. Encounter rules with those ids are then
 * scanned for the boss with the greatest display level.
 */
using System.Collections.Generic;
using BridaFen.Common;
using UnityEngine;

public class MaxLevelRaidBossPerStageController : MonoBehaviour {

    [SerializeField]
    private GameObject raidBossFaceContainer;

    [SerializeField]
    private ItemThumbnail raidBossFace;

    public void SetMaxRaidBossToFound(long stageId) {
        int raidBossID = GetRaidBossId(stageId);
        // Zero means neither info entry exists for the stage or no matching rule beat level 0, so
        // the thumbnail is cleared as well as hidden.
        if (raidBossID == 0) {
            raidBossFace.Clear();
            raidBossFaceContainer.SetActive(false);
            return;
        }
        raidBossFaceContainer.SetActive(true);
        raidBossFace.LoadThumbnail(Const.ImageCategory.RaidBoss, Const.ProductType.Character, raidBossID, Const.CharacterAssetType.Face);
    }

    private int GetRaidBossId(long stageId) {
        int raidBossCharacterId = 0;
        ThriftMasterData.MasterData masterData = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();
        ThriftMasterData.StageMapRaidBossInfo stageMapRaidBossInfo = masterData.StageMapRaidBossInfo.TryGetValue(stageId);
        ThriftMasterData.StageRaidBossInfo stageRaidBossInfo = masterData.StageRaidBossInfo.TryGetValue(stageId);
        if (stageMapRaidBossInfo == null && stageRaidBossInfo == null) {
            return raidBossCharacterId;
        }
        List<ThriftMasterData.RaidBossEncounterRules> encounterRules = masterData.RaidBossEncounterRules;
        // Either lookup or both can supply a distribution id, and a rule matching any of them
        // counts.
        List<int> distributionIds = new List<int>();
        if (stageMapRaidBossInfo != null) distributionIds.Add(stageMapRaidBossInfo.DistributionId);
        if (stageRaidBossInfo != null) distributionIds.Add(stageRaidBossInfo.DistributionId);

        int radiBossMaxDisplayLevel = 0;
        for (int i = 0; i < encounterRules.Count; i++) {
            if (distributionIds.Contains(encounterRules[i].DistributionId)) {
                ThriftMasterData.RaidBoss raidBoss = masterData.RaidBoss.TryGetValue(encounterRules[i].RaidBossId);
                // The comparison is strict, so on a tie the earliest rule in list order keeps the
                // boss: display levels 30, 50, 50 pick the first 50. A boss at level 0 or below is
                // never chosen, and the result stays 0.
                if (radiBossMaxDisplayLevel < raidBoss.DisplayLevel) {
                    radiBossMaxDisplayLevel = raidBoss.DisplayLevel;
                    raidBossCharacterId = encounterRules[i].RaidBossId;
                }
            }
        }
        return raidBossCharacterId;
    }
}
