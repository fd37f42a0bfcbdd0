/*
 * Runs the post-match results popup as a chain of callbacks. OnModelChanged hides every sub-panel,
 * then Init picks one branch: head-to-head, platoon, or the league badge followed by stats on a
 * win or progress on a loss. Each branch ends in OnAnimationEnd, which reveals the Next button.
 * OnNext then runs reward cut-ins, an optional morale notification, an optional rate-app popup and
 * CheckLivePlayer, which may offer an opponent visit or the defeat popup before closing. The
 * displayRatePopup flag carries a rank-up seen during the progress animation over to the end of
 * that chain.
 */
using System;
using BridaFen.Common;
using BridaFen.MVP;
using ThriftMasterData;
using UnityEngine;
using UnityEngine.UI;

public class PvpResultsPopupController : PopupController<PvpResultsPopupModel> {
	[SerializeField]
	private Text title;

	[SerializeField]
	private Text titleShadow;

	[SerializeField]
	private PvpRankChangeAnimation rankAnimation;

	[SerializeField]
	private PvpResultProgressController progressController;

	[SerializeField]
	private PvpResultsEpProgressController epProgressController;

	[SerializeField]
	private PvpResultStatsController statsController;

	[SerializeField]
	private PvpH2HResultsController h2hController;

	[SerializeField]
	private PlatoonMatchResultController platoonController;

	[SerializeField]
	private GameObject nextButton;

	[SerializeField]
	private Text playerName;

	[SerializeField]
	private Text opponentName;

	private PvpResultsPopupModel model;

	/// <summary>
	/// Reset in Init; set only by OnLeagueChanged on a rank-up, and read in
	/// AfterMoraleNotificationShown.
	/// </summary>
	private bool displayRatePopup;

	protected override void OnModelChanged()
	{
		SoundManager.Instance.PlayMusic(SoundManager.BGM.ZoneResult);
		model = sceneModel;
		rankAnimation.gameObject.SetActive(false);
		statsController.gameObject.SetActive(false);
		progressController.gameObject.SetActive(false);
		epProgressController.gameObject.SetActive(false);
		h2hController.gameObject.SetActive(false);
		Init();
	}

	private void Init()
	{
		displayRatePopup = false;
		SetTitle((!model.PvpResult.win) ? BBLocalization.Get("ui_pvp_defeat") : BBLocalization.Get("ui_pvp_victory"));
		SetPlayerNames();
		// Head-to-head wins over platoon, and only the remaining case shows the league badge.
		if (model.MatchupType == Const.PvpMatchupType.H2H)
		{
			GotoH2HResults();
		}
		else if (model.BattleType == Const.PvpBattleType.PLATOON)
		{
			GoToPlatoon();
		}
		else
		{
			DisplayLeague();
			if (model.PvpResult.win)
			{
				GoToStats();
			}
			else
			{
				GoToProgress();
			}
		}
		title.gameObject.SetActive(true);
	}

	private void DisplayLeague()
	{
		rankAnimation.gameObject.SetActive(true);
		rankAnimation.Init(model.StartLeague);
	}

	/// <summary>
	/// While the platoon panel is up, back finishes it; otherwise back acts only once Next is
	/// visible and is ignored during animations.
	/// </summary>
	public override void OnBackButton()
	{
		if (platoonController.gameObject.activeSelf)
		{
			platoonController.OnComplete();
		}
		else if (nextButton.activeSelf)
		{
			OnNext();
		}
	}

	public void OnNext()
	{
		InitRewards(OnRewardsShown);
	}

	private void VisitOpponent()
	{
		// Platoon battles visit the opponent's attack deck, every other battle type its defence
		// deck.
		Const.DeckType deckType = (model.BattleType != Const.PvpBattleType.PLATOON) ? Const.DeckType.PVP_DEF : Const.DeckType.PVP_ATK;
		SceneRouter.ToVisitScene(model.OpponentId, null, false, deckType);
		if (!model.PvpResult.win && model.OnVisitSquad != null)
		{
			model.OnVisitSquad();
			// Cleared after the call so the visit callback fires at most once.
			model.OnVisitSquad = null;
		}
	}

	private void OnRewardsShown()
	{
		if (model.ShouldCheckMoraleNotification)
		{
			NotificationPopupTracker.ShowPvpNotificationPopupFirstTime(AfterMoraleNotificationShown);
		}
		else
		{
			AfterMoraleNotificationShown();
		}
	}

	private void AfterMoraleNotificationShown()
	{
		if (displayRatePopup)
		{
			RateAppPopupTracker.ShowPopup(CheckLivePlayer);
		}
		else
		{
			CheckLivePlayer();
		}
	}

