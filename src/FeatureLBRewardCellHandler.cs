using System.Collections.Generic;

/// <summary>
/// A component to handle rewards at a Featured Leaderboard cell
/// </summary>
public class FeatureLBRewardCellHandler : LeaderboardRewardCellHandler
{
	private GamerReward.RewardItem featuredItem;

	/// <summary>
	/// Runs from the Rewards setter, so rewardItems already holds this reward's items; the first
	/// one is taken as the featured item and shown before the label is built.
	/// </summary>
	public override void Init()
	{
		if (Rewards.Feature > 0 && rewardItems.Count > 0)
		{
			featuredItem = rewardItems[0];
			GetComponent<ProductFeatureDisplay>().Init(featuredItem);
		}

		base.Init();
	}

	protected override void BuildLabel(List<GamerReward.RewardItem> items)
	{
		List<string> rankings = new List<string>();

		// Lists every bucket whose reward holds the featured product, not only this cell's bucket,
		// e.g. "#1-10 (x3)".
		if (Rewards.Feature > 0 && featuredItem != null)
		{
			//one single reward can contain multiple display ranking since the reward id can be re-used
			foreach (var rewards in AllLeaderboardRewards)
			{
				GamerReward gamerReward = new GamerReward(rewards.RewardId);
				int count = gamerReward.GetProductCount((Const.ProductType)featuredItem.Type, featuredItem.Id);

				if (count > 0)
				{
					string displayRankings = string.Format("#{0}-{1} (x{2})", rewards.BucketUpper, rewards.BucketLower, count);
					rankings.Add(displayRankings);
				}
			}
		}

		// With no matching bucket the label is cleared rather than left showing an earlier cell's
		// text.
		rewardsLabel.text = (rankings.Count > 0) ? string.Join("\n", rankings.ToArray()) : string.Empty;
	}
}
