using BridaFen.Common;
using ThriftMasterData;

/// <summary>
/// The match scene's next reward and rank bar, which read event-point rewards (EpRewards).
/// </summary>
public partial class PvpMatchSceneModel
{
	private EventPointTypeModel eptModel;

	/// <summary>The event points counted for the player (solo), as the event reward and leaderboard lists take them.</summary>
	public EventPointTypeModel EPTModel {
		get {
			if (eptModel == null) {
				eptModel = new EventPointTypeModel(Const.EventPointType.Solo);
			}
			return eptModel;
		}
	}

	/// <summary>The multiplier the points of the next win get: the one of the player's win streak.</summary>
	public double EpMultiplier {
		get { return WinStreakMultiplier; }
	}

	public GamerReward NextRewards {
		get {
			if (ShowEp) {
				EpRewards epReward = EpRewards.GetNextReward(CurrentEvent.Id, SoloScore, Const.EventPointType.Solo);
				return epReward != null ? new GamerReward(epReward.RewardId) : null;
			}
			PvpLeague next = BBUtils.GetLeagueByLP(League.EndLP + 1);
			if (next != null && next.StartLP > League.StartLP && next.StartLP > 0) {
				return new GamerReward(next.EntryReward);
			}
			return null;
		}
	}

	/// <summary>
	/// Event points toward the next event reward, or league points within the current league
	/// (StartLP 100, EndLP 199, LP 150 gives 100..200 at 150).
	/// </summary>
	public RankProgress GetRankProgress()
	{
		if (ShowEp) {
			EpRewards epReward = EpRewards.GetNextReward(CurrentEvent.Id, SoloScore, Const.EventPointType.Solo);
			if (epReward == null) {
				return new RankProgress(0, 1, 1);
			}
			int minEp = (int)EpRewards.GetStartRewardEp(CurrentEvent.Id, SoloScore, Const.EventPointType.Solo);
			return new RankProgress(minEp, epReward.EpThreshold, SoloScore);
		}
		PvpLeague league = League;
		return new RankProgress(league.StartLP, league.EndLP + 1, Gamer.Pvp.Lp);
	}

	/// <summary>
	/// The same progress counted from 0, as the "current/max" text shows it.
	/// </summary>
	public RankProgress GetRankProgressForText()
	{
		RankProgress progress = GetRankProgress();
		return new RankProgress(0, progress.Max - progress.Min, progress.Current - progress.Min);
	}
}