	/// <summary>
	/// An unfinished PvP tutorial takes priority; a live squad opponent gets a confirm popup whose
	/// OK visits them and whose cancel goes on to the defeat popup. In all other cases the defeat
	/// popup is tried directly, and this popup closes right after either way.
	/// </summary>
	private void CheckLivePlayer()
	{
		bool visitScene = false;
		if (!TutorialController.Instance.IsPvpStepsComplete)
		{
			model.CheckTutorial();
		}
		else if (model.IsLivePlayer && model.BattleType == Const.PvpBattleType.SQUAD)
		{
			visitScene = true;
			StandardPopupDataModel popupModel = StandardPopupDataModel.CancelOk(BBLocalization.Get("ui_visit_title"), BBLocalization.Get("ui_visit_message"), VisitOpponent, TryToGoToDefeatPopUp);
			MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene, true));
		}
		if (!visitScene)
		{
			TryToGoToDefeatPopUp();
		}
		Close();
	}

	private void TryToGoToDefeatPopUp()
	{
		if (!model.PvpResult.win && model.GoToDefeatPopUpCb != null)
		{
			model.GoToDefeatPopUpCb();
			// Cleared so the defeat callback runs at most once, whichever path reaches it first.
			model.GoToDefeatPopUpCb = null;
		}
	}

	private void GoToStats()
	{
		// ELO ranks have no stats screen and go straight to progress.
		if (model.RankType == Const.PvpRankType.ELO)
		{
			GoToProgress();
			return;
		}
		statsController.Initialize(model.PvpResult);
		epProgressController.gameObject.SetActive(false);
		progressController.gameObject.SetActive(false);
		// When the stats animation finishes, progress follows, so a win shows stats and then
		// progress.
		statsController.AnimationComplete += GoToProgress;
		statsController.gameObject.SetActive(true);
		StartCoroutine(statsController.ShowResults());
	}

	/// <summary>
	/// ShowEp chooses between the event-point bar and the league-point bar; both end in
	/// OnAnimationEnd.
	/// </summary>
	private void GoToProgress()
	{
		statsController.gameObject.SetActive(false);
		if (model.ShowEp)
		{
			epProgressController.gameObject.SetActive(true);
			epProgressController.Init(model.StartEp, model.ScoreBeforeMatch, model.EventScore, model.EpRewardsForRange, OnAnimationEnd);
		}
		else
		{
			progressController.gameObject.SetActive(true);
			progressController.Init(model.RankType, model.PvpResult.rankBefore, model.LpGained);
			progressController.onLeagueChanged += OnLeagueChanged;
			progressController.onAnimationEnd += OnAnimationEnd;
			StartCoroutine(progressController.AnimateValueChange(model.PvpResult.rankBefore, model.PvpResult.rankAfter, model.RankType));
		}
	}

	private void GoToPlatoon()
	{
		platoonController.gameObject.SetActive(true);
		// Tournament platoon matches skip progress and go straight to rewards; ELO or a loss goes
		// to progress, and any other win goes to stats.
		if (model.MatchupType == Const.PvpMatchupType.Tournament)
		{
			platoonController.onComplete = OnNext;
		}
		else if (model.RankType == Const.PvpRankType.ELO || !model.PvpResult.win)
		{
			platoonController.onComplete = GoToProgress;
		}
		else
		{
			platoonController.onComplete = GoToStats;
		}
		platoonController.Init(model.PvpResult);
	}

	private void GotoH2HResults()
	{
		h2hController.gameObject.SetActive(true);
		if (model.PvpResult.win)
		{
			StartCoroutine(h2hController.PlayWinAnimation(model.PvpResult, OnAnimationEnd));
		}
		else
		{
			// A head-to-head loss has no animation, so Next appears at once.
			OnAnimationEnd();
		}
	}

	private void OnLeagueChanged(PvpLeague newLeague)
	{
		// Only a rise in league start points counts as a rank-up and changes the title and the
		// rating flag; the badge animates on any league change.
		if (newLeague.StartLP > model.StartLeague.StartLP)
		{
			displayRatePopup = RateAppPopupTracker.WillShowRatingPopup;
			title.gameObject.SetActive(false);
			SetTitle(BBLocalization.Get("ui_rank_up"));
			title.gameObject.SetActive(true);
		}
		StartCoroutine(rankAnimation.AnimateLeagueChange(newLeague));
	}

	private void OnAnimationEnd()
	{
		nextButton.SetActive(true);
	}

	private void InitRewards(Action callback)
	{
		// Without reward parameters the callback runs directly; a null callback is skipped only in
		// that case.
		if (model.RewardParams != null && model.RewardParams.Length > 0)
		{
			StartCoroutine(EventCutinManager.ShowRewardCutins(model.RewardParams, callback));
		}
		else if (callback != null)
		{
			callback();
		}
	}

	private void SetPlayerNames()
	{
		playerName.text = SuperNovaModelManager.Instance.Get<Gamer>().Nickname;
		opponentName.text = model.OpponentName;
	}

	private void SetTitle(string text)
	{
		// The shadow text is kept identical so it stays aligned under the title.
		title.text = text;
		titleShadow.text = text;
	}
}
