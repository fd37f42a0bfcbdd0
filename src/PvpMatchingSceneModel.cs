/*
 * Runs one PvP matchmaking attempt. StartMatching posts /pvp/start with the stored match settings,
 * and on a usable reply subscribes a PubnubTracker to the returned channel, stamps the start and
 * heartbeat times and enables timeout checks. Channel messages then drive the outcome: heartbeats
 * refresh the heartbeat clock, presence acks are answered, and start-game, cancel-match,
 * unearned-win and unknown-result end the attempt through cleanup and the matching public
 * callback. The owner must poll CheckTimeout, which cancels once total time or the gap since the
 * last heartbeat runs too long. Every ending except success clears the gamer's PvP id; success
 * keeps the tracker alive and passes it to MatchingSucceed.
 */
using System;
using System.Collections.Generic;
using BridaFen.Supernova.Client;
using BridaFen.Common;
using Newtonsoft.Json;

public class PvpMatchingSceneModel
{
	/// <summary>
	/// The model invokes these without null checks, so every one it may fire must be assigned
	/// before StartMatching.
	/// </summary>
	public Action MatchingStarted;
	public Action MatchingCanceling;
	public Action<PubnubTracker<PubnubBattleMessage>, PubnubBattleState, PubnubGameState> MatchingSucceed;
	public Action<bool> MatchingFail;
	public Action<int> StartBattleError;
	public Action AlreadyInBattleError;
	public Action ResultUnknown;
	public Action WinUnearned;

	string channel;
	bool timeoutCheckEnabled;
	/// <summary>
	/// Remembered by CancelMatching and reused by FailMatching, so a later server cancel-match
	/// reports the last value, which is false if CancelMatching was never called.
	/// </summary>
	bool isUserCancel;
	/// <summary>
	/// Both times come from ServerTime.CurrentServerUnixTime, so elapsed values and timeouts are in
	/// seconds.
	/// </summary>
	int matchingStartTime;
	int lastHeartbeatTime;
	PubnubTracker<PubnubBattleMessage> pubnubTracker;
	PubnubDetectDelay pubnubDetectDelay = new PubnubDetectDelay("MATCHING");

	public PvpMatchingSceneModel ()
	{
	}

	public PvpMatchingSceneModel (
		int energy,
		PvpMatchSceneModel matchSceneModel,
		string pvpMatchupData,
		int tournamentId = 0)
	{
		this.energy = energy;
		this.tier = matchSceneModel.PvpTier;
		this.TournamentParams = matchSceneModel.TournamentParams;
		
		this.pvpMatchupType = matchSceneModel.PvpMatchupType;
		this.pvpBattleType = matchSceneModel.PvpBattleType;
		this.pvpRankType = matchSceneModel.PvpRankType;
		this.pvpMatchupData = pvpMatchupData;
		
		ThriftMasterData.PvpLeague league = matchSceneModel.League;
		// The league is sent only for league matches; otherwise leagueId is 0.
		if (league != null && matchSceneModel.IsLeagueMatch)
		{
			this.leagueId = league.Id;
		}
		else
		{
			this.leagueId = 0;
		}

		CurrentEvent = matchSceneModel.CurrentEvent;

		TournamentId = tournamentId;
	}

	public int energy { get; private set; }
	public int leagueId { get; private set; }
	public int tier { get; private set; }
	public Const.PvpMatchupType pvpMatchupType { get; private set; }
	public Const.PvpBattleType pvpBattleType { get; private set; }
	public Const.PvpRankType pvpRankType { get; private set; }
	public string pvpMatchupData { get; private set; }
	public EventStatus.Event CurrentEvent { get; private set; }
	public int TournamentId { get; private set;}
	public TournamentMatchParams TournamentParams { get; private set; }

	private float MatchingTimeoutIntervalNormal {
		get {
			// Read from master data, with a default of 23 here and 65 for H2H.
			return ThriftMasterData.KeyValue.GetFloatValue("matching_timeout_interval_normal", 23);
		}
	}

	private float MatchingTimeoutIntervalH2h {
		get {
			return ThriftMasterData.KeyValue.GetFloatValue("matching_timeout_interval_h2h", 65);
		}
	}

	public bool IsTournament {
		get {
			return pvpMatchupType == Const.PvpMatchupType.Tournament
				&& TournamentParams != null;
		}
	}

	private class PvpRegisterResponse : SyncResponse
	{
		/// <summary>
		/// The server's client_id field carries the channel the tracker subscribes to.
		/// </summary>
		[JsonProperty("client_id")]
		public string channel { get; set; }
		
		[JsonProperty("pvpBattle")]
		public PvpBattle pvpBattle { get; set; }
	}
	
