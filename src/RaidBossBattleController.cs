/*
 * Runs a raid boss battle on top of the continuous PvE controller, using the raid boss start,
 * forfeit and command endpoints. A BattleCounter counts down remaining turns per battle and is
 * reset on each successful InitBattle. LoadBackground starts WaitForMapLoad, which takes the
 * DynamicMusicPlayer from the loaded background and sets mapReady; StartPreTransitionSequence
 * waits on that flag before wiring boss HP changes to music intensity and boss death to the outro.
 * Damage, skill use and timing go into sceneModel.rbReporting, and end reasons "out_of_turns",
 * "escaped" and "expired" choose the lose cutins and the scene to return to.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BridaFen;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using RaidBossServerModels;
using ThriftMasterData;
using System;

[RequireComponent(typeof(BoostEffectController))]
public class RaidBossBattleController : ContinuousPvEBattleController {

	const string _battleStartRelativeUrl = "/raidboss/startBattle";
	const string _battleForfeitRelativeUrl = "/raidboss/battleForfeit";
	const string _battleCmdRelativeUrl = "/raidboss/battleCmd";
	const string BLOWN_AWAY_MSG_LOCALIZATION_KEY = "blown_away_message";

	/// <summary>
	/// Turn countdown shown in a UI label; it starts at maxValue, and every change rewrites the
	/// label text.
	/// </summary>
	public class BattleCounter {
		private UnityEngine.UI.Text label;
		private int maxValue;

		public int CurrentValue { get; private set; }

		public BattleCounter(UnityEngine.UI.Text label, int maxValue) {
			this.label = label;
			this.maxValue = maxValue;
			this.CurrentValue = maxValue;
			UpdateUI();
		}

		/// <summary>
		/// Called by StartRound for each round after the first, so with a maximum of 5 the label
		/// reads 5 in round 1 and 4 in round 2.
		/// </summary>
		public void Advance() {
			CurrentValue -= 1;
			UpdateUI();
		}

		public void Reset() {
			CurrentValue = this.maxValue;
			UpdateUI();
		}

		void UpdateUI() {
			label.text = CurrentValue.ToString();
		}
	}

	protected override string BattleStartRelativeUrl { get { return _battleStartRelativeUrl; } }
	protected override string BattleForfeitRelativeUrl { get { return _battleForfeitRelativeUrl; } }
	protected override string BattleCmdRelativeUrl { get { return _battleCmdRelativeUrl; } }

	RaidBossSceneModel sceneModel;
	DynamicMusicPlayer musicPlayer;
	RaidBossBattleUnit raidBossBattleUnit;
	BattleCounter battleCounter;

	bool mapReady;

	public override void Init(BattleBaseModel model, BattleSceneController view) {
		base.Init(model, view);

		// Init needs a RaidBossSceneModel; any other model gives null here and the counter setup
		// below throws.
		this.sceneModel = model as RaidBossSceneModel;

		view.affinityChart.SetActive(false);
		view.roundIndicator.HideAll();

		this.battleCounter = new BattleCounter(view.raidBossBattleTurnsLabel, this.sceneModel.RaidBossInstanceInfo.RaidInfo.EscapeBattleTurns);
		view.raidBossBattleTurnsContainer.SetActive(true);
		this.sceneModel.rbReporting = new RaidBossBattleEndReportingInfo();
		// Whole seconds since startup, paired with EndTimeSeconds set in GoBackToStage.
		this.sceneModel.rbReporting.StartTimeSeconds = (ulong)Time.realtimeSinceStartup;
	}

	protected override string GetFullCharacterAssetPath(BattleCharacter battleCharacter) {
		// Only the raid boss takes its full art from the raid boss asset path; it also gets no
		// soldier asset path below.
		if(!battleCharacter.IsRaidBoss) {
			return base.GetFullCharacterAssetPath(battleCharacter);
		}
		return AssetPath.GetRaidBossAssetPath(Const.CharacterAssetType.Full, battleCharacter.characterId);
	}

	protected override string GetSoldierAssetPath(BattleCharacter character, Const.Team team) {
		return character.IsRaidBoss ? string.Empty : base.GetSoldierAssetPath(character, team);
	}

	protected override void StartRound() {
		// Skipping round 0 keeps the first round at the full turn count; the remaining turns are
		// then copied into reporting.
		if (model.round > 0)
		{
			battleCounter.Advance();
		}

		model.round++;
		this.sceneModel.rbReporting.TurnsLeftForCurrentBattle = this.battleCounter.CurrentValue;
	}

	protected override void TriggerBattleMusic(){
		//audio already trigger normally using the new musicPlayer system
	}

	protected override IEnumerator StartNormalBattle() {
		// Race, leader-skill, energy-cost and optional elite cutins run one after another before
		// the initial stage events, and input is unblocked only after all of them.
		yield return view.StartCoroutine(boostEffectController.ShowRaceMatchBoosts(false));
		yield return view.StartCoroutine(boostEffectController.ShowLeaderSkillBoosts(false));
		yield return view.StartCoroutine(EventCutinManager.ShowRaidBossStartBattleCostStatBonusCutin(this.sceneModel.RaidBossInstanceInfo.EnergyUsed));

		if(this.HasAnyPlayerEliteBonus())
		{
			yield return view.StartCoroutine(EventCutinManager.ShowRaidBossEliteCommandersBonusCutin(playerSelectors));
		}

		LinkedList<StageEvent> eventQueue = base.model.GetInitBattleStageEvents();
		if(eventQueue != null) {
			yield return view.StartCoroutine(base.HandleEvents(eventQueue));
		}

		BlockInput(false, false);
	}

	/// <summary>
	/// True as soon as one selected player character has a master-data stats multiplier above 0;
	/// empty selectors are skipped.
	/// </summary>
	bool HasAnyPlayerEliteBonus()
	{
		foreach (BattleCommanderSelector selector in base.playerSelectors)
		{
			BattleCharacter battleChar = selector.GetBattleCharacter();
			if (battleChar == null)
			{
				continue;
			}

			CommanderStatsMultiplier multiplier = SuperNovaModelManager.Instance.Get<MasterData>().CommanderStatsMultiplier.TryGetValue(battleChar.characterId, null);
			if (multiplier != null && multiplier.Multiplier > 0)
			{
				return true;
			}
		}

		return false;
	}

	protected override void GoBackToStage() {
		BlockInput(false, false);

		// A missing instance sends the player home; "expired" rebuilds the stack as home plus the
		// raid boss list; any other reason shows results and reports the battle end.
		RaidBossInstance endedRaidInstance = this.model.battleActionResponse.raidBossInstance;
		if (endedRaidInstance == null)
		{
			Log.Error("RaidBoss instance not found. Going home");
			SceneRouter.ReturnToHomeScene();
		}
		else if (this.model.battleActionResponse.endReason == "expired" )
		{
			MVPStack.Instance.Push(new Scene(SceneName.HomeScene), StackBehaviour.ReplaceAll|StackBehaviour.History|StackBehaviour.DontPop);
			MVPStack.Instance.Push(new Scene(SceneName.RaidBossListScene, new RaidBossListSceneModel()));
		}
		else
		{
			RaidBossResultsSceneModel rbResultsModel = new RaidBossResultsSceneModel(endedRaidInstance, this.model.battleActionResponse.endReason);
			MVPStack.Instance.Push(new Scene(SceneName.RaidBossResultScene, rbResultsModel), StackBehaviour.Replace);
			this.sceneModel.rbReporting.EndTimeSeconds = (ulong)Time.realtimeSinceStartup;
			this.sceneModel.rbReporting.LastBattleEndCondition = this.model.battleActionResponse.endReason;
			Reporting.ReportRaidBossBattleEnd(endedRaidInstance, this.sceneModel.rbReporting);
		}
	}

	protected override void ForceQuitStage() {
		var stageData = SuperNovaModelManager.Instance.Get<GamerCurrentStage>();
		// Doubled braces give literal braces, so StageId 12 yields {"stage_id" : 12}; the response
		// is ignored and Home is pushed without waiting for it.
		string postData = string.Format("{{\"stage_id\" : {0}}}", stageData.StageId);
		Singleton<BBRequest>.Instance.Post<SupernovaResponseData<StageEventResponse>>("/stage/kickout", postData, (response) => {
		});
		MVPStack.Instance.Push(new Scene(SceneName.HomeScene), StackBehaviour.Replace);
	}

	protected override IEnumerator ExecuteEvent(StageEvent stageEvent, LinkedList<StageEvent> eventQueue) {
		// Only cutin events are handled, polling each frame until the dialog callback fires; other
		// event types just yield once.
		switch((StageEvent.EventType)stageEvent.Type) {
			case StageEvent.EventType.CutinEvent: {
				bool dialogDone = false;
				DialogCutinManager.HandleCutinEvent(stageEvent, eventQueue, () => {
					dialogDone = true;
				});
				while(!dialogDone) {
					yield return 0;
				}
				break;
			}
			default:
				yield return 0;
				break;
		}
	}

	protected override IEnumerator ProcessBattleSequence() {
		// Reporting is tallied from the action queue before base playback, so totals are complete
		// even if playback ends early.
		BattleActionResponse.BattleData battleData = this.model.battleActionResponse.battleData;
		var actionqueue = battleData == null || battleData.actionQueue == null ? null : battleData.actionQueue;

		if(actionqueue != null) {
			foreach(BattleAction action in actionqueue) {
				if(action.actorTeam == this.model.playerTeamName) {
					foreach(var turns in action.effects) {
						foreach (var effect in turns) {
							// Only successful, non-immune, positive damage to the opponent team
							// counts, as skill damage when the action has a skill id and as squad
							// damage otherwise.
							if (effect.success && effect.target == this.model.opponentTeamName && effect.damage > 0 && !effect.immune) {
								if(action.skillId > 0) {
									this.sceneModel.rbReporting.AddSquadSkillDamage(effect.damage);
								} else {
									this.sceneModel.rbReporting.AddSquadDamage(effect.damage);
								}
							}
						}
					}
				} else if (action.actorTeam == this.model.opponentTeamName && action.skillId > 0 && action.skillType != "raidBossAttack"){
					this.sceneModel.rbReporting.MainSkillActivations++;
				}
			}
		}

		yield return view.StartCoroutine(base.ProcessBattleSequence());
	}

	protected override void SetupOpponentUnits() {
		// The boss slot must hold a RaidBossBattleUnit: if it does not, one is spawned from the
		// prefab under the same parent, the animation controller is told about the swap, and the
		// array entry is replaced.
		for(int i = 0; i < view.opponentUnits.Length; ++i) {
			BattleCharacter opponentChar = model.GetBattleCharacterAt(Const.Team.Enemy, i);

			if(opponentChar != null) {
				if(opponentChar.IsRaidBoss) {
					raidBossBattleUnit = view.opponentUnits[i] as RaidBossBattleUnit;
					if(raidBossBattleUnit == null) {
						raidBossBattleUnit = GameObject.Instantiate(view.raidBossBattleUnitPrefab);
						raidBossBattleUnit.transform.SetParent(view.opponentUnits[i].gameObject.transform.parent, false);
					}

					// The third argument is true when the skill cooldown is 0.
					raidBossBattleUnit.AssignUnit(opponentChar, i, opponentChar.SkillCooldown == 0);
					view.animationController.UpdateBattleUnit(Const.Team.Enemy, view.opponentUnits[i], raidBossBattleUnit);
					view.opponentUnits[i] = raidBossBattleUnit;
				} else {
					view.opponentUnits[i].AssignUnit(opponentChar, i, opponentChar.SkillCooldown == 0);
				}
			}
		}
	}

	protected override IEnumerator InitBattle(System.Action successCb) {
		RaidBossBattleInitResponse battleInitResponse = null;

		// A response preloaded by the list scene is used once and cleared, so a later InitBattle
		// in this scene sends a fresh request.
		var response = sceneModel.raidBossBattleInitResponse;
		if (response == null) {
			// sent from questList
			RaidBossBattleInitRequest battleRequest = new RaidBossBattleInitRequest();
			battleRequest.RaidBossInstanceId = this.sceneModel.RaidBossInstanceInfo.RaidBossInstanceId;
			battleRequest.BattleEnergy = this.sceneModel.RaidBossInstanceInfo.EnergyUsed;

			// When the model reports more battles, BattleEnergy is sent as 0 rather than
			// EnergyUsed.
			if (model.HasMoreBattle()) {
				battleRequest.RaidBossInstanceId = this.sceneModel.RaidBossInstanceInfo.RaidBossInstanceId;
				battleRequest.BattleEnergy = 0;
			}

			bool ready = false;
			CallRaidBossStartBattle(battleRequest, (battleResponse) => {
					ready = true;
					response = battleResponse;
			});

			// Polls once per frame until the request callback sets ready.
			while(!ready) {
				yield return null;
			}
		} else {
			// sent from raidbosssListScene
			sceneModel.raidBossBattleInitResponse = null;
		}

		// Neither a failed request nor a start rejected with an end reason calls successCb or
		// resets the counter.
		if(!response.Success) {
			HandleFailedResponse(response);
			yield break;
		}
		if(!string.IsNullOrEmpty(response.Result.endReason)) {
			view.StartCoroutine(HandleInvalidBattleStart(response.Result));
			yield break;
		}

		battleInitResponse = response.Result;
		this.sceneModel.RaidBossInstanceInfo.RaidBossInstanceId = battleInitResponse.RaidBossInitInstance.Id;

		model.InitNormalBattle(battleInitResponse);
		successCb();

		// Each started battle restores the full turn count and moves reporting to the next squad.
		battleCounter.Reset();
		sceneModel.rbReporting.AdvanceSquad();
	}

	/// <summary>
	/// Builds an ended, non-continuing battle response from the rejected start so the normal battle
	/// event and lose handling can run on it.
	/// </summary>
	IEnumerator HandleInvalidBattleStart(RaidBossBattleInitResponse response) {
		model.battleActionResponse = new BattleActionResponse();
		model.battleActionResponse.endReason = response.endReason;
		model.battleActionResponse.serializedBattleEvents = response.serializedBattleEvents;
		model.battleActionResponse.continueBattle = false;
		model.battleActionResponse.raidBossInstance = response.RaidBossInstance;
		model.battleActionResponse.battleEnd = true;

		yield return view.StartCoroutine(HandleBattleEvents());
		yield return view.StartCoroutine(HandleLose());
	}

	/// <summary>
	/// Static, so it can be called without a controller; it posts to the start endpoint and hands
	/// the response to onComplete.
	/// </summary>
	public static void CallRaidBossStartBattle(RaidBossBattleInitRequest battleInitRequest, System.Action<SupernovaResponseData<RaidBossBattleInitResponse>> onComplete) {
		Singleton<BBRequest>.Instance.Post(_battleStartRelativeUrl, battleInitRequest, onComplete);
	}

	protected override string GetBackgroundId() {
		return sceneModel.RaidBossInstanceInfo.RaidInfo.BattleBgImageId.ToString();
	}

	protected override void LoadBackground() {
		base.LoadBackground();
		view.StartCoroutine(WaitForMapLoad());
	}

	/// <summary>
	/// Sets mapReady only after the music player is found and started, which
	/// StartPreTransitionSequence waits for.
	/// </summary>
	IEnumerator WaitForMapLoad() {
		yield return view.StartCoroutine(view.bgProxy.WaitForLoad());
		this.musicPlayer = view.bgProxy.GetComponentInChildren<DynamicMusicPlayer>();
		this.musicPlayer.Play();
		mapReady = true;
	}

	protected override IEnumerator StartPreTransitionSequence() {
		view.forfeitController.setActive(false);
		while (!mapReady) {
			yield return null;
		}

        // Opponents are reloaded for an enemy reload or Team.Null, which is also the case that
        // plays the transition below; unassigned slots are hidden.
        if (model.teamToReload == Const.Team.Enemy || model.teamToReload == Const.Team.Null) {
			foreach(BattleUnit unit in view.opponentUnits) {
				unit.gameObject.SetActive(unit.GetBattleCharacter() != null);
				if(unit.GetBattleCharacter() != null && !unit.GetBattleCharacter().IsDead) {
					if(unit.GetBattleCharacter().IsRaidBoss) {
						raidBossBattleUnit = unit as RaidBossBattleUnit;
						raidBossBattleUnit.SetRaidBossCharacter(sceneModel.RaidBossInstanceInfo.AssetInfo);
						raidBossBattleUnit.fullCharacter.Alpha = 0.0f;
						view.StartCoroutine(unit.MoveIn());
						raidBossBattleUnit.fullCharacter.Alpha = 1.0f;
					} else {
						view.StartCoroutine(unit.MoveIn());
					}
				}
			}
            if (model.teamToReload == Const.Team.Null) {
                //FIRST BATTLE WE WANT TO HAVE THE TRANSITION TO THOSE BATTLES
                view.StartCoroutine(view.emTransition.PlayCoroutine());
            }
			// Syncs intensity once, then keeps it in step with each boss HP change and plays the
			// outro when the boss is killed.
			if(raidBossBattleUnit != null) {
				UpdateRaidBossMusicIntensity();
				raidBossBattleUnit.OnHpChangedCb = () => {
					UpdateRaidBossMusicIntensity();
				};

				raidBossBattleUnit.OnRaidBossKilledCb = () => {
					PlayOutroMusic();
				};

				yield return view.StartCoroutine(raidBossBattleUnit.RevealFullCharacter());
			}
		}

		yield return view.StartCoroutine(StartNormalBattle());

		// Forfeit is offered only while no player unit is assigned.
		view.forfeitController.setActive(!AnyPlayerUnitAssigned);
	}

	void UpdateRaidBossMusicIntensity() {
		// The boss controller's intensity value becomes the music player's index into its sequence
		// clips.
		this.musicPlayer.UpdateIntensity(raidBossBattleUnit.rbCharController.CurrentIntensityValue);
	}

	void PlayOutroMusic(){
		this.musicPlayer.PlayOutro();
	}

	protected override void OnCharacterSelected(BattleCommanderSelector selector, BattleUnit unit, System.Action onComplete, bool playerMadeSelection) {
		view.forfeitController.setActive(false);

		view.sameSelectionButton.interactable = true;
		view.sameSelectionButton.gameObject.SetActive(false);

		int selIdx = unit.Index;

		BattleUnit opponent = null;
		// For any non-negative unit index the opponent is always opponent slot 0; otherwise it
		// stays null.
		if(selIdx >= 0) {
			opponent = view.opponentUnits[0];
		}

		// When this selection fills the last player slot, input is blocked and MoveInCallback gets
		// true as its last flag; otherwise false.
		if(AllPlayerUnitsAssigned) {
			BlockInput(true, true);
			view.StartCoroutine(unit.MoveIn(() => {
				MoveInCallback(unit, opponent, true, true, true);
				if(onComplete != null) {
					onComplete();
				}
			}));
		} else {
			view.StartCoroutine(unit.MoveIn(() => {
				MoveInCallback(unit, opponent, true, true, false);
				if(onComplete != null) {
					onComplete();
				}
			}));
		}
		// Runs right after move-in starts, not after its callback.
		unit.commander.SetStatsMultiplier(unit.GetBattleCharacter().Character, true);
	}

	protected override void ShowRoundIndicator(bool show) {
		//do nothing since its a single round battle
	}

	protected override IEnumerator ExecuteBattleEvent(BattleEvent battleEvent) {
		switch((BattleEvent.BattleEventType)battleEvent.Type) {
			case BattleEvent.BattleEventType.RaidBossAttackedByOtherPlayer:
			// Damage from other players is shown on the first opponent unit whose character is the
			// raid boss.
			case BattleEvent.BattleEventType.RaidBossDefeatedByOtherPlayer: {
				var rbUnit = view.opponentUnits.ToDynList().Find(w => w.GetBattleCharacter().IsRaidBoss);
				if(rbUnit == null) {
					Log.Error("Unable to show raidboss damage from others because raidboss instance wasn't found");
				} else {
					var damageContent = battleEvent.GetContents<BattleEvent.BattleEventRaidBossAttackByOthers>();
					yield return view.StartCoroutine(EventCutinManager.ShowRaidBossAttackedByOthersCutin(damageContent, rbUnit as RaidBossBattleUnit));
				}
				break;
			}
			default:
				yield return view.StartCoroutine(base.ExecuteBattleEvent(battleEvent));
				break;
		}

	}

	protected override IEnumerator HandleWin() {
		view.OnBattleEnded();

		yield return view.StartCoroutine(base.HandleWin());
	}

	protected override IEnumerator HandleLose() {
		// "out_of_turns" and "escaped" show the blown-away message once, play the boss exit and
		// clear player units; "escaped" also ends the battle with its cutin; "expired" only ends
		// with its cutin; all reasons then fall through to base lose handling.
		switch(model.battleActionResponse.endReason) {
			case "out_of_turns":
			case "escaped": {
					foreach(BattleUnit unit in view.opponentUnits) {
						if(unit.IsAssigned && unit.GetBattleCharacter().IsRaidBoss) {
							view.StartCoroutine(EventCutinManager.ShowRaidBossBattleSkillCutin(BBLocalization.Get(BLOWN_AWAY_MSG_LOCALIZATION_KEY)));
							break;
						}
					}
					yield return view.StartCoroutine(raidBossBattleUnit.rbCharController.PlayByeByeAnim());

				yield return view.StartCoroutine(ResetAllPlayerUnits());
				yield return view.StartCoroutine(HideAllSelectors(playerSelectors));
				if(model.battleActionResponse.endReason == "escaped") {
					view.OnBattleEnded();
					yield return view.StartCoroutine(EventCutinManager.ShowRaidBossBattleEndCutin(model.battleActionResponse.endReason));
				}
				break;
			}
			case "expired": {
				view.OnBattleEnded();
				yield return view.StartCoroutine(EventCutinManager.ShowRaidBossBattleEndCutin(model.battleActionResponse.endReason));
				break;
			}
		}

		yield return view.StartCoroutine(base.HandleLose());
	}

	protected override IEnumerator PlayLoseResultCutin() {
		// "expired" and "escaped" skip the base lose cutin because HandleLose already showed an
		// end cutin for them.
		switch(model.battleActionResponse.endReason) {
			case "expired":
			case "escaped": {
				yield break;
			}
		}
		yield return view.StartCoroutine(base.PlayLoseResultCutin());
	}

	protected override IEnumerator PlaySkillCutin(BattleCharacter character, ActiveSkill skill, Const.Team team) {
		// Breadcrumbs are recorded for both player and boss cutins.
		Reporting.RecordBattleSkillCutinBreadcrumbs(character.characterId);
		if(!character.IsRaidBoss) {
			yield return view.StartCoroutine(EventCutinManager.ShowBattleSkillCutin(character.characterId, skill.Name, team, assetPools));
		} else {
			yield return view.StartCoroutine(EventCutinManager.ShowRaidBossBattleSkillCutin(skill.Name));
		}
	}

	protected override IEnumerator PlayNextBattleCutin() {
		// "out_of_turns" suppresses the result message; the first argument is true only when the
		// enemy team is being reloaded.
		bool showBattleResultMsg = model.battleActionResponse.endReason != "out_of_turns";
		yield return view.StartCoroutine(ShowBattleResultCutin((model.teamToReload == Const.Team.Enemy), showBattleResultMsg));
	}

	public override void Update() {
		base.Update();
	}

	private void TestRaidBossAttackedByOthers() {
		var rbUnit = view.opponentUnits.ToDynList().Find(w => w.GetBattleCharacter().IsRaidBoss) as RaidBossBattleUnit;
		if(rbUnit == null) {
			return;
		}

		var battleEvent = new BattleEvent.BattleEventRaidBossAttackByOthers();
		battleEvent.OldHp = rbUnit.GetBattleCharacter().HPCurrent;
		battleEvent.newHp = battleEvent.OldHp - 100;
		view.StartCoroutine(EventCutinManager.ShowRaidBossAttackedByOthersCutin(battleEvent, rbUnit));
	}
}
