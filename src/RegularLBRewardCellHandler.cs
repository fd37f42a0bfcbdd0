/*
 * A regular leaderboard reward cell. It shows the rank bucket as "#upper-lower" and then lists
 * every reward item on its own line with its quantity. Characters also get a rarity string.
 */
using BridaFen.Common;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// A component to handle rewards at a Regular Leaderboard cell
/// </summary>
public class RegularLBRewardCellHandler : LeaderboardRewardCellHandler
{
	public Text rankLabel;

	public override void Init()
	{
		string displayRankings = string.Format("#{0}-{1}", Rewards.BucketUpper, Rewards.BucketLower);

		rankLabel.text = displayRankings;
		// Called after the rank label is set; the base Init builds the reward list through
		// BuildLabel.
		base.Init();
	}

	protected override void BuildLabel(List<GamerReward.RewardItem> items)
	{
		var masterData = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();

		List<string> rewardNames = new List<string>();
		foreach (GamerReward.RewardItem item in items)
		{
			string itemName = masterData.GetProductName((Const.ProductType)item.Type, item.Id);

			// A character reward of quantity 1 reads like "Name (rarity) x1"; other items read
			// "Name x1".
			if (item.Type == (int)Const.ProductType.Character)
			{
				CharacterStats stats = new CharacterStats(item.Id);
				string rarity = Const.GetRarityString(stats.Rarity, stats.EvolutionSteps);

				rewardNames.Add(string.Format("{0} ({1}) x{2}", itemName, rarity, item.Quantity));
				continue;
			}

			rewardNames.Add(string.Format("{0} x{1}", itemName, item.Quantity));
		}

		rewardsLabel.text = (rewardNames.Count > 0) ? string.Join("\n", rewardNames.ToArray()) : string.Empty;
	}
}