	public void StartMatching()
	{
		Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		// A fresh PvP id is made before the request, and every failure path below clears it again.
		gamer.newPvPId();
		
		Reporting.ReportAnalytics("PVP", "PVPMATCHINGSTART");
		Reporting.ReportCrittercismBeginTransaction("StartMatching");
		PvpMatchRequest request = new PvpMatchRequest(energy, leagueId, pvpMatchupType, pvpRankType, pvpBattleType, pvpMatchupData, TournamentId);

		Reporting.ClearPvpBreadcrumb();
		Reporting.ReportPvpBreadcrumb("request: /pvp/start");
		
		// pvp_start 
		BBRequest.Instance.Post<SupernovaResponseData<PvpRegisterResponse>>("/pvp/start", request, 
			(SupernovaResponseData<PvpRegisterResponse> response) => 
			{
				if (!response.Success)
				{
					Reporting.ReportAnalytics("PVP", "PVPMATCHINGERROR_1");
					Reporting.ReportCrittercismFailTransaction("StartMatching");

					// The server error code is passed to the view, which maps known codes to
					// messages.
					StartBattleError(response.ErrorCode);
					SuperNovaModelManager.Instance.Get<Gamer>().clearPvPId();
					return;
				}
				
				var os = new Dictionary<string, object>(){{"success", response.Success}, {"ErrorCode", response.ErrorCode}};
				Reporting.ReportPvpBreadcrumb("response: /pvp/start", os);

				// If there's already a battle in progress
				if (!String.IsNullOrEmpty(response.Result.pvpBattle.CurrentBattle)
					|| String.IsNullOrEmpty(response.Result.channel))
				{
					// An empty channel takes this same path, because there is nothing to subscribe
					// to.
					Reporting.ReportAnalytics("PVP", "PVPMATCHINGERROR_2");
					Reporting.ReportCrittercismFailTransaction("StartMatching");
					AlreadyInBattleError();
					SuperNovaModelManager.Instance.Get<Gamer>().clearPvPId();
					return;
				}
				channel = response.Result.channel;
				pubnubDetectDelay.SetChannel(channel);
				
				pubnubTracker = new PubnubTracker<PubnubBattleMessage>(channel);
				pubnubTracker.OnMessage += HandlePubnubMessage;
				
				matchingStartTime = ServerTime.CurrentServerUnixTime;
				// Both clocks start at the same instant, so the first heartbeat window counts from
				// the start of matching.
				lastHeartbeatTime = ServerTime.CurrentServerUnixTime;
				// This is the only place that enables timeout checks, so CheckTimeout does nothing
				// before a successful /pvp/start.
				timeoutCheckEnabled = true;
				
				MatchingStarted();
			}, true);
	}

	public virtual void ReportPvpBreadcrumb(string key) {
		Dictionary<string, object> os = new Dictionary<string, object>();
		Reporting.ReportPvpBreadcrumb(key, os);
	}

	public void OnSuspend()
	{
		ReportPvpBreadcrumb("Suspend");
	}

	public void OnResume()
	{
		ReportPvpBreadcrumb("Resume");
	}

	void SendCancelRequest()
	{
		SupernovaRequest.Post<SupernovaResponseData<SyncResponse>>(
			"/pvp/cancel",
			null,
			(SupernovaResponseData<SyncResponse> response) =>
		{
			// Do nothing.
		});
	}
	
	/// <summary>
	/// The cancel request's reply is ignored, and the attempt fails locally at once without waiting
	/// for the server.
	/// </summary>
	public void CancelMatching(bool isUserCancel)
	{
		this.isUserCancel = isUserCancel;
		SendCancelRequest();
		
		if (isUserCancel)
		{
			FailMatching("user_cancel_matching");
		}
		else
		{
			FailMatching("timeout");
		}
	}
	
	void AckPresence()
	{
		BBRequest.Instance.Post<SupernovaResponseData<SyncResponse>>(
			"/pvp/present",
			null,
			(SupernovaResponseData<SyncResponse> response) =>
		{
			// Do nothing.
		}, true);
	}
	
	/// <summary>
	/// Each heartbeat resets the window that IsTimeout compares with HeartbeatTimeoutDuration.
	/// </summary>
	void HeartbeatMatching()
	{
		lastHeartbeatTime = ServerTime.CurrentServerUnixTime;
	}
	
	void CleanupMatching(bool destroyPubnubTracker)
	{
		// Disabled before the tracker check, so a cancel that arrives before the channel exists
		// still stops timeout polling.
		timeoutCheckEnabled = false;
		
		if (pubnubTracker == null)
		{
			return;
		}
		
        pubnubDetectDelay.Flush();
		// Unsubscribing stops any further message from re-entering the ending paths.
		pubnubTracker.OnMessage -= HandlePubnubMessage;
		if (destroyPubnubTracker)
		{
			pubnubTracker.Destroy();
		}
	}
	
	void FailMatching(string reason)
	{
		Dictionary<string, object> os = new Dictionary<string, object>();
		os.Add("isUserCancel", this.isUserCancel.ToString());
		os.Add("reason", reason);
		Reporting.ReportAnalytics("PVP", "PVPMATCHINGFAILED", os);
		
		// Cleanup runs before the callback, so the view's reaction happens after polling and
		// message handling have stopped.
		CleanupMatching(true);
		MatchingFail(isUserCancel);
		Reporting.ReportCrittercismEndTransaction("StartMatching");

		SuperNovaModelManager.Instance.Get<Gamer>().clearPvPId();
	}

