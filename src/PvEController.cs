/*
 * Drives the player-versus-environment battle flow on top of BattleBaseController. InitBattle
 * posts the start request and waits for its callback. The pre-transition sequence then plays
 * cutins, the transition, boosts and the opening stage events. Each new round re-shows forfeit and
 * auto-selects rage units. Start and forfeit failures go through HandleFailedResponse, which
 * reacts only to the event-expired and event-finished codes by showing a popup that kicks the
 * player out of the stage. After a win, captures and queued stage events play before the next
 * battle or the stage scene; a loss returns straight to the stage.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BridaFen.MVP;
using BridaFen.Supernova.Client;

[RequireComponent(typeof(BoostEffectController))]
public class PvEController : BattleBaseController
{
	private const string _battleStartRelativeUrl = "/battle/startBattle";
	private const string _battleForfeitRelativeUrl = "/battle/battleForfeit";

	/// <summary>
	/// Both codes are handled the same way, through HandleEventExpired.
	/// </summary>
	private const int EventExpiredErrorCode = 1003004;
	private const int EventFinishedErrorCode = 1003005;

	protected BoostEffectController boostEffectController;

	/// <summary>
	/// Overridable endpoints; InitBattle and OnSendForfeit read these properties rather than the
	/// constants.
	/// </summary>
	protected virtual string BattleStartRelativeUrl
	{
		get { return _battleStartRelativeUrl; }
	}

	protected virtual string BattleForfeitRelativeUrl
	{			
		get { return _battleForfeitRelativeUrl; }
	}

	protected virtual IEnumerator StartNormalBattle()
	{
		// The boss cutin plays only in a boss battle whose enemy leader is flagged RealCommander.
		if (model.IsBossBattle)
		{
			BattleCharacter boss = model.GetLeaderCharacter(Const.Team.Enemy);
			if (boss.Character.RealCommander)
			{
				BattleCharacter playerLeader = model.GetLeaderCharacter(Const.Team.Player);
				yield return view.StartCoroutine(EventCutinManager.ShowBossBattleCutin(playerLeader.characterId, boss.characterId));
			}
		}

		yield return view.StartCoroutine(view.emTransition.PlayCoroutine());

		yield return view.StartCoroutine(boostEffectController.ShowRaceMatchBoosts(false));
		yield return view.StartCoroutine(boostEffectController.ShowLeaderSkillBoosts(false));

		var eventQueue = model.GetInitBattleStageEvents();
		if (eventQueue != null)
		{
			yield return view.StartCoroutine(HandleEvents(eventQueue));
		}

		// Input is unblocked only after every opening animation and event has finished.
		BlockInput(false, false);
	}

	/// <summary>
	/// Checks each opponent slot in order, awaiting each unit before the next. Success and Fail
	/// both hide the soldiers, move the unit in and play the capture animation with that outcome.
	/// Any other state leaves the unit untouched.
	/// </summary>
	private IEnumerator HandleCapture()
	{
		for (int i = 0; i < view.opponentUnits.Length; i++)
		{
			var unit = view.opponentUnits[i];
			var character = unit.GetBattleCharacter();
			var state = model.CheckCapture(character);
			if (state == BattleBaseModel.CaptureState.Success)
			{
				unit.SetSoldiersActive(0f);
				yield return view.StartCoroutine(unit.MoveIn(null));
				yield return view.StartCoroutine(unit.PlayCaptureAnimation(true));
			}
			else if (state == BattleBaseModel.CaptureState.Fail)
			{
				unit.SetSoldiersActive(0f);
				yield return view.StartCoroutine(unit.MoveIn(null));
				yield return view.StartCoroutine(unit.PlayCaptureAnimation(false));
			}
		}
	}

	protected virtual void NextBattle()
	{
		var nextModel = new BattleSceneModel(new PvESceneModel());
		var battleScene = new Scene(SceneName.BattleScene, nextModel);
		// Replace swaps the current battle scene for a fresh one built on a new PvESceneModel.
		Singleton<MVPStack>.Instance.Push(battleScene, StackBehaviour.Replace);
	}

	protected virtual void GoBackToStage()
	{
		BlockInput(false, false);
		Singleton<MVPStack>.Instance.Push(new Scene(SceneName.StageScene), StackBehaviour.Replace);
	}

	protected void HandleEventExpired<T>(SupernovaResponseData<T> response) where T : SyncResponse
	{
		// An EventStatus in the response is stored in the shared model manager before the popup is
		// shown.
		var eventStatus = response.GetPayload<EventStatus>();
		if (eventStatus != null)
		{
			BridaFen.Common.SuperNovaModelManager.Instance.Set<EventStatus>(eventStatus);
		}

		// Pressing OK on the popup triggers ForceQuitStage.
		var dataModel = StandardPopupDataModel.Ok(BBLocalization.Get("error_event_expired_title"), string.Empty, () => {
			ForceQuitStage();
		});
		Singleton<MVPStack>.Instance.Push(new Popup(dataModel, dataModel.scene, true), StackBehaviour.None);
	}
		
	protected virtual void ForceQuitStage()
	{
		var currentStageModel = BridaFen.Common.SuperNovaModelManager.Instance.Get<GamerCurrentStage>();
		// Builds the JSON by hand: stage 12 gives {"stage_id" : 12}. The doubled braces are format
		// escapes.
		var postData = string.Format("{{\"stage_id\" : {0}}}", currentStageModel.StageId);			
		// The kickout response is ignored, and the home scene is pushed at once without waiting
		// for it.
		Singleton<BBRequest>.Instance.Post<SupernovaResponseData<StageEventResponse>>("/stage/kickout", postData, (SupernovaResponseData<StageEventResponse> response) => { }, true, 1f);

		Singleton<MVPStack>.Instance.Push(new Scene(SceneName.HomeScene), StackBehaviour.Replace);
	}

	protected IEnumerator HandleEvents(LinkedList<StageEvent> eventQueue)
	{
		// Count is rechecked on each pass, so events added to the queue while one runs are also
		// executed. The remaining queue is handed to ExecuteEvent.
		while (eventQueue.Count > 0)
		{
			StageEvent stageEvent = eventQueue.First.Value;
			eventQueue.RemoveFirst();
			yield return view.StartCoroutine(ExecuteEvent(stageEvent, eventQueue));
		}

		yield return null;
	}

	protected virtual IEnumerator ExecuteEvent(StageEvent stageEvent, LinkedList<StageEvent> eventQueue)
	{
		// Only cutin events do work here, polling each frame until the dialog callback sets
		// dialogDone. Any other type just waits one frame.
		var eventType = (StageEvent.EventType)stageEvent.Type;
		if (eventType == StageEvent.EventType.CutinEvent)
		{
			var dialogDone = false;
			DialogCutinManager.HandleCutinEvent(stageEvent, eventQueue, () => dialogDone = true);
			while (!dialogDone)
			{
				yield return null;
			}
		}
		else
		{
			yield return null;
		}
	}

	public virtual void Init(BattleBaseModel model, BattleSceneController view)
	{
		InitBase(model, view);
		// Must run before the battle starts, because StartNormalBattle uses boostEffectController.
		boostEffectController = view.GetComponent<BoostEffectController>();
	}

	protected override void OnAssetDownloadStarted(HashSet<string> assetPaths)
	{
		ShowLoading(0.5f, LoadingViewModel.HintType.PvE, true);
	}

	protected override void OnAssetDownloadFinished()
	{		
		HideLoading();
	}

	protected override void OnSendForfeit()
	{
		// The same-selection button is disabled before the forfeit request is sent.
		view.sameSelectionButton.enabled = false;

		Singleton<BBRequest>.Instance.Post<SupernovaResponseData<BattleActionResponse>>(BattleForfeitRelativeUrl, null, (SupernovaResponseData<BattleActionResponse> response) =>
		{
			if (!response.Success)
			{
				HandleFailedResponse(response);
				return;
			}

			// On success, input is blocked and the forfeit result is played through
			// ProcessBattleSequence like any other battle action.
			BlockInput(true, false);
			model.battleActionResponse = response.Result;
			view.StartCoroutine(ProcessBattleSequence());
		}, true, 1f);
	}

	protected override void SetupOpponentUnits()
	{
		for (int i = 0; i < view.opponentUnits.Length; i++)
		{
			var battleCharacter = model.GetBattleCharacterAt(Const.Team.Enemy, i);
			if (battleCharacter != null)
			{
				// A zero cooldown marks a rage character; slots with no battle character are
				// skipped.
				var isRageCharacter = battleCharacter.SkillCooldown == 0;
				view.opponentUnits[i].AssignUnit(battleCharacter, i, isRageCharacter);
			}
		}
	}

	protected override IEnumerator InitBattle(Action successCb)
	{
		BattleInitResponse battleInitResponse = null;
		bool isRequestComplete = false;
		// The callback sets isRequestComplete first, so the wait loop ends even on failure.
		// successCb runs only on success, after model.InitNormalBattle.
		Singleton<BBRequest>.Instance.Post<SupernovaResponseData<BattleInitResponse>>(BattleStartRelativeUrl, null, (SupernovaResponseData<BattleInitResponse> response) =>
		{
			isRequestComplete = true;
			if (!response.Success)
			{
				HandleFailedResponse(response);
				return;
			}
			battleInitResponse = response.Result;
			model.InitNormalBattle(battleInitResponse);
			successCb();
		}, true, 1f);

		while (!isRequestComplete)
		{
			yield return null;
		}
	}

	protected override string GetBackgroundId()
	{
		var masterData = BridaFen.Common.SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>();
		var currentStageModel = BridaFen.Common.SuperNovaModelManager.Instance.Get<GamerCurrentStage>();
		var currentStage = currentStageModel.StageId;
		// The background id is looked up in master data by the current stage id.
		return masterData.Stage[currentStage].BattleBgImageId;
	}

	protected override IEnumerator StartPreTransitionSequence ()
	{
		yield return view.StartCoroutine(StartNormalBattle());

		view.roundIndicator.ShowCoinImmediate(model.IsPlayerAttacker);

		// Living enemy units slide in and reveal at the same time; these coroutines are not
		// awaited.
		foreach (var enemyUnit in view.opponentUnits)
		{
			if (enemyUnit.GetBattleCharacter() != null && !enemyUnit.GetBattleCharacter().IsDead)
			{
				view.StartCoroutine(enemyUnit.MoveIn(null));
				view.StartCoroutine(enemyUnit.ShowFullCharacter());
			}
		}
	}

	protected override void OnCharacterSelected(BattleCommanderSelector selector, BattleUnit unit, Action onComplete, bool playerMadeSelection)
	{
		view.forfeitController.setActive(false);
		view.sameSelectionButton.interactable = true;
		view.sameSelectionButton.gameObject.SetActive (false);

		int opponentIndex = unit.Index;
		BattleUnit opponent = null;
		// A negative unit index leaves opponent null for MoveInCallback.
		if (opponentIndex >= 0)
		{
			opponent = view.opponentUnits[opponentIndex];
		}			

		// Once all player units are assigned, input is blocked and MoveInCallback gets true as its
		// last argument; otherwise input is left as is.
		if (AllPlayerUnitsAssigned)
		{
			BlockInput(true, true);
			view.StartCoroutine(unit.MoveIn(() =>
			{	
				MoveInCallback(unit, opponent, true, true, true);

				if (onComplete != null)
				{
					onComplete();
				}
			}));
		} else {
			view.StartCoroutine(unit.MoveIn(() =>
			{	
				MoveInCallback(unit, opponent, true, true, false);

				if (onComplete != null)
				{
					onComplete();
				}
			}));
		}
	}

	protected override IEnumerator NewRound()
	{
		yield return view.StartCoroutine(base.NewRound());

		// Re-shows the forfeit button that OnCharacterSelected hid.
		view.forfeitController.setActive(true);
		ShowRoundIndicator(model.IsPlayerAttacker);
		BlockInput(false, false);
		AutoAssignRageUnits();
	}

	protected virtual void ShowRoundIndicator(bool show) {
		view.roundIndicator.ShowCoinImmediate(model.IsPlayerAttacker);
	}

	protected override IEnumerator HandleOngoingBattle()
	{
		yield return view.StartCoroutine(base.HandleOngoingBattle());

		var sameSelectionEnable = true;

		// Keep Fighting stays interactable only if every in-range previous selection is still
		// alive. An index outside playerSelectors is ignored rather than disabling it.
		foreach (var index in this.playerUnitSelection)
		{
			if(index >= 0 && index < this.playerSelectors.Count) {
				var character = this.playerSelectors[index].GetBattleCharacter();
				if(character == null || character.HPCurrent <= 0) {
					sameSelectionEnable = false;
					break;
				}
			}
		}

		// The button appears only when the tutorial disabler enables KeepFighting.
		if (TutorialFeatureDisabler.GetFeatureEnabled ("KeepFighting")) {
			view.sameSelectionButton.gameObject.SetActive (true);
			view.sameSelectionButton.interactable = sameSelectionEnable;
		}
		yield return view.StartCoroutine(NewRound());
	}

	protected override void HandleFailedResponse<T>(SupernovaResponseData<T> response)
	{				
		// Failures with any other error code are dropped without feedback.
		if (!response.Success)
		{
			switch(response.ErrorCode)
			{
			case EventExpiredErrorCode:
			case EventFinishedErrorCode:				
				HandleEventExpired(response);
				break;				
			}
		}				
	}

	protected override IEnumerator HandleWin()
	{
		yield return view.StartCoroutine(base.HandleWin());

		yield return view.StartCoroutine(HandleCapture());

		var battleActionStageEvents = model.GetBattleActionStageEvents();
		// Stage events after a win run only when the queue is non-empty.
		if(battleActionStageEvents != null && battleActionStageEvents.Count > 0)
		{
			yield return view.StartCoroutine(HandleEvents(battleActionStageEvents));
		}

		if (model.HasMoreBattle())
		{
			// Input is unblocked before NextBattle; GoBackToStage unblocks input itself.
			BlockInput(false, false);
			NextBattle();
		}
		else
		{			
			GoBackToStage();
		}
	}

	protected override IEnumerator HandleLose()
	{
		yield return view.StartCoroutine(base.HandleLose());
		GoBackToStage();
	}

	public void SendSameFormation()
	{
		// Replaying the formation is refused while any player unit is still moving.
		if (Array.Exists<BattleUnit>(view.playerUnits, x => x.IsMoving))
		{
			return;
		}

		foreach (var index in playerUnitSelection)
		{
			if (index >= 0 && index < playerSelectors.Count) {	
				HandlePlayerSelectedCharacter (playerSelectors [index], false);
			}
		}			
	}

	protected void AutoAssignRageUnits()
	{
		int assignCount = 0;
		foreach (var selector in this.playerSelectors) {
			// At most three rage units are auto-selected per round. Selectors are taken in order,
			// skipping dead, rage-less or already selected ones; with five eligible selectors,
			// only the first three are picked.
			if (assignCount >= 3) {
				break;
			}

			var character = selector.GetBattleCharacter();
			if (character != null && 
				character.HPCurrent > 0 && 
				character.HasRage && 
				!selector.Selected) {
				selector.SetSelected (true);
				SelectCharacter(selector, false, null, true);
				assignCount++;
			}
		}
	}

	protected override int GetDownloadTimeout()
	{
		// Reads the pve_download_timeout master-data key, with 120 as the fallback.
		return ThriftMasterData.KeyValue.GetIntValue("pve_download_timeout", 120);
	}
}
