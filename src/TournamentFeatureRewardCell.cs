/*
 * Shows one featured reward row in the reward list. InitItem writes the rank and the quantity,
 * prefixed with "x", then passes the reward item to the inherited Init to fill in the rest of the
 * row.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentFeatureRewardCell : ProductFeatureDisplay
{
    public Text quantityLabel;

    public Text rankLabel;

    public void InitItem(TournamentRewardListModel.TournamentRewardItem tournamentRewardItem)
    {
        GamerReward.RewardItem rewardItem = tournamentRewardItem.rewardItem;
        ThriftMasterData.TournamentReward tournamentReward = tournamentRewardItem.tournamentReward;
        rankLabel.text = tournamentReward.Rank.ToString();
        quantityLabel.text = $"x{rewardItem.Quantity}";
        Init(rewardItem);
    }
}