	void UnknownResult()
	{
		CleanupMatching(true);
		ResultUnknown();
		Reporting.ReportCrittercismEndTransaction("StartMatching");
		
		SuperNovaModelManager.Instance.Get<Gamer>().clearPvPId();
	}

	void UnearnedWin()
	{
		CleanupMatching(true);
		WinUnearned();
		Reporting.ReportCrittercismEndTransaction("StartMatching");

		SuperNovaModelManager.Instance.Get<Gamer>().clearPvPId();
	}

	void SucceedMatching(PubnubBattleMessage message)
	{
		// The tracker is unsubscribed but not destroyed, because the view passes it on to the
		// battle scene.
		CleanupMatching(false);
		MatchingSucceed(pubnubTracker, message.battleState, message.gameState);
	}

	float MatchingTimeout
	{
		get
		{
			if (this.pvpMatchupType == Const.PvpMatchupType.Tournament)
			{
				// The tournament window plus the grace period and forfeit delay, each 1 by
				// default; for example, a window of 30 gives 32.
				return BBUtils.GetTournamentMatchWindow()
					+ ThriftMasterData.KeyValue.GetIntValue("tournament_matchup_grace_period", 1)
					+ ThriftMasterData.KeyValue.GetIntValue("tournament_matchup_forfeit_delay", 1);
			}
			else if (this.pvpMatchupType == Const.PvpMatchupType.H2H)
			{
				return this.MatchingTimeoutIntervalH2h;
			}
			else
			{
				return this.MatchingTimeoutIntervalNormal;
			}
			
		}
	}

	void HandlePubnubMessage(string pubnubChannel, PubnubBattleMessage message)
	{
		Log.Info("Received Message: {0}", message.eventName);
		pubnubDetectDelay.DetectDelay();

		// Messages arriving after either limit is passed are dropped even before CheckTimeout has
		// cancelled, so a late start-game cannot win against a timeout.
		if (IsTimeout)
		{
			Log.Warning("Timed out already!");
			Reporting.ReportAnalytics("PVP", "PVPMATCHINGTIMEOUT");
			return;
		}

		var os = new Dictionary<string, object>(){{"eventName", message.eventName}};
		Reporting.ReportPvpBreadcrumb("PvpMessage", os);
		
		switch (message.eventName)
		{
			case "ack-presence": // Sent in response to `present` message
				AckPresence();
				break;
			case "heartbeat-matching":
				HeartbeatMatching();
				break;
			case "cancel-match":
				FailMatching("server_report_cancel_match");
				break;
			case "start-game":
				Reporting.ReportAnalytics("PVP", "PVPMATCHINGSTARTGAME");
				SucceedMatching(message);
				break;
			case "unearned-win":
				Reporting.ReportAnalytics("PVP", "PVPMATCHINGUNEARNEDWIN");
				UnearnedWin();
				break;
			case "unknown-result":
				Reporting.ReportAnalytics("PVP", "PVPMATCHINGUKNOWNRESULT");
				UnknownResult();
				break;
			default:
				Reporting.ReportPvpBreadcrumb(String.Format("Unknown event. eventName={0}", message.eventName));
				break;
		}
	}
	
	int ElapsedTotalTime
	{
		get { return ServerTime.CurrentServerUnixTime - matchingStartTime; }
	}
	
	int ElapsedHeartbeatTime
	{
		get { return ServerTime.CurrentServerUnixTime - lastHeartbeatTime; }
	}

	int HeartbeatTimeoutDuration
	{
		get { return ThriftMasterData.KeyValue.GetIntValue("pvp_matching_heartbeat_timeout", 10); }
	}

	private bool IsTimeout
	{
		// Both comparisons are strict: with a heartbeat at 1005 and the current time 1015 the gap
		// is 10, which does not time out, but at 1016 the gap is 11 and it does.
		get {	return (ElapsedTotalTime > MatchingTimeout) || (ElapsedHeartbeatTime > HeartbeatTimeoutDuration); }
	}
	
	public void CheckTimeout()
	{
		if(!timeoutCheckEnabled)
		{
			return;
		}
		
		if(IsTimeout)
		{
			Dictionary<string, object> os = new Dictionary<string, object>();
			string reason = "none";
			// When both limits are exceeded, the heartbeat reason overwrites the total-time
			// reason.
			if (ElapsedTotalTime > MatchingTimeout)
				reason = "TotalTimeTimeout";
			if (ElapsedHeartbeatTime > HeartbeatTimeoutDuration)
				reason = "HeartbeatTimeout";
			
			os.Add("reason", reason);
			os.Add("elapsedTotalTime", ElapsedTotalTime);
			os.Add("elapsedHeartbeatTime", ElapsedHeartbeatTime);

			Reporting.ReportPvpLogAnalytics("PVP", "PVPMATCHINGTIMEOUT", os);
			// This is reported as a non-user cancel, so the view shows the no-opponent popup
			// instead of silently leaving the scene.
			CancelMatching(false);
		}
	}
}
