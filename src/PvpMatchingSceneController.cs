/*
 * Runs the PvP matchmaking waiting screen. When its model is assigned, it wires the model's
 * outcome callbacks to its own handlers, starts matching and sets up the tournament panel. Every
 * frame it animates the dots text and polls the model's timeout check. Model outcomes come back
 * through those callbacks, which turn the cancel button on or off, show OK popups, pop the stack
 * or start the battle coroutine. Back-button cancels are honoured only while the cancel button is
 * interactable.
 */
using System.Linq;
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;

public class PvpMatchingSceneController : BBView
{
	/// <summary>
	/// UpdateText resets to a single dot once the text holds this many dots, so the text cycles
	/// through one to five dots.
	/// </summary>
	const int maxNumOfDots = 5;
	/// <summary>
	/// Seconds between dot updates; Update resets the counter to zero, which drops any time beyond
	/// this value.
	/// </summary>
	const float textUpdateInterval = 0.7f;
	
	[SerializeField] BBButton cancelButton;
	[SerializeField] Text lookingForMatchText;
	[SerializeField] Text dotsText;
	[SerializeField] GameObject tournamentObject;
	[SerializeField] TournamentOpponentInfo tournamentOpponentInfo;
	[SerializeField] BBTicker tournamentTicker;
	[SerializeField] Text tournamentTickerMessage;

	/// <summary>
	/// Cleared on a successful match so the animation cannot refill the dots text that
	/// OnMatchingSucceeded empties.
	/// </summary>
	bool updateText = true;
	float timeElapsed;
	
	PvpMatchingSceneModel model;
	
	protected override void SceneController_OnModelChanged ()
	{
		model = sceneModel as PvpMatchingSceneModel;
		
		// Setup model
		model.MatchingStarted = OnMatchingStarted;
		model.MatchingFail = OnMatchingFailed;
		model.MatchingSucceed = OnMatchingSucceeded;
		model.StartBattleError = OnErrorShowPvpStart;
		model.AlreadyInBattleError = OnErrorAlreadyInBattle;
		model.ResultUnknown = OnUnknownResult;
		model.WinUnearned = OnUnearnedWin;
		model.StartMatching();
		// IsTournament also requires the Tournament matchup type, whereas the panel below is shown
		// whenever TournamentParams exists.
		if (model.IsTournament)
		{
			BBNotificationFactory.AcknowledgeTournament(model.TournamentParams);
		}
		SetupTournamentInfo();
	}
	
