using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A parent component to set up cells of Event Point Rewards: the points the reward needs, and
/// whether the player's points have reached them.
/// </summary>
public abstract class EventPointsRewardCellHandler : MonoBehaviour
{
	public Text thresholdLabel;

	public GameObject reachedObject;

	public GamerReward.RewardItem Item { get; private set; }

	public bool IsReached { get; private set; }

	public virtual void Init(long currentEventPoints, int threshold, GamerReward.RewardItem item)
	{
		Item = item;
		IsReached = currentEventPoints >= threshold;
		thresholdLabel.text = threshold.ToString();
		reachedObject.SetActive(IsReached);
	}
}
