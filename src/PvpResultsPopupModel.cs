using System;
using BridaFen.Common;
using BridaFen.MVP;
using ThriftMasterData;

/// <summary>
/// Model of the PvP results popup: the match result the server sent and the kind of match it
/// ended, with what the popup shows of them (league at the start, LP gained, event points).
/// </summary>
public partial class PvpResultsPopupModel : PopupModel
{
	public PvpResult PvpResult { get; private set; }
	public string OpponentName { get; private set; }
	public long OpponentId { get; private set; }
	public bool IsLivePlayer { get; private set; }
	public Const.PvpMatchupType MatchupType { get; private set; }
	public Const.PvpBattleType BattleType { get; private set; }
	public Const.PvpRankType RankType { get; private set; }
	public EventStatus.Event CurrentEvent { get; private set; }
	public RewardParam[] RewardParams { get; private set; }

	/// <summary>Run once when the player, after a defeat, chooses to look at the opponent's squad.</summary>
	public Action OnVisitSquad;

	/// <summary>Run once after a defeat, when the results are closed.</summary>
	public Action GoToDefeatPopUpCb;

	public PvpResultsPopupModel(PvpResult pvpResult)
		: this(null, 0, pvpResult, false, Const.PvpMatchupType.NONE, Const.PvpBattleType.SQUAD, Const.PvpRankType.LP, null, null)
	{
	}

	public PvpResultsPopupModel(string opponentName, long opponentId, PvpResult pvpResult, bool isLivePlayer, Const.PvpMatchupType matchupType, Const.PvpBattleType battleType, Const.PvpRankType rankType, EventStatus.Event currentEvent, RewardParam[] rewardParams)
	{
		scene = SceneName.PvpResultsPopupScene;
		OpponentName = opponentName;
		OpponentId = opponentId;
		PvpResult = pvpResult;
		IsLivePlayer = isLivePlayer;
		MatchupType = matchupType;
		BattleType = battleType;
		RankType = rankType;
		CurrentEvent = currentEvent;
		RewardParams = rewardParams;
	}

	/// <summary>The league the player was in before the match (by the LP before it).</summary>
	public PvpLeague StartLeague {
		get { return PvpLeague.GetLeagueByLP(PvpResult.rankBefore); }
	}

	/// <summary>League points won (or, negative, lost) in the match.</summary>
	public int LpGained {
		get { return PvpResult.rankAfter - PvpResult.rankBefore; }
	}

	public bool ShowEp {
		get { return CurrentEvent != null && CurrentEvent.EnableEp; }
	}

	/// <summary>The player's event points now (after the match); 0 outside an event.</summary>
	public long EventScore {
		get {
			if (CurrentEvent == null) {
				return 0;
			}
			EventData gamerEvent = SuperNovaModelManager.Instance.Get<Gamer>().GetGamerEvent(CurrentEvent.Id);
			return gamerEvent == null ? 0 : gamerEvent.Score;
		}
	}

	/// <summary>The event points before the match: the points now less the match's reward.</summary>
	public long ScoreBeforeMatch {
		get { return Math.Max(0, EventScore - PvpResult.reward); }
	}

	/// <summary>
	/// A match that spent battle energy (not head-to-head or tournament) may lead to the first
	/// "morale is full" notification offer.
	/// </summary>
	public bool ShouldCheckMoraleNotification {
		get { return MatchupType == Const.PvpMatchupType.NONE; }
	}

	/// <summary>
	/// Before the PvP tutorial steps are complete, the results of the match finish the PvP step
	/// and lead back home.
	/// </summary>
	public void CheckTutorial()
	{
		TutorialController.Instance.CompleteStep(TutorialController.Step.Pvp);
		SceneRouter.ReturnToHomeScene();
	}
}
