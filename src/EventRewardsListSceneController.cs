using System.Collections.Generic;
using BridaFen.Common;
using BridaFen.MVP;
using ThriftMasterData;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An event's event-point rewards: one cell per reward step, marked reached once the player's (or
/// the guild's) points have come to its threshold.
/// </summary>
public class EventRewardsListSceneController : SceneController<EventRewardsListModel>
{
    [SerializeField]
    private VerticalLayoutGroup _layoutGroup;

    [SerializeField]
    private GameObject _epRewardCellPrefab;

    protected override void SceneController_OnModelChanged()
    {
        long score = model.EPTModel.Type == Const.EventPointType.Guild ? model.GuildScore : model.SoloScore;
        var steps = new List<EpRewards>(SuperNovaModelManager.Instance.Get<MasterData>().EpRewards.Values);
        steps.Sort((a, b) => a.EpThreshold.CompareTo(b.EpThreshold));
        foreach (EpRewards step in steps)
        {
            foreach (GamerReward.RewardItem item in new GamerReward(step.RewardId).GetRewardItemList())
            {
                var obj = (GameObject)Instantiate(_epRewardCellPrefab);
                obj.transform.SetParent(_layoutGroup.transform, false);
                obj.GetComponent<NormalEpRewardCellHandler>().Init(score, (int)step.EpThreshold, item);
            }
        }
    }
}
