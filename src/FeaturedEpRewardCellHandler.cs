using UnityEngine;

/// <summary>
/// A component for setting up featured cells of Event Point Rewards
/// </summary>
[RequireComponent(typeof(ProductFeatureDisplay))]
public class FeaturedEpRewardCellHandler : EventPointsRewardCellHandler
{
	/// <summary>
	/// The base setup runs first and the feature display is filled from the same item.
	/// </summary>
	public override void Init(long currentEventPoints, int threshold, GamerReward.RewardItem item)
	{
		base.Init(currentEventPoints, threshold, item);
		GetComponent<ProductFeatureDisplay>().Init(item);
	}
}
