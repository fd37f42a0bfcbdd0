/*
 * Builds the data for the raid boss pre-battle screen: the squad size from the boss definition in
 * master data, the current raid event, and the player's solo and guild scores in that event.
 * Whether EP is shown, the next reward and the rank progress are worked out on demand from the
 * solo score. ClaimRewards posts a claim and refreshes the scores on success. It then fills the
 * response with rewards and with the EP cut-ins earned between the old and new solo score before
 * passing it on.
 */
using BridaFen.Common;
using BridaFen.Supernova.Client;
using System;
using System.Collections.Generic;
using ThriftMasterData;

public class RaidBossPreBattleModel
{

	#region Properties

	public RaidBossInstance RaidBossInstance;

	public int DeckSize { get; private set; }

	public EventStatus.Event CurrentEvent { get; protected set; }

	public EventPointTypeModel EPTModel { get; protected set; }
	
	public long SoloScore { get; protected set; }

	public long GuildScore { get; protected set; }

	public EventData GamerEvent { get; protected set; }

	/// <summary>
	/// Static, so one value is shared by all instances; readers see whatever the last constructed
	/// model set.
	/// </summary>
	public static bool FromStageComplete { get; protected set; }

	#endregion

	#region Constructor

	public RaidBossPreBattleModel(RaidBossInstance rbInstance, bool fromStageComplete)
	{
		FromStageComplete = fromStageComplete;
		var raidbosses = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().RaidBoss;
		DeckSize = raidbosses[rbInstance.DefId].SquadAmount;
		this.RaidBossInstance = rbInstance;
		CurrentEvent = EventStatus.GetCurrentRaidEvent();
        EPTModel = new EventPointTypeModel(Const.EventPointType.Solo);
		// Needs CurrentEvent set first, because UpdateScores returns early without an event.
		UpdateScores();
	}
	#endregion

    #region Actions

	private void UpdateScores()
	{
		// With no current raid event, nothing is refreshed; on the constructor's call this leaves
		// SoloScore and GuildScore at 0 and GamerEvent null.
		if (CurrentEvent == null)
		{
			return;
		}
		var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		GamerEvent = gamer.GetGamerEvent(CurrentEvent.Id);
		// A player with no entry for the event counts as score 0.
		SoloScore = GamerEvent == null ? 0 : GamerEvent.Score;        
		Guild guild = SuperNovaModelManager.Instance.Get<Guild>();
		// Without a guild, GuildScore keeps its previous value.
		if(guild != null)
		{
			GuildEventData guildEvent = guild.GetGuildEventData(CurrentEvent.Id);
			GuildScore = guildEvent == null ? 0 : guildEvent.Score;
		}
	}

	/// <summary>
	/// Indicates whether the ep should be rendered.
	/// </summary>
	public bool ShowEp
	{
		get
		{
			if (CurrentEvent == null)
			{
				return false;
			}
			return CurrentEvent.EnableEp;
		}
	}
	
	/// <summary>
	/// Returns the next rewards
	/// </summary>
	public GamerReward NextRewards
	{
		get
		{
			// Only events with EP enabled have a next reward; every other case returns null.
			if (ShowEp)
			{
				EpRewards epReward = EpRewards.GetNextReward(CurrentEvent.Id, SoloScore, Const.EventPointType.Solo);
				// Get a list of rewards that are updated for the next ep reward
				if (epReward != null)
				{
					return new GamerReward(epReward.RewardId);
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Get the rank progression
	/// </summary>
	public PvpMatchSceneModel.RankProgress GetRankProgress()
	{
		// Returns null when EP is hidden; callers must check ShowEp first.
		if (ShowEp)
		{
			EpRewards epReward = EpRewards.GetNextReward(CurrentEvent.Id, SoloScore, Const.EventPointType.Solo);            
			if(epReward == null)
			{
				// With no next reward, progress is (min 0, max 1, current 1), so current equals
				// max and the screen shows the maximum-EP text.
				return new PvpMatchSceneModel.RankProgress(0, 1, 1);
			}
			// Get the starting ep reward
			int minEp = (int)EpRewards.GetStartRewardEp(CurrentEvent.Id, SoloScore, Const.EventPointType.Solo);
			// The bar runs from the starting EP of the current reward band to the next reward's
			// threshold, with the solo score as the current value.
			return new PvpMatchSceneModel.RankProgress(minEp, epReward.EpThreshold, SoloScore);
		}
		return null;
	}

	public void ClaimRewards(Action<RaidBossClaimResponse> cb)
	{
		var raidBossId = RaidBossInstance.Id;
		// Captured before the request because UpdateScores replaces SoloScore on success; the
		// cut-ins need both the old and the new score.
		var scoreBeforeNpc = SoloScore;
		var req = new Dictionary<string, object> { {"raidBossesIds", new string[] { raidBossId }} };
		BBRequest.Instance.Post<SupernovaResponseData<RaidBossClaimResponse>>("/raidboss/claim", req, (SupernovaResponseData<RaidBossClaimResponse> response) =>
		{
			if (response.Success)
			{
				// Must run before the cut-ins are computed so that SoloScore holds the post-claim
				// score.
				UpdateScores();
				bool isMvp = response.Result.MvpRaidBossesIds.Contains(raidBossId);
				bool isJuniorMvp = response.Result.JuniorMvpRaidBossesIds.Contains(raidBossId);
				bool isGuildBonus = response.Result.GuildBonusRaidBossesIds.Contains(raidBossId);
				var rewardTitle = BBLocalization.Get("raidboss_reward_cutin_title", "Reward given by EP");
				// The rewards are rebuilt from the boss definition using the reward types earned
				// from the MVP, junior MVP and guild bonus flags, replacing what the response
				// carried.
				response.Result.rewards = RaidBossInstance.raidDM.GetRewards(RaidBossInstance.GetEarnedRewardTypes(isMvp, isJuniorMvp, isGuildBonus));
				response.Result.cutins = EpRewards.RewardCutinsBetweenScores(rewardTitle, CurrentEvent.Id, scoreBeforeNpc, SoloScore, Const.EventPointType.Solo);
				cb(response.Result);
			}
			// Request failed, check for EVENT_ALREADY_ENDED error
			else if (response.ErrorCode == (int)ErrorCode.RaidBossNotAvailable)
			{
				SceneRouter.ShowRaidBossEventEndPopup();
			}
		}, true, 1.0f);
	}

	#endregion
}
