using System.Collections.Generic;
using ThriftMasterData;

/// <summary>
/// The results popup's event-point bar, which reads event-point rewards (EpRewards).
/// </summary>
public partial class PvpResultsPopupModel
{
	/// <summary>The event points where the reward step the player was in before the match starts.</summary>
	public long StartEp {
		get { return EpRewards.GetStartRewardEp(CurrentEvent.Id, ScoreBeforeMatch, Const.EventPointType.Solo); }
	}

	/// <summary>The reward steps passed from the score before the match up to the next one after it.</summary>
	public List<EpRewards> EpRewardsForRange {
		get {
			var rewards = new List<EpRewards>();
			long score = ScoreBeforeMatch;
			EpRewards next = EpRewards.GetNextReward(CurrentEvent.Id, score, Const.EventPointType.Solo);
			while (next != null) {
				rewards.Add(next);
				if (next.EpThreshold > EventScore) {
					break;
				}
				score = next.EpThreshold;
				next = EpRewards.GetNextReward(CurrentEvent.Id, score, Const.EventPointType.Solo);
			}
			return rewards;
		}
	}
}
