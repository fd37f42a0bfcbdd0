/*
 * Drives the stage map scene. On start it reads the saved stage state and either redirects to the
 * results or battle scene or loads a stage: it asks the server for events, loads assets and plays
 * those events. Each player action (moving a unit, casting a stage ability, continuing or
 * retreating) follows the same pattern: post to a server path, queue the returned StageEvents on
 * the StageEventHandler, run Execute, then refresh the field and HUD. Callbacks wired in Start
 * feed the event handler's and the field's results back into this controller. selectedAbilityId
 * carries the chosen ability from selection to the cast request.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using BridaFen.SceneTransitionManager;
using BridaFen.Supernova.Client;
using ThriftMasterData;

namespace StageScene
{
	public class StageSceneController : BBSceneControllerBase
	{
		// Configurable time (in seconds) for loading a stage hack
		public const float StageLoadFakeWaitTime = 1.0f;
		public const float EnemyMoveDelay = 1.0f;
		
		public StageField field;
		public StageFooter footer;
		public StageMoveFooter moveFooter;
		public GameObject targetSelectionFooter;
		public GameObject stageView;
		public GameObject continuePrefab;
		public GameObject stageExitPrefab;
		public TurnLabelController turnLabelController;
		public UILabel activeTeamLabel;
		public UILabel stageAbilityLabel;
		public UILabel stageTitleLabel;
		public PrefabProxy bgProxy;
		public CircularProgressBar progressBar;
		/// <summary>
		/// Taken from the same GameObject in Start. Every server response in this class feeds its
		/// events through it.
		/// </summary>
		StageEventHandler stageEventHandler;

		public LoadingOverlay loadingOverlay;
		public GameObject tacticsButtonGlow;
		
		/// <summary>
		/// Set by OnAbilitySelected and sent by RequestAbilityCast. ResetTargetSelection puts it
		/// back to 0.
		/// </summary>
		int selectedAbilityId;
		public GameObject uiInputBlocker;

		public CoinHandler coinHandler;

		// Use this for initialization
		void Start ()
		{
			loadingOverlay.gameObject.SetActive(true);
			stageView.SetActive(false);
			
			stageEventHandler = GetComponent<StageEventHandler>();
			stageEventHandler.SetStageField(field);

			// Falls back to stage 1 when no stage is active and the scene model is missing or not
			// exactly StageSceneModel. The GetType comparison rejects subclasses.
			int stageId = 1;
			GamerCurrentStage gamerStage = ModelManager.Instance.Get<GamerCurrentStage>();
			// The saved stage state takes priority over the scene model. The result and battle
			// branches return before any callbacks are wired or loading starts.
			if (gamerStage.IsActive) {
				if (gamerStage.IsInResult) {
					// If stage is done resolving, go to result screen
					StageResultsSceneController.CompleteStage(this);
					return;
				} else if (gamerStage.IsInBattle) {
					// This means we are supposed transition to combat screen
					Singleton<SoundManager>.Instance.PlaySoundEffect(SoundManager.SoundEffect.StageBattleStart);
					BattleScene.BattleManager.battleMode = BattleScene.BattleManager.BattleMode.Normal;
					SceneTransitionManager.PushToScene(SceneRegistry.Scene.BattleScene, null);
					return;
				} else {
					stageId = gamerStage.StageId;
				}
			} else {
				if (sceneModel != null && sceneModel.GetType() == typeof(StageSceneModel)) {
					StageSceneModel model = (StageSceneModel)sceneModel;
					stageId = model.StageId;
				}
			}
			MasterData data = ModelManager.Instance.Get<MasterData>();
			ThriftMasterData.Stage stage = data.Stage[stageId];

			stageTitleLabel.text = stage.Name;

			// Subscriptions are made only on the loading path, after the redirect checks.
			stageEventHandler.ContinuePopped += OnContinuePopped;
			stageEventHandler.StageCleared += OnStageCleared;
			stageEventHandler.StageLost += OnStagelost;
			stageEventHandler.EventExecuted += OnEventExecuted;
			field.UnitMoved += StartMoveUnit;
			field.MoveSelectionRequired += ShowMoveSelection;
			field.AbilityCasted += OnAbilityCasted;
			moveFooter.MoveCanceled += OnMoveCanceled;
			moveFooter.MoveUnitSelected += OnMoveUnitSelected;

			StartCoroutine(LoadStage(stage));
		}

		void Update()
		{
			// Input stays blocked while any popup is open, events are playing, or the field is
			// disabled. The field is disabled until LoadStage finishes its first event run.
			if (PopupManager.PopupCount == 0 && !stageEventHandler.IsExecuting && field.IsEnabled) {
				uiInputBlocker.SetActive(false);
			} else {
				uiInputBlocker.SetActive(true);			
			}
		}

		public IEnumerator LoadAssetDependencies(ThriftMasterData.Stage stage, GamerCurrentStage gamerCurrentStage)
		{
			AssetBundleContainer abc = GetComponent<AssetBundleContainer>();
			// Bundles must be registered before WaitForBundles, or there is nothing to wait for.
			AssetPath.RegisterABForStage(abc, stage, gamerCurrentStage);
			yield return StartCoroutine(abc.WaitForBundles());
		}

		public IEnumerator LoadStage(ThriftMasterData.Stage stage)
		{
			float startTime = Time.time;
			int loadingPopupId = LoadingPopupManager.Show(0f, string.Empty);
			GamerCurrentStage gamerCurrentStage = ModelManager.Instance.Get<GamerCurrentStage>();
			// "/stage/refresh" resumes an active stage. A stage that is not yet active uses
			// "/stage/init" and shows the long loading popup.
			string path = "/stage/refresh";

			if (!gamerCurrentStage.IsActive) {
				LoadingPopupController.IsLongLoading = true;
				path = "/stage/init";
			}

			string paramStr = string.Format("{{\"stage_id\" : {0}}}", stage.Id);
			yield return StartCoroutine(BBRequest.Post<SupernovaResponseData<StageEventResponse>>(path, paramStr, delegate(SupernovaResponseData<StageEventResponse> response) {
				// Events are only queued here. They play later, once the view is visible.
				stageEventHandler.QueueEvents(response.Result.StageEvents);
			}));
		
			yield return StartCoroutine(LoadAssetDependencies(stage, gamerCurrentStage));

			Singleton<SoundManager>.Instance.PlayMusic(SoundManager.BGM.Region);
			bgProxy.ChangeAsset(AssetPath.GetStageBackgroundAssetPath(stage.StageBgImageId));

			field.Setup();
			UpdateView();
			// Prepare runs after field setup and the first view refresh, and before any events
			// play.
			stageEventHandler.Prepare();

			// Fake wait for 1 second since there's nothing to wait
			if (LoadingPopupController.IsLongLoading)
			{
				// Pads the popup time up to one second. For example, if loading took 0.3 s, it
				// waits another 0.7 s. A load longer than a second adds no wait.
				float elapsedTime = Time.time - startTime;
				if (elapsedTime < StageLoadFakeWaitTime) {
					yield return new WaitForSeconds(StageLoadFakeWaitTime - elapsedTime);
				}
				LoadingPopupController.IsLongLoading = false;
			}

			LoadingPopupManager.Hide(loadingPopupId);
			loadingOverlay.FadeOut();

			yield return new WaitForSeconds(StageLoadFakeWaitTime);

			// force show the screen (mask will hide it when it's finished loading)			
			stageView.SetActive(true);

			// Plays the events queued from the init or refresh response, then unlocks the field
			// only for an active stage.
			yield return StartCoroutine(stageEventHandler.Execute());
			if (gamerCurrentStage.IsActive) {
				field.IsEnabled = true;
			}
			SetActiveTeam(gamerCurrentStage.CurrentTeam);

			// The tutorial is told that the stage is ready only after the events have played and
			// the team label has been set.
			Singleton<TutorialController>.Instance.AddCondition("stage_ready");
			yield return StartCoroutine(Singleton<TutorialController>.Instance.IsTutorialStepActive);
		}

		public void StartMoveUnit(int unitId, int prevTileId, int nextTileId)
		{
			// Clears the condition that OnEventExecuted adds at the start of the player's turn.
			Singleton<TutorialController>.Instance.RemoveCondition("player_turn_ready");
			StartCoroutine(MoveUnit(unitId, prevTileId, nextTileId));
		}

		IEnumerator MoveUnit(int unitId, int prevTileId, int nextTileId)
		{
			Singleton<SoundManager>.Instance.PlaySoundEffect(SoundManager.SoundEffect.StageMove);
			// The server request and the field's move animation are started together through
			// StartCoroutineParallel. UpdateView and Execute follow that call.
			yield return this.StartCoroutineParallel(new IEnumerator[]
			{
				RequestMoveUnit(unitId, prevTileId, nextTileId),
				field.MoveUnit(unitId, prevTileId, nextTileId)
			});
			UpdateView();
			yield return StartCoroutine(stageEventHandler.Execute());
			// Executed events can start a scene change, for example a stage result. In that case
			// the field is not highlighted again.
			if (!SceneTransitionManager.IsTransitioning()) {
				field.HighlightMovableArea();
			}
		}

		public IEnumerator RequestMoveUnit(int unitId, int prevTileId, int nextTileId)
		{
			StageEvent[] stageEvents = null;

			string paramStr = string.Format("{{\"tile_id\" : {0}, \"unit_id\" : {1}}}", nextTileId, unitId);
			yield return StartCoroutine(BBRequest.Post<SupernovaResponseData<StageEventResponse>>("/stage/move", paramStr, delegate(SupernovaResponseData<StageEventResponse> response) {
				stageEvents = response.Result.StageEvents;
			}));

			// Polls once per frame until the response callback has assigned the events, then
			// queues them for MoveUnit to execute.
			while (stageEvents == null) {
				yield return 0;
			}

			stageEventHandler.QueueEvents(stageEvents);
		}

		bool IsLoss(StageEvent[] stageEvents)
		{
			// True if any event is a Lose event. An empty array gives false.
			foreach (StageEvent stageEvent in stageEvents) {
				if (stageEvent.Type == StageEvent.EventType.Lose) {
					return true;
				}
			}
			return false;
		}

		void UpdateHud()
		{
			Gamer gamer = ModelManager.Instance.Get<Gamer>();
			GamerCurrentStage gamerCurrentStage = ModelManager.Instance.Get<GamerCurrentStage>();
			tacticsButtonGlow.SetActive(gamer.HasAnyStageAbilityEnabled());
			// Skill points are shown against a fixed 100. For example, 45 gives "45/100" and a bar
			// value of 0.45, with float division so the fraction is not cut to 0.
			stageAbilityLabel.text = string.Format("{0}/{1}", gamerCurrentStage.SkillPt, 100);
			turnLabelController.SetTurn(gamerCurrentStage.TurnsLeft, gamerCurrentStage.TurnLimit);
			progressBar.SetValue(gamerCurrentStage.SkillPt / 100.0f);
		}
		void UpdateView()
		{
			UpdateHud();
			field.UpdateUnitIcons();
			footer.UpdateView();
		}

		public void OnStageAbilityClicked()
		{
			PopupManager.Show(new StageAbilityPopupScene.PopupDataModel() {
				scene = SceneRegistry.Scene.StageAbilityPopupScene,
				OnAbilitySelected = OnAbilitySelected
			});
		}

		/// <summary>
		/// Swaps the normal footer for the move footer. OnMoveUnitSelected or OnMoveCanceled swaps
		/// them back and reports to the field.
		/// </summary>
		public void ShowMoveSelection(GamerCurrentStage.GamerStageUnit[] units)
		{
			moveFooter.gameObject.SetActive(true);
			footer.gameObject.SetActive(false);
			moveFooter.Show(units);
		}
		
		public void OnMoveUnitSelected(int unitId)
		{
			moveFooter.gameObject.SetActive(false);
			footer.gameObject.SetActive(true);
			field.FinishMoveSelection(unitId);
		}

		public void OnMoveCanceled()
		{
			moveFooter.gameObject.SetActive(false);
			footer.gameObject.SetActive(true);
			field.CancelMoveSelection();
		}

		public void OnStageCleared(StageEvent.StageResult stageResult)
		{
			if (stageResult.RegionFirstClear)
			{
				// On a region's first clear, queues the cutin of the next chapter. Region 3 sets
				// 4.
				RegionListSceneController.ChapterCutinToPlay = stageResult.RegionId + 1;
			}

			StageResultsModel sceneModel = new StageResultsModel() {
				Result = stageResult
			};

			// The results scene is pushed only after the cutin calls back. A loss, in OnStagelost,
			// pushes it straight away.
			StartCoroutine(EventCutinScene.EventCutinManager.ShowStageResultsCutin(stageResult, delegate {
				SceneTransitionManager.PushToScene(SceneRegistry.Scene.StageResultsScene, sceneModel);
			}));
		}

		private void SetActiveTeam(Const.Team team)
		{
			if (team == Const.Team.Enemy) {
				activeTeamLabel.text = "Enemy Turn";
				activeTeamLabel.color = Const.EnemyColor;
				coinHandler.SetAttacker(false);
				// The coin turns to 180 degrees for the enemy's turn and 360 for the player's.
				// Both calls pass 1f to Rotate.
				StartCoroutine(coinHandler.Rotate(new Vector3(180f, 0f, 0f), 1f));
			} else {
				activeTeamLabel.text = "Player Turn";
				activeTeamLabel.color = Const.PlayerColor;
				coinHandler.SetAttacker(true);
				StartCoroutine(coinHandler.Rotate(new Vector3(360f, 0f, 0f), 1f));
			}
		}

		public void OnEventExecuted(StageEvent.EventType eventType)
		{
			switch (eventType) {
			case StageEvent.EventType.StartPlayerTurn:
				// Adds the tutorial condition that StartMoveUnit removes. Event types other than
				// the two turn starts are ignored.
				Singleton<TutorialController>.Instance.AddCondition("player_turn_ready");
				SetActiveTeam(Const.Team.Player);
				break;
			
			case StageEvent.EventType.StartEnemyTurn:
				SetActiveTeam(Const.Team.Enemy);
				break;
			}
		}

		public void OnStagelost(StageEvent.StageResult stageResult)
		{
			StageResultsModel sceneModel = new StageResultsModel() {
				Result = stageResult
			};

			SceneTransitionManager.PushToScene(SceneRegistry.Scene.StageResultsScene, sceneModel);
		}

		public void OnStageMenuClicked()
		{
			Action OnGiveUp = delegate() {
				ShowGiveUpDialog();
			};

			Action OnPause = delegate {
				// Pausing leaves for the home scene without a server call, so the stage stays
				// active on the server side.
				SceneTransitionManager.PushToScene(SceneRegistry.Scene.HomeScene);
			};

			PopupManager.Show(StandardPopupDataModel.Full("EXIT STAGE?",
				string.Empty,
				"GIVE UP", OnGiveUp,
				"PAUSE", OnPause, true));
		}

		public void ShowGiveUpDialog()
		{
			Action OnCancel = delegate () {
				PopupManager.Hide(PopupManager.CurrentPopupDM);	
			};

			Action OnConfirmGiveUp = delegate () {
				// Confirming runs the same retreat as declining a continue.
				StartCoroutine(LeaveStage());
			};

			StandardPopupDataModel popupDM = StandardPopupDataModel.Full("Confirm Stage Exit?", "You will release any commanders you captured during the mission.", "Cancel", OnCancel, "OK", OnConfirmGiveUp, false);
			
			PopupManager.Show(popupDM);
		}

		public void OnContinuePopped()
		{
			// The continue price is read from entry 1 of Purchase. ContinueStage reads the same
			// entry.
			int balanceRequired = ModelManager.Instance.Get<MasterData>().Purchase[1].AscCost;

			// The popup is built only after the balance callback. The Yes handler compares against
			// the balance captured at that moment.
			UpdateASC.GetBalance(delegate(ASCBalance balance) {
				Action<GameObject, Font> PrefabInstantiation = delegate(GameObject content, Font font) {
					GameObject obj = Instantiate(continuePrefab) as GameObject;
					obj.transform.parent = content.transform;
					obj.transform.localScale = Vector3.one;
					obj.transform.localPosition = Vector3.zero;
				};

				Action OnCancelOrRetreat = delegate() {				
					StartCoroutine(RetreatStage());
				};

				Action OnConfirmContinue = delegate() {
					bool hasEnoughCurrency = balance.Balance >= balanceRequired;
					StartCoroutine(ContinueStage(hasEnoughCurrency));
				};

				var reportValues = new Dictionary<string, string> {
					{ "type", "Continue" }
				};
				// Logs that the continue offer was shown. ContinueStage logs the attempt and the
				// success separately.
				Reporting.ReportAnalytics(Reporting.Category.STORE, Reporting.Type.CONSOPP, reportValues);

				StandardPopupDataModel popupDM = StandardPopupDataModel.Custom(
					"Continue?",
					PrefabInstantiation,
					"No", OnCancelOrRetreat,
					"Yes", OnConfirmContinue);

				PopupManager.Show(popupDM);
			});
		}

		public IEnumerator LeaveStage()
		{
			yield return StartCoroutine(RetreatStage());
		}

		public IEnumerator ContinueStage(bool hasEnoughCurrency)
		{
			int balanceRequired = ModelManager.Instance.Get<MasterData>().Purchase[1].AscCost;

			if (!hasEnoughCurrency) {
				// When the balance is short, a currency popup opens and this run ends. Once that
				// popup resolves, the balance is read again: if it is now enough, the continue
				// runs with true; otherwise, as on the popup's second action, the continue offer
				// is shown again.
				Action OnResolvedMissingRequirements = delegate() {
					int currentBalance = ModelManager.Instance.Get<ASCBalance>().Balance;
					if (currentBalance >= balanceRequired) {
						StartCoroutine(ContinueStage(true));					
					} else {
						OnContinuePopped();
					}
				};

				CurrencyPopupModel popupDM = new CurrencyPopupModel(OnResolvedMissingRequirements, OnContinuePopped);
				PopupManager.Show(popupDM);
				yield break;
			} 
			var reportValues = new Dictionary<string, string> {
				{ "type", "Continue" },
				{ "price", balanceRequired.ToString() },
			};
			Reporting.ReportAnalytics(Reporting.Category.STORE, Reporting.Type.CONSOPPACT, reportValues);

			yield return StartCoroutine(BBRequest.Post<SupernovaResponseData<StageEventResponse>>("/purchase/continue", "{}", delegate(SupernovaResponseData<StageEventResponse> response) {
				Reporting.ReportAnalytics(Reporting.Category.STORE, Reporting.Type.CONSUCCESS, reportValues);
				stageEventHandler.QueueEvents(response.Result.StageEvents);
			}));
			ASCBalance newBalance = ModelManager.Instance.Get<ASCBalance>();
			// The cost is taken from the cached balance model and stored back, so later checks see
			// the lower balance without a new fetch.
			newBalance.Balance -= balanceRequired;
			ModelManager.Instance.Set(newBalance);
			yield return StartCoroutine(stageEventHandler.Execute());
			// Units are refreshed after the events have played, before movable tiles are
			// highlighted again.
			field.RefreshUnits();
			field.HighlightMovableArea();
			UpdateView();
		}
		
		public IEnumerator RetreatStage()
		{		
			GamerCurrentStage gamerCurrentStage = ModelManager.Instance.Get<GamerCurrentStage>();
			string paramStr = string.Format("{{\"stage_id\" : {0}}}", gamerCurrentStage.StageId);
			// Retreat events are executed at once. They can include a result that leaves the
			// scene.
			yield return StartCoroutine(BBRequest.Post<SupernovaResponseData<StageEventResponse>>("/stage/retreat", paramStr, delegate(SupernovaResponseData<StageEventResponse> response) {
				stageEventHandler.QueueEvents(response.Result.StageEvents);
			}));
			yield return StartCoroutine(stageEventHandler.Execute());
		}

		public void OnAbilitySelected(int abilityId)
		{
			selectedAbilityId = abilityId;

			MasterData data = ModelManager.Instance.Get<MasterData>();
			ThriftMasterData.StageAbility ability = data.StageAbility[abilityId];

			// Only the first of the ability's target types is used.
			StageField.AbilityTargetType AbilityTargetType = (StageField.AbilityTargetType)ability.TargetTypes[0];

			switch (AbilityTargetType)
			{
				case StageField.AbilityTargetType.AllSelfTile:
				case StageField.AbilityTargetType.AllOpposingTile:
					// Whole-side abilities need no target and are sent at once with tile 0. Other
					// types wait for the field's AbilityCasted callback with the chosen tile.
					OnAbilityCasted(0);
				break;

				default:
					field.HighlightTargetableArea(AbilityTargetType);
					footer.gameObject.SetActive(false);
					targetSelectionFooter.gameObject.SetActive(true);
				break;
			}
		}

		private void ResetTargetSelection()
		{
			footer.gameObject.SetActive(true);
			targetSelectionFooter.gameObject.SetActive(false);
			selectedAbilityId = 0;
		}

		public void OnAbilityCasted(int tileId)
		{
			StartCoroutine(RequestAbilityCast(tileId));
		}

		public IEnumerator RequestAbilityCast(int tileId)
		{
			string paramStr = string.Format("{{\"stage_ability_id\" : {0}, \"tile_id\" : {1}}}", selectedAbilityId, tileId);
			yield return StartCoroutine(BBRequest.Post<SupernovaResponseData<StageEventResponse>>("/stage/useAbility", paramStr, delegate(SupernovaResponseData<StageEventResponse> response) {
				stageEventHandler.QueueEvents(response.Result.StageEvents);
			}));
			// Refreshes the HUD from the models straight after the response, before the events
			// play.
			UpdateHud();
			yield return StartCoroutine(stageEventHandler.Execute());
			// Footers and the stored ability are reset only after the events have played.
			ResetTargetSelection();
			field.HighlightMovableArea();
		}

		public void OnAbilityCanceled()
		{
			ResetTargetSelection();
			field.HighlightMovableArea();
		}

		public class StageSceneModel : SceneModel 
		{
			/// <summary>
			/// Gives Start the stage to open when no stage is saved as active.
			/// </summary>
			public int StageId;
		}
	}
}