	/// <summary>
	/// The model only records a Suspend or Resume breadcrumb; matching and timeouts are not paused.
	/// </summary>
	public void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			model.OnSuspend();
		}
		else
		{
			model.OnResume();
		}
	}
	
	void Update()
	{
		timeElapsed += Time.deltaTime;
		if (timeElapsed >= textUpdateInterval && updateText)
		{
			timeElapsed = 0.0f;
			UpdateText();
		}
		// Update can run before the model is assigned; CheckTimeout itself does nothing until
		// /pvp/start succeeds.
		if (model != null)
		{
			model.CheckTimeout();
		}
	}

	void SetupTournamentInfo()
	{
		var isTournament = model.TournamentParams != null;
		tournamentObject.SetActive(isTournament);
		if (!isTournament)
			return;

		tournamentTickerMessage.text = BBLocalization.Get("ui_pvp_matching_tournament_ticker_message", "Match-up time remaining:");
		tournamentOpponentInfo.SetOpponentDetails(model.TournamentParams);
		// When the countdown reaches EndDateTime, the ticker is hidden and the cancel button is
		// disabled, which also blocks OnBackButton, so the result is left to the model's server
		// messages.
		tournamentTicker.StartTicker(model.TournamentParams.EndDateTime, () =>
		{
			tournamentTicker.gameObject.SetActive(false);
			tournamentTickerMessage.text = BBLocalization.Get("ui_pvp_matching_tournament_resolving_message", "Resolving match status ...");
			cancelButton.interactable = false;
		});
	}
	
	void UpdateText()
	{
		string dots = dotsText.text;
		// For example, ". . ." holds 3 dots and becomes ". . . .", and ". . . . ." holds 5 and
		// resets to ".".
		int numOfDots = dots.Count( f => f == '.' );
		if (numOfDots >= maxNumOfDots)
		{
			dots = ".";
		}
		else
		{
			dots += " .";
		}
		
		dotsText.text = dots;
	}
	
	void ShowUnableToFindMatchPopup()
	{
		string title = BBLocalization.Get("popup_title_no_pvp_opponent");
		string message = BBLocalization.Get("popup_content_no_pvp_opponent");
		
		ShowOkPopup(title, message, () =>
		{
			MVPStack.Instance.Pop();
		});
	}
	
	public override void OnBackButton()
	{
		// Once matching succeeds or the tournament ticker ends, the button is non-interactable and
		// back presses are ignored.
		if (cancelButton.interactable)
		{
			model.CancelMatching(true);
		}
	}
	
	public void OnCancelButton()
	{
		// Unlike OnBackButton this has no interactable check; it relies on the UI button itself
		// being disabled.
		model.CancelMatching(true);
	}
	
	void OnMatchingStarted()
	{
		cancelButton.interactable = true;
	}
	
	void OnMatchingFailed(bool isUserCancel)
	{
		// Open popups are cleared first so the stack pop or the new popup is not stacked behind
		// them.
		MVPStack.Instance.HideModals();

		// True only after a user cancel; timeouts and a server cancel-match before any user cancel
		// arrive as false and show the popup instead.
		if (isUserCancel)
		{
			MVPStack.Instance.Pop();
		}
		else
		{
			ShowUnableToFindMatchPopup();
		}
	}
	
	void OnMatchingSucceeded(PubnubTracker<PubnubBattleMessage> tracker, PubnubBattleState battleState, PubnubGameState gameState)
	{
		Reporting.ReportCrittercismEndTransaction("StartMatching");

		// Emptying the text and stopping updates leaves no matching animation on screen while the
		// battle scene loads.
		dotsText.text = string.Empty;
		updateText = false;
		cancelButton.interactable = false;
		
		// The tracker stays alive because the model skipped destroying it on success, and it is
		// handed on with the model's match settings.
		StartCoroutine(
			SceneRouter.ToPvpBattle(
			tracker,
			battleState,
			gameState,
			model.energy,
			model.tier,
			model.pvpMatchupType,
			model.pvpBattleType,
			model.pvpRankType,
			model.CurrentEvent
			, true
			)
		);
	}

	void OnErrorAlreadyInBattle()
	{
		StandardPopupDataModel data = StandardPopupDataModel.Ok(
			BBLocalization.Get("popup_title_previous_battle_resolved"),
			BBLocalization.Get("popup_content_previous_battle_resolved"),
			() =>
			{
				MVPStack.Instance.Pop();
			});
			
		// Built like ShowOkPopup, with OK leaving this scene.
		MVPStack.Instance.Push(new Popup(data, data.scene));
	}
	
	void OnErrorShowPvpStart(int errorCode)
	{
		string title = BBLocalization.Get("popup_title_pvp_error");
		string message = string.Empty;
		System.Action onOk = () =>
		{
			MVPStack.Instance.Pop();
		};
						
		switch (errorCode)
		{
			case 1040001: /* H2H pvp_gamer not found error */
				// The localized text is used as a format string with pvpMatchupData as its {0}
				// argument.
				message = string.Format(BBLocalization.Get("popup_content_pvp_h2h_gamer_not_found"), model.pvpMatchupData);
				break;
			case 1040002: /* H2H opponent gamer same as user gamer error */
				message = BBLocalization.Get("popup_content_pvp_h2h_cannot_face_self");
				break;
			case 1040003: /* Tournament match expired */
				title = BBLocalization.Get("popup_title_tournament_match_expired");
				message = BBLocalization.Get("popup_content_tournament_match_expired");
				// An expired tournament match also swaps the OK action from a plain pop to
				// returning to the tournament screen.
				onOk = GoBacktoTournamentScene;
				break;
			default:
				message = BBLocalization.Get("ui_unknown_error");
				break;
		}
	
		ShowOkPopup(title, message, onOk);
	}
	
	void OnUnknownResult()
	{
		string title = BBLocalization.Get("popup_title_tournament_result_unknown");
		string message = BBLocalization.Get("popup_content_tournament_result_unknown");
		
		// Both tournament outcome popups route OK to the tournament progress screen rather than a
		// plain pop.
		ShowOkPopup(title, message, GoBacktoTournamentScene);
	}
	
	void OnUnearnedWin()
	{
		string title = BBLocalization.Get("popup_title_tournament_win_unearned");
		string message = BBLocalization.Get("popup_content_tournament_win_unearned");
		
		ShowOkPopup(title, message, GoBacktoTournamentScene);
	}
	
	void ShowOkPopup(string title, string message, System.Action onOk)
	{
		StandardPopupDataModel data = StandardPopupDataModel.Ok(title, message, onOk);
		MVPStack.Instance.Push(new Popup(data, data.scene));
	}
	
	void GoBacktoTournamentScene()
	{
		EventStatus.Event evt = model.CurrentEvent;
		// With an event, the stack is replaced with HomeScene and the progress scene for
		// evt.TournamentId is pushed on top of it; without one, this scene is simply popped.
		if (evt != null)
		{
			// Go back to tournament progress scene.
			MVPStack.Instance.Push(
				new Scene(SceneName.HomeScene),
				StackBehaviour.ReplaceAll | StackBehaviour.History | StackBehaviour.DontPop);
			
			TournamentEventModel tournamentEventModel = new TournamentEventModel(evt.TournamentId, evt);
			MVPStack.Instance.Push(new Scene(SceneName.TournamentEventProgressScene, tournamentEventModel));
		}
		else
		{
			MVPStack.Instance.Pop();
		}
	}
}
