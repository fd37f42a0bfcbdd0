/*
 * Runs the player-versus-player battle scene on top of the shared battle controller. Init wires
 * the model's message callback to HandlePvpMessage, and Update drains the model's message queue
 * only while CanInteract holds. Each message either resyncs the board from server state (coin
 * flip, then the player's replayed command, then the opponent's) or ends the match through popups,
 * cut-ins and HandlePvpEnd. Player choices go to /pvp/act, selection timeouts to /pvp/idle and
 * forfeits to /pvp/forfeit. The isSyncing and playerPvpSelected flags gate input across these
 * coroutines, and Init must run before Update because pvpSceneModel is dereferenced there.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using BridaFen.MVP;
using BridaFen.Common;
using BridaFen.Supernova.Client;
using System;
using BattleCommand = BattleScene.BattleCommand;

/// <summary>
/// The attribute guarantees a BoostEffectController on this GameObject; Init separately reads one
/// from the view for the boost displays in StartPreTransitionSequence.
/// </summary>
[RequireComponent(typeof(BoostEffectController))]
public class PvPController : BattleBaseController {
	private PvPSceneModel pvpSceneModel;
	/// <summary>
	/// Length of the selection countdown in seconds; 20 is kept unless Init parses the
	/// "pvp_battle_timer" master value as a float.
	/// </summary>
	private float pvpBattleTimer = 20f;
	private BoostEffectController boostEffectController;
	/// <summary>
	/// Set on the first coin-flip turn so that turn plays TossCoin; every later coin-flip turn
	/// plays FlipRoles instead.
	/// </summary>
	private bool battleStarted = false;
	/// <summary>
	/// Marks that this sync cycle already has a selection, made by the player or forced by the
	/// timer; it blocks a second pick and is cleared at the end of UpdateSyncWithGameState.
	/// </summary>
	private bool playerPvpSelected = false;
	/// <summary>
	/// True while UpdateSyncWithGameState runs; it makes CanInteract false, so queued messages and
	/// player taps wait until the board matches server state.
	/// </summary>
	private bool isSyncing = false;
	/// <summary>
	/// Set only by OnSendForfeit and read only for analytics, to tell whether this client sent the
	/// forfeit.
	/// </summary>
	private bool forfeitSent = false;
	/// <summary>
	/// Token from Reporting.GetStart, handed back to ReportEnd to time the asset download.
	/// </summary>
	private object assetDownloadStartTimeStamp = null;
	/// <summary>
	/// Server Unix time of the last Suspend; Resume subtracts it, so suspending at 1000 and
	/// resuming at 1045 gives suspendDuration 45 for the error analytics.
	/// </summary>
	private int lastsuspendedTime = 0;
	private int suspendDuration = 0;
	private NetworkReachability lastReachablility;

	/// <summary>
	/// Read by HandleFailedResponse to suppress the generic error popup when it is true.
	/// </summary>
	private bool IsPubnubNetworkTimeout { get; set; }

	/// <summary>
	/// Seeds the reachability baseline so the first Update compares against the real state rather
	/// than the enum default and logs no false change.
	/// </summary>
	public void Start() {
		lastReachablility = Application.internetReachability;
	}

	/// <summary>
	/// Records when the app was suspended; Resume uses this to measure the gap.
	/// </summary>
	public override void Suspend() {
		lastsuspendedTime = ServerTime.CurrentServerUnixTime;
		Dictionary<string, object> data = new Dictionary<string, object>();
		Reporting.ReportPvpBreadcrumb("Suspend", data);
	}
	
	/// <summary>
	/// If Resume runs with no earlier Suspend, lastsuspendedTime is still 0 and the duration equals
	/// the current server time.
	/// </summary>
	public override void Resume() {
		Dictionary<string, object> data = new Dictionary<string, object>();
		Reporting.ReportPvpBreadcrumb("Resume", data);
		suspendDuration = ServerTime.CurrentServerUnixTime - lastsuspendedTime;
	}
	
	/// <summary>
	/// Logs the requested asset paths, starts the download timer and shows the PvP loading view;
	/// OnAssetDownloadFinished closes both.
	/// </summary>
	protected override void OnAssetDownloadStarted(HashSet<string> assetPaths) {
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("assets", assetPaths);
		Reporting.ReportPvpBreadcrumb("AssetDownloadStart", data);
		
		assetDownloadStartTimeStamp = Reporting.GetStart();
		ShowLoading(0.5f, LoadingViewModel.HintType.PvP, true);
	}

	/// <summary>
	/// Ends the timing started in OnAssetDownloadStarted using the stored token, then hides the
	/// loading view.
	/// </summary>
	protected override void OnAssetDownloadFinished() {
		Dictionary<string, object> data = new Dictionary<string, object>();
		Reporting.ReportPvpBreadcrumb("AssetDownloadFinish", data);
		
		Reporting.ReportEnd("PVP", "PVPASSETDOWNLOAD", null, assetDownloadStartTimeStamp);
		HideLoading();
	}

	/// <summary>
	/// True only when the model has commands, the opponent's command list exists, and that list
	/// holds no non-animation command yet; a missing opponent list yields false.
	/// </summary>
	private bool IsCoinFlipTurn {
		get {
			if (pvpSceneModel.HasCommands) {
				BattleCommandList command = pvpSceneModel.BattleState.commands.TryGetValue(pvpSceneModel.opponentTeamName);
				if (command != null && command.GetLastNonAnimationCommand() == null) {
					return true;
				}
			}
			return false;
		}
	}
	
	/// <summary>
	/// All four conditions must be clear. Update uses this to hold back the message queue, and
	/// PlayerSelectChacter uses it to reject taps.
	/// </summary>
	private bool CanInteract {
		get {
			return !IsProcessingBattleSequence && !MVPStack.Instance.IsLoading && !BBRequest.Instance.IsRequesting() && !isSyncing;
		}
	}

	/// <summary>
	/// Rejects a selection while a battle sequence, scene load, request or sync is in progress,
	/// without reaching the base logic.
	/// </summary>
	protected override bool PlayerSelectChacter(BattleCommanderSelector selector, bool useSkill) {
		if (!CanInteract) {
			return false;
		}
		return base.PlayerSelectChacter(selector, useSkill);
	}

	/// <summary>
	/// Waits until the timeout popup is dismissed, then branches on the model's winner; Unknown and
	/// any unlisted value skip the cut-ins and go straight to HandlePvpEnd.
	/// </summary>
	private IEnumerator HandleTimeoutEndGame() {
		yield return view.StartCoroutine(WaitForTimeoutEndGamePopup());
		switch (pvpSceneModel.GetPlayerWin()) {
		case PvPSceneModel.PvPWin.Player:
			ReportPvpTimeoutEnd("player");
			yield return view.StartCoroutine(HandleWin());
			break;
		case PvPSceneModel.PvPWin.Opponent:
			ReportPvpTimeoutEnd("opponent");
			yield return view.StartCoroutine(HandleLose());
			break;
		default:
		case PvPSceneModel.PvPWin.Unknown:
			ReportPvpTimeoutEnd("unknown");
			yield return view.StartCoroutine(HandlePvpEnd());
			break;
		}
	}

	/// <summary>
	/// Same flow as HandleTimeoutEndGame for forfeit or cheat endings, using the early-end popup
	/// text and analytics event.
	/// </summary>
	private IEnumerator HandleEarlyEndGame() {
		yield return view.StartCoroutine(WaitForEarlyEndGamePopup());
		switch (pvpSceneModel.GetPlayerWin()) {
		case PvPSceneModel.PvPWin.Player:
			ReportPvpEarlyEnd("player");
			yield return view.StartCoroutine(HandleWin());
			break;
		case PvPSceneModel.PvPWin.Opponent:
			ReportPvpEarlyEnd("opponent");
			yield return view.StartCoroutine(HandleLose());
			break;
		default:
		case PvPSceneModel.PvPWin.Unknown:
			ReportPvpEarlyEnd("unknown");
			yield return view.StartCoroutine(HandlePvpEnd());
			break;
		}
	}

	/// <summary>
	/// Passes a null result, so GoToPvpHome skips the status sync and builds no results popup.
	/// </summary>
	private void ExitPvpWithoutResultsOrStatus() {
		view.StartCoroutine(GoToPvpHome(null));
	}

	/// <summary>
	/// Fetches the server's PvP status for the current game id, or an empty id if there is no game
	/// state, and replaces the gamer's PvP stats when the response carries them.
	/// </summary>
	private IEnumerator SyncPvpStatus() {
		Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		bool isRequestComplete = false;
		BBRequest.Instance.Get<SupernovaResponseData<PvpStatusResponse>>(
			string.Format("/pvp/status?gameId={0}", pvpSceneModel.GameState != null ? pvpSceneModel.GameState.id : string.Empty),
			delegate(SupernovaResponseData<PvpStatusResponse> response) {
				// The flag is set before the null checks, so a null or empty response still ends
				// the wait loop below.
				isRequestComplete = true;
				if (response != null && response.Result != null && response.Result.updatedPvpStats != null) {
					gamer.Pvp = response.Result.updatedPvpStats;
				}
			}, true);

		// Polls once per frame until the request callback has run.
		while (!isRequestComplete) {
			yield return null;
		}
	}

	/// <summary>
	/// Returns early if the gamer, model or game state is missing. The result is looked up by the
	/// gamer's id as a string, and a missing entry counts as a loss in the report.
	/// </summary>
	private IEnumerator HandlePvpEnd() {
		Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		if (gamer == null || pvpSceneModel == null || pvpSceneModel.GameState == null) {
			yield break;
		}
		// Holds the stats object from before the status request in GoToPvpHome, so the leaderboard
		// below reports the LP held before that sync.
		GamerPvp gamerPvp = gamer.Pvp;
		PvpResult battleResult = null;
		if (pvpSceneModel.BattleState != null && pvpSceneModel.BattleState.battleResult != null) {
			battleResult = pvpSceneModel.BattleState.battleResult.TryGetValue(gamer.Id.ToString());
		}

		string matchId = pvpSceneModel.GameState.id;
		bool isWinner = battleResult != null && battleResult.win;
		string player1Id = pvpSceneModel.GetTeamName(Const.Team.Player);
		string player2Id = pvpSceneModel.GetTeamName(Const.Team.Enemy);
		ReportPvpBattleEnd(matchId, player1Id, player2Id, isWinner);

		// A league change is detected by comparing league ids for rankBefore and rankAfter; for
		// example, ids 3 then 4 report PVPLEAGUEUP, and ids 4 then 3 report PVPLEAGUEDOWN.
		if (battleResult != null) {
			ThriftMasterData.PvpLeague startLeague = ThriftMasterData.PvpLeague.GetLeagueByLP(battleResult.rankBefore);
			ThriftMasterData.PvpLeague endLeague = ThriftMasterData.PvpLeague.GetLeagueByLP(battleResult.rankAfter);
			if (startLeague != null && endLeague != null && startLeague.Id != endLeague.Id) {
				ReportPvpLeagueChange(startLeague.Id, endLeague.Id);

				// A research tree unlock is reported only when the new league reaches or passes
				// the highest league stored on the gamer.
				if (gamerPvp != null && endLeague.Id >= gamerPvp.HighestLeague) {
					ThriftMasterData.ResearchTree tree = ThriftMasterData.ResearchTree.GetTreeUnlockedByPvp(endLeague.Id);
					if (tree != null) {
						Reporting.ReportResearchTreeUnlock(tree.Id);
					}
				}
			}
		}

		if (gamerPvp != null) {
			UpdateLeaderboard(gamerPvp.Lp);
		}

		// Input is released before leaving, and GoToPvpHome runs on its own rather than being
		// waited on here.
		BlockInput(false, false);
		view.StartCoroutine(GoToPvpHome(battleResult));
		yield return null;
	}

	/// <summary>
	/// Picks the scene to return to and builds the results popup. The league id comes from the
	/// battle state unless the result moved the player to another league, in which case ToLeague is
	/// used.
	/// </summary>
	private IEnumerator GoToPvpHome(PvpResult battleResult) {
		PubnubBattleState battleState = pvpSceneModel.BattleState;

		int leagueId = battleState.LeagueId;
		Const.PvpBattleType battleType = pvpSceneModel.PvpBattleType;
		Const.PvpMatchupType matchupType = pvpSceneModel.PvpMatchupType;
		Const.PvpRankType rankType = pvpSceneModel.PvpRankType;
		EventStatus.Event currentEvent = pvpSceneModel.CurrentEvent;
		PvpResultsPopupModel pvpResultModel = null;
		if (battleResult != null) {
			if (battleResult.FromLeague != battleResult.ToLeague) {
				leagueId = battleResult.ToLeague;
			}
			// For platoon battles, the per-battle winners and both decks are copied into the
			// result before the popup model is built from it.
			if (battleType == Const.PvpBattleType.PLATOON) {
				// Every team should know the battle result so platoon winners will be written into battleState.state
				battleResult.SetPlatoonResult(battleState.state.battleWinners, battleState.PlayerDeck, battleState.OpponentDeck);
			}

			// Refreshes the gamer's PvP stats before the results popup model is created.
			yield return view.StartCoroutine(SyncPvpStatus());

			pvpResultModel = new PvpResultsPopupModel(
				battleState.OpponentName,
				battleState.OpponentId,
				battleResult,
				battleState.isLivePlayer(),
				matchupType,
				battleType,
				rankType,
				currentEvent,
				null);
		}

		// Tournament events land on home first, with history kept, and the tournament progress
		// scene with the results is pushed on top of it.
		if (currentEvent != null && currentEvent.IsPvpTournament) {
			// go home first. TournamentEventProgress will not be accessible from event home (PVP event cannot be shown there)
			MVPStack.Instance.Push(new Scene(SceneName.HomeScene, null), StackBehaviour.ReplaceAll | StackBehaviour.History | StackBehaviour.DontPop);
			TournamentEventModel tournamentProgressModel = new TournamentEventModel(currentEvent.TournamentId, currentEvent);	
			tournamentProgressModel.PvpResultModel = pvpResultModel;
			MVPStack.Instance.Push(new Scene(SceneName.TournamentEventProgressScene, tournamentProgressModel), StackBehaviour.None);
		} else {
			// Other matches replace the battle scene with the match scene; its tier comes from the
			// league id chosen above.
			PvpMatchSceneModel sceneModel = new PvpMatchSceneModel(matchupType, battleType, rankType, currentEvent, ThriftMasterData.PvpLeague.CalcTier(leagueId));
			sceneModel.PvpResultModel = pvpResultModel;		
			MVPStack.Instance.Push(new Scene(SceneName.PvpMatchScene, sceneModel), StackBehaviour.Replace);
		}

		// Clears the gamer's stored PvP id once navigation has been queued.
		Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		gamer.clearPvPId();
		
	}

	/// <summary>
	/// Adds a snapshot of the interaction flags, suspend gap and network state to an analytics
	/// payload; it requires a non-null BattleState.
	/// </summary>
	private void AddPvpErrorParam(Dictionary<string, object> dict) {
		dict.Add("isLivePlayer", pvpSceneModel.BattleState.isLivePlayer().ToString());
		dict.Add("isPvpRunning", pvpSceneModel.IsPvpRunning.ToString());
		dict.Add("ProcessingBattle", IsProcessingBattleSequence.ToString());
		dict.Add("MvpLoading", MVPStack.Instance.IsLoading.ToString());
		dict.Add("BBRequesting", BBRequest.Instance.IsRequesting().ToString());
		dict.Add("isSyncing", isSyncing.ToString());
		dict.Add("weForfeit", forfeitSent.ToString());
		dict.Add("suspendDuration", suspendDuration.ToString());
		dict.Add("noNetwork", Application.internetReachability == NetworkReachability.NotReachable);
	}
	/// <summary>
	/// Reports why the match ended early; for a forfeit it also records whether this client sent
	/// it.
	/// </summary>
	private void ReportPvpEarlyEndMessage(PvPSceneModel.PvPMessageType type) {
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("isLivePlayer", pvpSceneModel.BattleState.isLivePlayer().ToString());
		dict.Add("reason", type.ToString());
		if (type.Equals(PvPSceneModel.PvPMessageType.Forfeit)) {
			dict.Add("weForfeit", forfeitSent.ToString());
		}
		Reporting.ReportAnalytics("PVP", "PVPEARLYENDMESSAGE", dict);
	}

	/// <summary>
	/// Minimal payload for a server timeout ending: live-player flag and a fixed reason.
	/// </summary>
	private void ReportPvpTimeoutEndMessage() {
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("isLivePlayer", pvpSceneModel.BattleState.isLivePlayer().ToString());
		dict.Add("reason", "timeout");
		Reporting.ReportAnalytics("PVP", "PVPTIMEOUTENDMESSAGE", dict);
	}

	/// <summary>
	/// Reports a normal end with only the live-player flag; the detailed state goes to the
	/// error-style reports below.
	/// </summary>
	private void ReportPvpNormalEndMessage() {
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("isLivePlayer", pvpSceneModel.BattleState.isLivePlayer().ToString());
		Reporting.ReportAnalytics("PVP", "PVPNORMALENDMESSAGE", dict);
	}

	/// <summary>
	/// This report and the ones below go through ReportPvpLogAnalytics with the full
	/// AddPvpErrorParam snapshot.
	/// </summary>
	private void ReportPvpPubnubTimeOut() {
		Dictionary<string, object> dict = new Dictionary<string, object>();
		AddPvpErrorParam(dict);
		Reporting.ReportPvpLogAnalytics("PVP", "PVPPUBNUBTIMEOUT", dict);
	}
		
	private void ReportPvpAbandon() {
		Dictionary<string, object> dict = new Dictionary<string, object>();
		AddPvpErrorParam(dict);
		Reporting.ReportPvpLogAnalytics("PVP", "PVPABANDON", dict);
	}
		
	/// <summary>
	/// The team argument records which side the model named as winner: "player", "opponent" or
	/// "unknown".
	/// </summary>
	private void ReportPvpEarlyEnd(string team) {
		Dictionary<string, object> dict = new Dictionary<string, object>();
		AddPvpErrorParam(dict);
		dict.Add("win", team);
		Reporting.ReportPvpLogAnalytics("PVP", "PVPEARLYEND", dict);
	}

	private void ReportPvpTimeoutEnd(string team) {
		Dictionary<string, object> dict = new Dictionary<string, object>();
		AddPvpErrorParam(dict);
		dict.Add("win", team);
		Reporting.ReportPvpLogAnalytics("PVP", "PVPTIMEOUTEND", dict);
	}

	/// <summary>
	/// Static so ToPVPCoroutine can call it without an instance; beforeCutin selects the
	/// "PVPREADY-2" event name.
	/// </summary>
	public static void ReportPvpReady(bool success, bool beforeCutin) {
		string eventName = beforeCutin ? "PVPREADY-2" : "PVPREADY";
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("success", success.ToString());
		Reporting.ReportAnalytics("PVP", eventName, dict);
	}

	/// <summary>
	/// Match summary analytics; tournament matches get extra battle data appended before sending.
	/// </summary>
	private void ReportPvpBattleEnd(string matchId, string playerId1, string playerId2, bool isWinner) {
		bool isTournament = pvpSceneModel.PvpMatchupType == Const.PvpMatchupType.Tournament;
		bool isLive = pvpSceneModel.BattleState.isLivePlayer();
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("pvpInstanceId", matchId);
		dict.Add("player1", playerId1);
		dict.Add("player2", playerId2);
		dict.Add("winner", isWinner.ToString());
		dict.Add("lpTier", pvpSceneModel.PvpTier);
		dict.Add("battleType", pvpSceneModel.PvpBattleType.ToString());
		dict.Add("isTournament", isTournament.ToString());
		dict.Add("matchLength", pvpSceneModel.MatchLength);
		dict.Add("isLivePlayer", isLive.ToString());
		if (isTournament) {
			TournamentWrapper.TournamentManager.AddTournamentAnalyticsBattleData(dict);
		}
		Reporting.ReportAnalytics("PVP", "PVPBATTLEEND", dict);
	}

	/// <summary>
	/// Defaults to a league-up event and switches to league-down when the old id is greater; the
	/// caller never passes equal ids.
	/// </summary>
	private void ReportPvpLeagueChange(int startLeague, int endLeague) {
		string eventName = "PVPLEAGUEUP";
		if (startLeague > endLeague) {
			eventName = "PVPLEAGUEDOWN";
		}

		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("oldLeagueId", startLeague.ToString());
		dict.Add("newLeagueId", endLeague.ToString());
		Reporting.ReportAnalytics("PVP", eventName, dict);
	}

	/// <summary>
	/// Only submits when the platform social user is authenticated; the outcome is only logged.
	/// </summary>
	private void UpdateLeaderboard(int leaguePoints) {
		if (Social.localUser.authenticated) {
			int score = leaguePoints;
			Social.ReportScore (score, "YOUR_LEADERBOARD_ID", (bool success) => {
				if (success) {
					Log.Info ("Reported league points of " + leaguePoints);
				} else {
					Log.Error ("Error reporting league points of " + leaguePoints);
				}
			});
		}
	}

	/// <summary>
	/// The popup's dismiss callback clears the captured flag, and the loop polls it each frame so
	/// the caller can yield until dismissal.
	/// </summary>
	private IEnumerator WaitForTimeoutEndGamePopup() {
		bool wait = true;
		ShowTimeoutEndGamePopup(() => {
			wait = false;
		});
		while (wait) {
			yield return null;
		}
	}

	private IEnumerator WaitForEarlyEndGamePopup() {
		bool wait = true;
		ShowEarlyEndGamePopup(() => {
			wait = false;
		});
		while (wait) {
			yield return null;
		}
	}

	/// <summary>
	/// Generic error popup; confirming blocks input and runs HandlePvpEnd with whatever result data
	/// exists.
	/// </summary>
	private void ShowPvpErrorPopup() {
		StandardPopupDataModel popupModel = StandardPopupDataModel.Ok(
			BBLocalization.Get ("popup_title_pvp_error", null),
			BBLocalization.Get ("popup_content_pvp_error", null),
			delegate {
			BlockInput(true, false);
			view.StartCoroutine(HandlePvpEnd());
		});

		// Adds the popup on top when the current top of the stack is modal; otherwise it is pushed
		// with no special stacking.
		StackBehaviour behavior = MVPStack.Instance.Peek().IsModal ? StackBehaviour.Add : StackBehaviour.None;
		MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene, true), behavior);
	}

	/// <summary>
	/// Timeout popup; confirming leaves through ExitPvpWithoutResultsOrStatus, so no results are
	/// shown and no status is synced.
	/// </summary>
	private void ShowPubnubNetworkTimeoutPopup() {
		// Foe some reason there is some async work going on in the background.
		// Abort all in the hope of preventing that.
		BBRequest.Instance.AbortAll();

		// Hide any leftover modal behind the popup.
		MVPStack.Instance.HideModals();

		string contentString = BBLocalization.Get ("popup_content_pvp_timeout", null);
		StandardPopupDataModel popupModel = StandardPopupDataModel.Ok(
			BBLocalization.Get ("popup_title_pvp_timeout", null),
			contentString,
			delegate {
			BlockInput(true, false);
			ExitPvpWithoutResultsOrStatus();
		});

		StackBehaviour behavior = MVPStack.Instance.Peek().IsModal ? StackBehaviour.Add : StackBehaviour.None;
		MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene, true), behavior);
	}

	/// <summary>
	/// Shown when the match is abandoned; confirming ends the match through HandlePvpEnd, like the
	/// error popup.
	/// </summary>
	private void ShowPvpAbandonPopup() {
		StandardPopupDataModel popupModel = StandardPopupDataModel.Ok(
			BBLocalization.Get ("popup_title_pvp_abandon", null),
			BBLocalization.Get ("popup_content_pvp_abandon", null),
			delegate {
			BlockInput(true, false);
			view.StartCoroutine(HandlePvpEnd());
		});

		StackBehaviour behavior = MVPStack.Instance.Peek().IsModal ? StackBehaviour.Add : StackBehaviour.None;
		MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene, true), behavior);
	}

	/// <summary>
	/// Reuses the early-end popup with the timeout-specific win and lose strings.
	/// </summary>
	private void ShowTimeoutEndGamePopup(Action onPopupDismissed = null) {
		ShowEarlyEndGamePopup(onPopupDismissed, true);
	}

	/// <summary>
	/// Starts from generic error text. The player's own result decides win or lose text; if it is
	/// missing, the opponent's result is inverted; for example, an opponent entry with win true
	/// gives the lose text.
	/// </summary>
	private void ShowEarlyEndGamePopup(Action onPopupDismissed = null, bool wasTimeout = false) {
		string title = BBLocalization.Get("popup_title_pvp_error", null);
		string content = BBLocalization.Get("popup_content_pvp_error", null);

		string loseTitle = BBLocalization.Get ("popup_title_pvp_forfeit_lose", null);
		string loseContent = BBLocalization.Get ("popup_content_pvp_forfeit_lose", null);
		string winTitle = BBLocalization.Get ("popup_title_pvp_forfeit_win", null);
		string winContent = BBLocalization.Get ("popup_content_pvp_forfeit_win", null);

		if (wasTimeout) {
			loseTitle = BBLocalization.Get("popup_title_pvp_timeout_lose", null);
			loseContent = BBLocalization.Get("popup_content_pvp_timeout_lose", null);
			winTitle = BBLocalization.Get("popup_title_pvp_timeout_win", null);
			winContent = BBLocalization.Get("popup_content_pvp_timeout_win", null);
		}

		PvpResult battleResult;
		if (pvpSceneModel.BattleState.battleResult.TryGetValue(pvpSceneModel.playerTeamName, out battleResult)) {
			if (battleResult.win) {
				title = winTitle;
				content = winContent;
			} else {
				title = loseTitle;
				content = loseContent;
			}
		} else if (pvpSceneModel.BattleState.battleResult.TryGetValue(pvpSceneModel.opponentTeamName, out battleResult)) {
			if (battleResult.win) {
				title = loseTitle;
				content = loseContent;
			} else {
				title = winTitle;
				content = winContent;
			}
		}
		// If neither team has a battleResult (due to one team forfeiting), then use the default of a PVP error
		StandardPopupDataModel popupModel = StandardPopupDataModel.Ok(
			title,
			content,
			delegate {
				if (onPopupDismissed != null) {
					onPopupDismissed();
				}
			});

		StackBehaviour behavior = MVPStack.Instance.Peek().IsModal ? StackBehaviour.Add : StackBehaviour.None;
		MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene, true), behavior);
	}

	/// <summary>
	/// Starts the selection countdown with a ready sound; when it reaches zero, it forces a timeout
	/// only if no selection was made.
	/// </summary>
	private void StartPvpSelectedTimer() {
		view.timer.StartCountDown(pvpBattleTimer);
		SoundManager.Instance.PlaySoundEffect(SoundManager.SoundEffect.PvpReady);
		view.timer.SetZeroTrigger(delegate {
			if (!playerPvpSelected) {
				PvpSelectTimeout();
			}
		});
	}

	/// <summary>
	/// Acts only while the model waits for the player. It blocks input and marks the cycle as
	/// selected so a late tap is ignored, then reports the turn as idle.
	/// </summary>
	private void PvpSelectTimeout() {
		BattleBaseModel.BattleProgress turnPhase = pvpSceneModel.GetBattleProgress();
		if (turnPhase != BattleBaseModel.BattleProgress.WAIT_PLAYER) {
			return;
		}
		BlockInput(true, false);
		playerPvpSelected = true;
		SendPvpIdle(pvpSceneModel.GameState.turn);
	}

	/// <summary>
	/// Posts the current turn to /pvp/idle; a failed response goes to HandleFailedResponse, which
	/// may show the error popup.
	/// </summary>
	private void SendPvpIdle(int turn) {
		Dictionary<string, int> args = new Dictionary<string, int>();
		args.Add("turn", turn);

		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("turn", turn);
		Reporting.ReportPvpBreadcrumb("request: /pvp/idle", data);

		BBRequest.Instance.Post<SupernovaResponseData<SyncResponse>>("/pvp/idle", args, delegate(SupernovaResponseData<SyncResponse> response) {
			data = new Dictionary<string, object>();
			data.Add("success", response.Success);
			data.Add("ErrorCode", response.ErrorCode);
			Reporting.ReportPvpBreadcrumb("response: /pvp/idle", data);
			HandleFailedResponse<SyncResponse>(response);
		}, true);
	}

	/// <summary>
	/// The countdown is paused while the forfeit prompt is active and resumed when it closes.
	/// </summary>
	private void OnForfeitStatusChanged(bool forfeiting) {
		if (forfeiting) {
			view.timer.PauseCountDown();
		} else {
			view.timer.ResumeCountDown();
		}
	}

	/// <summary>
	/// Rebuilds the board from server state in a fixed order: coin flip, player replay, then
	/// opponent replay. Each step is awaited so selections land on the right unit slots.
	/// </summary>
	private IEnumerator UpdateSyncWithGameState() {
		isSyncing = true;

		yield return view.StartCoroutine(SyncCoinFlipWithGameState());
		yield return view.StartCoroutine(SyncPlayerWithGameState());
		yield return view.StartCoroutine(SyncOpponentWithGameState());

		// An animation round stops the timer and plays the battle sequence; otherwise, when every
		// player unit is assigned, it posts a selection with no unit, and outside a coin-flip turn
		// it restarts the timer and releases input.
		if (pvpSceneModel.BattleState.animationRound) {
			view.timer.StopCountDown();
			view.roundIndicator.HideAll();
			view.StartCoroutine(ProcessBattleSequence());
		} else {
			if (AllPlayerUnitsAssigned) {
				SendPvpSelectionData(null);
			} else if (!IsCoinFlipTurn) {
				StartPvpSelectedTimer();
				BlockInput(false, false);
			}
		}

		// Runs before the flags are cleared, so a rage character is auto-picked while isSyncing is
		// still true.
		AutoAssignRageUnit();

		isSyncing = false;
		playerPvpSelected = false;
		FixCommanderSelectorsState();
	}

	/// <summary>
	/// Shows the waiting text only when no message is queued and the match has not ended, so an
	/// incoming result isn't masked.
	/// </summary>
	protected override void BattleSequenceFinished () {
		if (!pvpSceneModel.IsMessageQueued && !pvpSceneModel.IsPvpEnded) {
			view.timer.ShowWaitMessage();
		}
	}

	/// <summary>
	/// On a coin-flip turn, plays the toss or the role flip for the first attacker, then starts the
	/// timer and releases input; otherwise it does nothing.
	/// </summary>
	private IEnumerator SyncCoinFlipWithGameState() {
		if (IsCoinFlipTurn) {
			if (!battleStarted) {
				battleStarted = true;
				yield return view.StartCoroutine(view.roundIndicator.TossCoin(pvpSceneModel.BattleState.isFirstAttacker()));
			} else {
				yield return view.StartCoroutine(view.roundIndicator.FlipRoles(pvpSceneModel.BattleState.isFirstAttacker()));
			}

			StartPvpSelectedTimer();
			BlockInput(false, false);
		}
	}

	/// <summary>
	/// Replays the player's last choice only when the server counts more non-animation turns this
	/// round than units assigned locally; for example, 2 against 1 replays it. A command of 99 is
	/// skipped.
	/// </summary>
	private IEnumerator SyncPlayerWithGameState() {
		if (pvpSceneModel.HasCommands) {
			BattleCommandList playerCommands = pvpSceneModel.BattleState.commands.TryGetValue(pvpSceneModel.playerTeamName);
			if (playerCommands != null && PvPSceneModel.NumberOfNonAnimationTurnsThisRound(playerCommands.commandList) > GetNumberOfAssignedUnits(view.playerUnits)) {
				BattleCommand lastPlayerCommand = pvpSceneModel.BattleState.commands[pvpSceneModel.playerTeamName].GetLastNonAnimationCommand();
				if (lastPlayerCommand != null && lastPlayerCommand.cmd != 99) {
					bool wait = true;
					SelectCharacter(playerSelectors[lastPlayerCommand.cmd], lastPlayerCommand.IsSkillUsed, delegate {
						playerSelectors[lastPlayerCommand.cmd].SetSelected(true);
						wait = false;
					}, false);
					while (wait) {
						yield return null;
					}
				}
			}
		}
	}

	/// <summary>
	/// Mirrors the player replay for the opponent, and also checks that the command index falls
	/// within the opponent selectors before using it.
	/// </summary>
	private IEnumerator SyncOpponentWithGameState() {
		if (pvpSceneModel.HasCommands) {
			List<BattleCommanderSelector> opponentSelectors = base.opponentSelectors;
			BattleCommandList opponentCommands = pvpSceneModel.BattleState.commands.TryGetValue(pvpSceneModel.opponentTeamName);
			if (opponentCommands != null && PvPSceneModel.NumberOfNonAnimationTurnsThisRound(opponentCommands.commandList) > GetNumberOfAssignedUnits(view.opponentUnits)) {
				BattleCommand lastOpponentCommand = pvpSceneModel.BattleState.commands[pvpSceneModel.opponentTeamName].GetLastNonAnimationCommand();
				if (lastOpponentCommand != null) {
					int opponentSelectIndex = lastOpponentCommand.cmd;
					if (opponentSelectIndex >= 0 && opponentSelectIndex < opponentSelectors.Count && opponentSelectors[opponentSelectIndex] != null) {
						yield return view.StartCoroutine(OnOpponentSelectCharacter(
							opponentSelectors[opponentSelectIndex],
							lastOpponentCommand.IsSkillUsed));
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Sends 99 when there is no unit or its character index is -1, otherwise that index; skill is
	/// 1 when the unit uses a skill. For example, index 2 with a skill sends cmd 2 and skillCmd 1.
	/// </summary>
	private void SendPvpSelectionData(BattleUnit selectedUnit, bool animationRound = false) {
		int turn = pvpSceneModel.GameState.turn;
		int battleCommand = 99;
		int skillCommand = 0;
		if (selectedUnit != null) {
			battleCommand = selectedUnit.BattleCharacterIndex;
			if (battleCommand == -1) {
				battleCommand = 99;
			}
			
			if (selectedUnit.IsUsingSkill ()) {
				skillCommand = 1;
			}
		}

		SendPvpAction(turn, battleCommand, skillCommand, animationRound);
	}

	/// <summary>
	/// Wraps the choice in a BattleCommand and posts it with the turn to /pvp/act; the same payload
	/// is logged as a breadcrumb.
	/// </summary>
	private void SendPvpAction(int turn, int battleCommand, int skillCommand, bool animationRound) {
		// create pvp action request
		BattleCommand action = new BattleCommand ();
		action.cmd = battleCommand;
		action.skillCmd = skillCommand;
		action.animationRound = animationRound;

		// set up request
		Dictionary<string, object> args = new Dictionary<string, object>();
		args.Add("action", action);
		args.Add("turn", turn);

		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("action", action);
		data.Add("turn", turn);
		Reporting.ReportPvpBreadcrumb("request: /pvp/act", data);

		// send data to server
		BBRequest.Instance.Post<SupernovaResponseData<SyncResponse>>("/pvp/act", args, delegate(SupernovaResponseData<SyncResponse> response) {
			data = new Dictionary<string, object>();
			data.Add("success", response.Success);
			data.Add("ErrorCode", response.ErrorCode);
			Reporting.ReportPvpBreadcrumb("response: /pvp/act", data);
			HandleFailedResponse<SyncResponse>(response);
		}, true);
	}

	/// <summary>
	/// Places the opponent's pick in the first free opponent slot and pairs it with the player unit
	/// at the same index; if no slot is free, it only yields.
	/// </summary>
	private IEnumerator OnOpponentSelectCharacter(BattleCommanderSelector selector, bool useSkill) {
		BattleUnit opponent = GetFirstUnassignedUnit(view.opponentUnits);
		
		if (opponent) {
			opponent.AssignUnit(selector.GetBattleCharacter(), selector.BattleCharacterIndex, useSkill);
			selector.Show(false);
			
			//assuming will have an equal number of player units as opponent.
			BattleUnit playerUnit = null;
			int index = opponent.Index;
			if (index >= 0) {
				playerUnit = view.playerUnits[index];
			}

			// The full-character display runs alongside while the move-in is awaited.
			view.StartCoroutine(opponent.ShowFullCharacter());
			yield return view.StartCoroutine(opponent.MoveIn(delegate() {
				MoveInCallback(playerUnit, opponent, true);
			}));
		}
		yield return 0;
	}

	/// <summary>
	/// Dispatches server messages. Round and battle changes resync the board; early, timeout and
	/// normal ends stop the timer; client timeouts halt every view coroutine and request before
	/// showing the timeout popup.
	/// </summary>
	private void HandlePvpMessage(PvPSceneModel.PvPMessageType type) {
		switch (type) {
		case PvPSceneModel.PvPMessageType.NextBattle:
			view.StartCoroutine(UpdateSyncWithGameState());
			break;
		case PvPSceneModel.PvPMessageType.NextRound:
			view.StartCoroutine(UpdateSyncWithGameState());
			break;
		case PvPSceneModel.PvPMessageType.Cheat:
		case PvPSceneModel.PvPMessageType.Forfeit:
			ReportPvpEarlyEndMessage(type);
			view.timer.StopCountDown();
			BlockInput(true);
			view.StartCoroutine(HandleEarlyEndGame());
			break;
		case PvPSceneModel.PvPMessageType.TimeoutEnd:
			ReportPvpTimeoutEndMessage();
			view.timer.StopCountDown();
			BlockInput(true);
			view.StartCoroutine(HandleTimeoutEndGame());
			break;
		case PvPSceneModel.PvPMessageType.NormalEnd:
			ReportPvpNormalEndMessage();
			view.timer.StopCountDown();
			view.StartCoroutine(UpdateSyncWithGameState());
			break;
		case PvPSceneModel.PvPMessageType.Abandon:
			ReportPvpAbandon();
			view.timer.StopCountDown();
			ShowPvpAbandonPopup();
			break;
		case PvPSceneModel.PvPMessageType.ClientTimeOut:
			ReportPvpPubnubTimeOut();
			view.StopAllCoroutines();
			BBRequest.Instance.AbortAll();
			MVPStack.Instance.HideModals();
			ShowPubnubNetworkTimeoutPopup();

			break;
		default:
			Log.Error("[Pvp] We got an boggus state: {0}", type);
			break;
		}
	}

	/// <summary>
	/// Maps reachability to the short labels used in the connectivity breadcrumb.
	/// </summary>
	private string getNetworkName(NetworkReachability status) {
		switch (status) {
		case NetworkReachability.NotReachable:    return "None";
		case NetworkReachability.ReachableViaCarrierDataNetwork:  return "Cell";
		case NetworkReachability.ReachableViaLocalAreaNetwork:  return "Wifi";
		default:            return "Unknown";
		}
	}

	/// <summary>
	/// Timeouts are checked every frame while PvP runs, but messages are taken only when
	/// CanInteract holds, so they queue until syncs and requests finish.
	/// </summary>
	public override void Update() {
		base.Update();
		if (pvpSceneModel.IsPvpRunning) {
			pvpSceneModel.CheckTimeout();
			if (CanInteract) {
				pvpSceneModel.CheckMessageQueue();
			}
		}

		// Logs a breadcrumb for each connectivity change and updates the baseline, so each change
		// is reported once.
		if (lastReachablility != Application.internetReachability) {
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("from", getNetworkName(lastReachablility));
			data.Add("to", getNetworkName(Application.internetReachability));
			Reporting.ReportPvpBreadcrumb("INTERNETCONNECTIVITY", data);
			lastReachablility = Application.internetReachability;
		}
	}

	/// <summary>
	/// Quitting by force is treated as a forfeit.
	/// </summary>
	public override void OnForceQuit() {
		OnSendForfeit();
	}

	/// <summary>
	/// Must run before Update. It hooks forfeit status changes and the model's message callback,
	/// and loads the timer length from master data.
	/// </summary>
	public void Init(PvPSceneModel model, BattleSceneController view) {
		InitBase(model, view);

		pvpSceneModel = model;
		view.forfeitController.ForfeitStatusChange += OnForfeitStatusChanged;
		pvpSceneModel.PvpMessage = HandlePvpMessage;
		view.pvpEmotionController.SetPvpPubnubModel(pvpSceneModel);

		float timeout;
		if (float.TryParse(ThriftMasterData.KeyValue.GetValue("pvp_battle_timer"), out timeout)) {
			pvpBattleTimer = timeout;
		}
		boostEffectController = view.GetComponent<BoostEffectController>();
		view.pvpUI.SetActive(true);
	}

	/// <summary>
	/// Opponent units are placed by SyncOpponentWithGameState instead.
	/// </summary>
	protected override void SetupOpponentUnits() {
		// do nothing - opponent has already been defined when syncing.
	}
	
	/// <summary>
	/// No extra setup is needed; success is reported immediately.
	/// </summary>
	protected override IEnumerator InitBattle(Action successCb) {
		successCb();
		yield break;
	}

	/// <summary>
	/// Picks a uniformly random background from all battle backgrounds.
	/// </summary>
	protected override string GetBackgroundId() {
		List<String> backgrounds = BBUtils.GetAllBattleBackgroundIds();
		int index = UnityEngine.Random.Range(0, backgrounds.Count);
		return backgrounds[index];
	}

	/// <summary>
	/// Drains queued messages first and stops if the match already ended. Otherwise it sends ready
	/// if the model asks, plays the transition and boosts, then starts PvP in the model.
	/// </summary>
	protected override IEnumerator StartPreTransitionSequence() {
		pvpSceneModel.CheckMessageQueue();

		if (pvpSceneModel.IsPvpEnded) {
			yield break;
		}

		if (pvpSceneModel.ShouldCallPVPReady) {
			yield return WorkQueue.Instance.StartCoroutine(ToPVPCoroutine(false));
		}
		
		view.timer.ShowWaitMessage();
		yield return view.StartCoroutine (view.emTransition.PlayCoroutine ());
        yield return view.StartCoroutine(boostEffectController.ShowRaceMatchBoosts(true));
		yield return view.StartCoroutine(boostEffectController.ShowLeaderSkillBoosts(true));
		pvpSceneModel.StartPvp();
	}

	/// <summary>
	/// Posts /pvp/ready, polls each frame until the callback runs, then reports the outcome under
	/// the event picked by beforeCutin.
	/// </summary>
	public static IEnumerator ToPVPCoroutine(bool beforeCutin) {
		bool success = false;
		bool isRequestComplete = false;
		Reporting.ReportPvpBreadcrumb("request: /pvp/ready", null);
		BBRequest.Instance.Post<SupernovaResponseData<SyncResponse>>("/pvp/ready", null, delegate(SupernovaResponseData<SyncResponse> response) {
			isRequestComplete = true;
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("success", response.Success);
			data.Add("ErrorCode", response.ErrorCode);
			Reporting.ReportPvpBreadcrumb("response: /pvp/ready", data);

			success = response.Success;
        }, true);
        while (!isRequestComplete) {
            yield return null;
        }
		ReportPvpReady(success, beforeCutin);
	}

	/// <summary>
	/// Disables forfeit, stops the timer and blocks input. Only a selection the player made is
	/// posted to the server; the unit then moves in and onComplete runs after the move-in callback.
	/// </summary>
	protected override void OnCharacterSelected(BattleCommanderSelector selector, BattleUnit unit, Action onComplete, bool playerMadeSelection) {
		view.forfeitController.setActive(false);
		view.timer.StopCountDown();
		view.timer.ShowWaitMessage();

		BlockInput(true, true);

		if (playerMadeSelection) {
			SendPvpSelectionData(unit);
		}
		view.StartCoroutine(unit.MoveIn(delegate() {
			MoveInCallback(unit, null, false, true);
			if (onComplete != null) {
				onComplete();
			}
		}));
	}
	
	/// <summary>
	/// Clears the opponent units and selectors from the last round, runs the base round setup, then
	/// posts an animation-round action with no unit.
	/// </summary>
	protected override IEnumerator NewRound() {
		view.forfeitController.setActive(true);

		foreach (BattleUnit unit in view.opponentUnits) {
			unit.Reset();
		}
		
		foreach (BattleCommanderSelector selector in opponentSelectors) {
			selector.Reset();
		}
		
		yield return view.StartCoroutine(base.NewRound());
		SendPvpSelectionData(null, true);
	}
	
	/// <summary>
	/// Each finished battle step is followed by a new round.
	/// </summary>
	protected override IEnumerator HandleOngoingBattle() {
		yield return view.StartCoroutine(base.HandleOngoingBattle());
		
		//create new round
		yield return view.StartCoroutine(NewRound());
	}
	
	/// <summary>
	/// Successful responses and unlisted error codes are ignored. The three listed codes show the
	/// error popup unless the match already ended early, was abandoned, or hit a network timeout.
	/// </summary>
	protected override void HandleFailedResponse<T> (SupernovaResponseData<T> response) {
		if (!response.Success) {
			switch (response.ErrorCode) {
			case 1023002:
				break;
			case 1023003:
				break;
			case 1023004:
				break;
			default:
				return;
			}
			if (!pvpSceneModel.IsEarlyEndGame && !pvpSceneModel.IsAbandonedGame && !IsPubnubNetworkTimeout) {
				ShowPvpErrorPopup();
			}
		}
	}
	
	/// <summary>
	/// Squad matches play the standard win cut-in, and other types show the platoon result. The
	/// match then ends or moves on to the next battle, depending on the model.
	/// </summary>
	protected override IEnumerator HandleWin() {
		if (pvpSceneModel.PvpBattleType == Const.PvpBattleType.SQUAD) {
			yield return view.StartCoroutine(PlayWinResultCutin());
		} else {
			yield return view.StartCoroutine(ShowPlatoonBattleResultCutin(true));
		}

		if (pvpSceneModel.IsPvpEnded) {
			yield return view.StartCoroutine(HandlePvpEnd());
		} else {
			yield return view.StartCoroutine(SceneRouter.ToPvpBattle(pvpSceneModel));
		}
	}
	
	/// <summary>
	/// Lose path mirroring HandleWin, with the lose cut-in or the platoon result shown as a loss.
	/// </summary>
	protected override IEnumerator HandleLose() {
		if (pvpSceneModel.PvpBattleType == Const.PvpBattleType.SQUAD) {
			yield return view.StartCoroutine(PlayLoseResultCutin());
		} else {
			yield return view.StartCoroutine(ShowPlatoonBattleResultCutin(false));
		}

		if (pvpSceneModel.IsPvpEnded) {
			yield return view.StartCoroutine(HandlePvpEnd());
		} else {
			yield return view.StartCoroutine(SceneRouter.ToPvpBattle(pvpSceneModel));
		}
	}

	/// <summary>
	/// Plays the win or lose jingle in parallel with the platoon result cut-in for the current
	/// battle number.
	/// </summary>
	private IEnumerator ShowPlatoonBattleResultCutin(bool win) {
		SoundManager.SoundEffect jingle = win ? SoundManager.SoundEffect.WinJingle : SoundManager.SoundEffect.LoseJingle;
		yield return Extensions.StartCoroutineParallel(view,
			SoundManager.Instance.PlayJingle(jingle),
			EventCutinManager.ShowPlatoonBattleResultCutin(win, pvpSceneModel.BattleState.state.battleWinners, pvpSceneModel.BattleNumber));
	}
	
	/// <summary>
	/// Ignores the tap if this cycle already has a selection or the character is already on a unit;
	/// otherwise it marks the cycle before the base logic runs.
	/// </summary>
	protected override void HandlePlayerSelectedCharacter(BattleCommanderSelector selector, bool useSkill) {
		if (playerPvpSelected || selector.GetBattleCharacter().UnitAssignedTo != null) {
			return;
		}
		playerPvpSelected = true;
		
		base.HandlePlayerSelectedCharacter(selector, useSkill);
	}
	
	/// <summary>
	/// Marks the forfeit and stops the timer before posting. The response is ignored because the
	/// results flow starts from the forfeit message.
	/// </summary>
	protected override void OnSendForfeit() {
		forfeitSent = true;
		view.timer.StopCountDown();
		BBRequest.Instance.Post<SupernovaResponse>("/pvp/forfeit", null, delegate(SupernovaResponse response) {
			// Move to ResultsPopup after recieving pubnubMessage, not after Forfeit response
		}, true);
	}

	/// <summary>
	/// Auto-selects the first living, unselected character that has rage; the break limits it to
	/// one per call.
	/// </summary>
	private void AutoAssignRageUnit() {
		foreach (BattleCommanderSelector selector in playerSelectors) {
			BattleCharacter unit = selector.GetBattleCharacter();
			if (unit != null && unit.HPCurrent > 0 && unit.HasRage && !selector.Selected) {
				selector.SetSelected(true);
				SelectCharacter(selector, false, null, true);
				break;
			}
		}
	}

	/// <summary>
	/// Download timeout comes from master data, defaulting to 30 when the key gives no value.
	/// </summary>
	protected override int GetDownloadTimeout() {
		return ThriftMasterData.KeyValue.GetIntValue("pvp_download_timeout", 30);
	}

}
