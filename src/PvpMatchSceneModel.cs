using BridaFen.Common;
using ThriftMasterData;

/// <summary>
/// Model of the PvP match (pre-battle) scene: the kind of match to look for, and the player's
/// league, win streak and event points to show.
/// </summary>
public partial class PvpMatchSceneModel
{
	/// <summary>
	/// A bar from Min to Max filled up to Current.
	/// </summary>
	public class RankProgress
	{
		public long Min { get; private set; }
		public long Max { get; private set; }
		public long Current { get; private set; }

		public RankProgress(long min, long max, long current)
		{
			Min = min;
			Max = max;
			Current = current;
		}
	}

	public Const.PvpMatchupType PvpMatchupType { get; private set; }
	public Const.PvpBattleType PvpBattleType { get; private set; }
	public Const.PvpRankType PvpRankType { get; private set; }
	public EventStatus.Event CurrentEvent { get; private set; }
	public int PvpTier { get; private set; }
	public TournamentMatchParams TournamentParams { get; set; }

	public EventData GamerEvent { get; private set; }
	public long SoloScore { get; private set; }
	public long GuildScore { get; private set; }

	public PvpMatchSceneModel(Const.PvpMatchupType matchupType, Const.PvpBattleType battleType, Const.PvpRankType rankType, EventStatus.Event currentEvent, int tier = 0)
	{
		PvpMatchupType = matchupType;
		PvpBattleType = battleType;
		PvpRankType = rankType;
		CurrentEvent = currentEvent;
		PvpTier = tier;
		if (CurrentEvent != null) {
			GamerEvent = Gamer.GetGamerEvent(CurrentEvent.Id);
			SoloScore = GamerEvent == null ? 0 : GamerEvent.Score;
			Guild guild = SuperNovaModelManager.Instance.Get<Guild>();
			if (guild != null) {
				GuildEventData guildEvent = guild.GetGuildEventData(CurrentEvent.Id);
				GuildScore = guildEvent == null ? 0 : guildEvent.Score;
			}
		}
	}

	private SquadModel pvpSquadModel;

	/// <summary>The squads the player fights with: the platoon's in a platoon match, else the PvP squad.</summary>
	public SquadModel squadModel {
		get {
			if (pvpSquadModel == null) {
				pvpSquadModel = SquadModel.ForDeckType(PvpBattleType == Const.PvpBattleType.PLATOON ? Const.DeckType.Platoon : Const.DeckType.Pvp);
			}
			return pvpSquadModel;
		}
	}

	private Gamer Gamer {
		get { return SuperNovaModelManager.Instance.Get<Gamer>(); }
	}

	public int EventId {
		get { return CurrentEvent != null ? CurrentEvent.Id : 0; }
	}

	public bool IsTournament {
		get { return PvpMatchupType == Const.PvpMatchupType.Tournament; }
	}

	/// <summary>
	/// League points are at stake only in a ranked (LP) match.
	/// </summary>
	public bool IsLeagueMatch {
		get { return PvpRankType == Const.PvpRankType.LP; }
	}

	public bool ShowEp {
		get { return CurrentEvent != null && CurrentEvent.EnableEp; }
	}

	public PvpLeague League {
		get { return BBUtils.GetLeagueByLP(Gamer.Pvp.Lp); }
	}

	public int WinStreak {
		get { return Gamer.Pvp.ConsecutiveBattlesWon; }
	}

	public double WinStreakMultiplier {
		get { return BBUtils.GetWinStreakLPMultiplier(WinStreak); }
	}

	public EventPvpBoost PvpRaceBoosts {
		get { return CurrentEvent != null ? EventPvpBoost.GetBoost(CurrentEvent.Id, PvpTier) : null; }
	}

	public string RankingTitle {
		get { return ShowEp ? BBLocalization.Get("ui_event_points") : League.Name; }
	}

	public string PvpNextRewardText {
		get { return BBLocalization.Get(ShowEp ? "ui_next_ep_reward" : "ui_next_league_reward"); }
	}
}
