/*
 * Builds reward lists for each round of one zone. The constructor loads the zone's rounds and
 * picks the current one by SnovaRoundIndex. InitRewards then expands each round's master-data
 * rewards into display items, keyed by round Id.
 */
using System.Collections.Generic;
using ThriftMasterData;

public class TournamentRewardListModel
{
	public class TournamentRewardItem
	{
		public GamerReward.RewardItem rewardItem;

		public ThriftMasterData.TournamentReward tournamentReward;
	}

	public List<ThriftMasterData.TournamentRound> Rounds { get; private set; }

	public ThriftMasterData.TournamentRound CurrentRound { get; set; }

	public Dictionary<int, List<TournamentRewardItem>> FeaturedRewards { get; private set; }

	public Dictionary<int, List<TournamentRewardItem>> Rewards { get; private set; }

	public TournamentRewardListModel(int zoneId, int round = 1)
	{
		Rounds = TournamentRound.GetRoundsForZone(zoneId);
		// Find returns null when no round has the requested SnovaRoundIndex.
		CurrentRound = Rounds.Find((TournamentRound x) => x.SnovaRoundIndex == round);
		InitRewards();
	}

	private void InitRewards()
	{
		Rewards = new Dictionary<int, List<TournamentRewardItem>>();
		FeaturedRewards = new Dictionary<int, List<TournamentRewardItem>>();
		foreach (ThriftMasterData.TournamentRound round in Rounds)
		{
			List<ThriftMasterData.TournamentReward> rewardsForRound = ThriftMasterData.TournamentReward.GetRewardsForRound(round.Id);
			List<TournamentRewardItem> roundRewards = new List<TournamentRewardItem>();
			List<TournamentRewardItem> roundFeaturedRewards = new List<TournamentRewardItem>();
			foreach (ThriftMasterData.TournamentReward item in rewardsForRound)
			{
				GamerReward gamerReward = new GamerReward(item.RewardId);
				// A Feature of 0 sends every item of the reward to the normal list. Otherwise the
				// first item becomes a featured entry and the rest go to the normal list. For
				// example, a featured reward with 3 items gives 1 featured and 2 normal entries,
				// and one with no items adds nothing.
				if (item.Feature == 0)
				{
					foreach (GamerReward.RewardItem rewardItem in gamerReward.GetRewardItemList())
					{
						roundRewards.Add(new TournamentRewardItem
						{
							rewardItem = rewardItem,
							tournamentReward = item
						});
					}
					continue;
				}
				List<GamerReward.RewardItem> rewardItemList = gamerReward.GetRewardItemList();
				if (rewardItemList.Count > 0)
				{
					roundFeaturedRewards.Add(new TournamentRewardItem
					{
						rewardItem = rewardItemList[0],
						tournamentReward = item
					});
					for (int i = 1; i < rewardItemList.Count; i++)
					{
						roundRewards.Add(new TournamentRewardItem
						{
							rewardItem = rewardItemList[i],
							tournamentReward = item
						});
					}
				}
			}
			// A round with no rewards still gets an empty list in both dictionaries.
			Rewards[round.Id] = roundRewards;
			FeaturedRewards[round.Id] = roundFeaturedRewards;
		}
	}
}
