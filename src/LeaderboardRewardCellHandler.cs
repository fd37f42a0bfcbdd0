using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A parent component to handle rewards at a Leaderboard cell
/// </summary>
public abstract class LeaderboardRewardCellHandler : MonoBehaviour
{
	public Text rewardsLabel;

	// Leaderboard Rewards
	public List<ThriftMasterData.LeaderboardRewards> AllLeaderboardRewards
	{
		get;
		set;
	}

	protected List<GamerReward.RewardItem> rewardItems;

	//single reward ID
	private ThriftMasterData.LeaderboardRewards _rewards;
	/// <summary>
	/// Assigning this rebuilds rewardItems and calls Init, so AllLeaderboardRewards and the label
	/// references must be set before it.
	/// </summary>
	public ThriftMasterData.LeaderboardRewards Rewards
	{
		get
		{
			return _rewards;
		}

		set
		{
			_rewards = value;

			// A null value fails here, since RewardId is read before anything else.
			GamerReward gamerReward = new GamerReward(_rewards.RewardId);
			rewardItems = gamerReward.GetRewardItemList();

			Init();
		}
	}

	protected abstract void BuildLabel(List<GamerReward.RewardItem> items);

	/// <summary>
	/// Subclasses set their own fields first and then call this to build the label.
	/// </summary>
	public virtual void Init()
	{
		BuildLabel(rewardItems);
	}
}
