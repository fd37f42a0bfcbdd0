/*
 * Shows one star bonus row: the star display, the description and, when the reward id is positive,
 * the first item of that reward together with a claimed marker.
 */
using UnityEngine;
using UnityEngine.UI;
using ThriftMasterData;

public class StageDetailBonusComponent : MonoBehaviour
{

    [SerializeField]
    private StageStarsController starsController;

    [SerializeField]
    private GameObject claimedLabel;

    [SerializeField]
    private Text descriptionLabel;

    [SerializeField]
    private RewardSlot rewardSlot;

    public void Init(int numStars, int maxStars, int rewardId, bool claimed, string description)
    {
        this.starsController.ShowStars(numStars, maxStars);

        // A reward id of 0 or less means there is no reward, so the slot is hidden;
        // GetRewardForStar returns 0 for stars without a reward.
        bool hasReward = rewardId > 0;
        this.rewardSlot.gameObject.SetActive(hasReward);
        if (hasReward)
        {
            this.claimedLabel.SetActive(claimed);
            GamerReward reward = new GamerReward(rewardId);

            GamerReward.RewardItem rewardItem = reward.GetRewardItemList()[0];
            this.rewardSlot.Init((Const.ProductType)rewardItem.Type, rewardItem.Id, rewardItem.Quantity);
        }
        this.descriptionLabel.text = description;
    }
}
