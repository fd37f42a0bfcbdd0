/*
 * Drives the raid boss pre-battle screen on top of RaidBossPreBattleModel. When the model arrives
 * it starts the home music, fills the squad slots, energy and stat multiplier texts, the expiry
 * timer and the EP panel. It also subscribes to raid boss sync updates, which swap in a fresh
 * instance and redraw HP, stats and the claim/rewards buttons. The fight buttons pass through
 * checks for event end, a start already under way, a live boss, a ready squad and the refill
 * price. They then hand callbacks to an energy check, whose start-battle path sends the request
 * and replaces the stack with the battle scene.
 */
using System;
using System.Collections.Generic;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using ThriftMasterData;
using UnityEngine;
using UnityEngine.UI;
using ServerModels = RaidBossServerModels;

public class RaidBossPreBattleSceneController : SceneController<RaidBossPreBattleModel>
{
	#region UnityEngine

	#region SerializableFields

	[SerializeField]
	private RaidBossLoader raidBossLoader;

	[SerializeField]
	private StageDetailPlayerSlot[] playerSlots;

	// EP
	[SerializeField]
	private GameObject epContainer;

	[SerializeField]
	private SliderWrapper sliderWrapper;

	[SerializeField]
	private Text epText;

	[SerializeField]
	private GameObject rewardSlots;

	[SerializeField]
	private Text rankText;

	[SerializeField]
	private TimerLabelController expiresAtController;

	[SerializeField]
	private GameObject rewardsButton;

	[SerializeField]
	private GameObject claimButton;

	[SerializeField]
	private Text[] energyTexts;

	[SerializeField]
	private Text[] rbBeStatsMultiplierText;

	#endregion SerializableFields

	protected override void SceneController_OnModelChanged()
	{
		SoundManager.Instance.PlayMusic(SoundManager.BGM.Home);

		statsController = GetComponent<RaidBossStatsController>();
		// Must come before UpdateDynamicUI, which calls UpdateInstance on this controller.
		statsController.Init(model.RaidBossInstance.raidDM);

		// Sets isDeckReady, which OnStartFight relies on; the squad is only read here, when the
		// model arrives.
		UpdateSquads();
		GetComponent<RaidBossRefreshController>().Init();
		UpdateDynamicUI();
		// Runs as a coroutine on this behaviour, so Unity stops it when the object is destroyed;
		// each sync goes to UpdateSync.
		StartCoroutine(((BB2SupernovaModelHandler)SuperNovaModelManager.Instance).OnChange<RaidBossSync>(0.3f, UpdateSync));

		int currentEnergy = SuperNovaModelManager.Instance.Get<Gamer>().RaidBossEnergy;
		int maxEnergy = SuperNovaModelManager.Instance.Get<Gamer>().GetGamerSync().MaxRaidBossBattleEnergy;

		foreach (Text energyText in energyTexts)
		{
			energyText.text = string.Format("{0}/{1}", currentEnergy, maxEnergy);
		}

		for (int i = 0; i < rbBeStatsMultiplierText.Length; ++i)
		{
			// Example: i = 0 reads the key stats_multiplier_1_vigor; a missing key defaults to 0,
			// so the text shows a multiplier of 1.
			var statsMultiplierKey = string.Format("stats_multiplier_{0}_vigor", i + 1);
			rbBeStatsMultiplierText[i].text = string.Format(
					BBLocalization.Get("rb_prebattle_stats_text"),
					1 + ThriftMasterData.KeyValue.GetFloatValue(statsMultiplierKey, 0));
		}

		// Init Timer
		// The `expiresAtController` pass 1000 as the refreshTimeInMS which is the time in millis for when to check for expiration.
		// This scene is hooked into the `OnChange` process so the timer will be updated when a new sync update is received, meaning it does not
		// need to be optimized for refresh every x seconds, so just giving a larger amount which is also aligned with the configuration of
		// other places using this control.
		expiresAtController.Init(1000.0f);
		// Only a boss that is alive at this point redraws on expiry; removing the handler in
		// OnDestroy does nothing if it was never added.
		if (model.RaidBossInstance.Status == RaidBossStatus.ALIVE)
		{
			expiresAtController.OnTimeExpired += UpdateDynamicUI;
		}
		expiresAtController.StartTimer(model.RaidBossInstance.ExpireAt);

		ConfigureEPContainer();
	}

	private void OnDestroy()
	{
		expiresAtController.OnTimeExpired -= UpdateDynamicUI;
	}

	private void UpdateSync(RaidBossSync rbSync)
	{
		// Sync entries are keyed by the instance id as a string.
		RaidBossInstance instance = rbSync.RaidBossList.TryGetValue(model.RaidBossInstance.Id.ToString());

		// Check that the sync still exists.
		if (instance == null)
		{
			return;
		}

		// Later fights, claims and reports all read this replaced instance.
		model.RaidBossInstance = instance;
		UpdateDynamicUI();
	}
	private void UpdateDynamicUI()
	{
		statsController.UpdateInstance(model.RaidBossInstance);

		raidBossLoader.SetAndLoadRaidBoss(
			model.RaidBossInstance.raidDM.Id,
			model.RaidBossInstance.Hp);
		RaidBossStatus status = model.RaidBossInstance.Status;
		// Exactly one of the two buttons is visible: claim once the boss is defeated, rewards in
		// every other status.
		rewardsButton.SetActive(status != RaidBossStatus.DEFEATED);
		claimButton.SetActive(status == RaidBossStatus.DEFEATED);
	}

	private void UpdateSquads()
	{
		var gamer = SuperNovaModelManager.Instance.Get<Gamer>();

		// isDeckReady is OR-accumulated over the used slots, so one slot whose SetLeader returns
		// true is enough. Example: DeckSize 2 with 3 slots fills slots 0 and 1 as positions 1 and
		// 2 and hides slot 2.
		isDeckReady = false;
		for (int i = 0; i < playerSlots.Length; i++)
		{
			if(i < model.DeckSize)
			{
				// Slot i shows the character at position 0 of raid deck i, labelled with the
				// 1-based number i + 1.
				isDeckReady |= playerSlots[i].SetLeader(i + 1, gamer.RaidDecks.GetCharacterAtPos(i, 0), Const.CommanderStatsMultiplierState.Active);
			}
			else
			{
				playerSlots[i].gameObject.SetActive(false);
			}
		}
	}

	private void ConfigureEPContainer()
	{
		epContainer.SetActive(model.ShowEp);
		if (model.ShowEp)
		{
			// Not null here, because ShowEp is true.
			PvpMatchSceneModel.RankProgress rankProgress = model.GetRankProgress();
			sliderWrapper.SetValues(rankProgress.Min, rankProgress.Max, rankProgress.Current);
			epText.text = BBLocalization.Get("ep_max");
			// When current has reached max, the "ep_max" text stays, for example with the (0, 1,
			// 1) progress given when no next reward exists.
			if (rankProgress.Current < rankProgress.Max)
			{
				// "#,0" groups thousands, so 12345 prints as 12,345.
				epText.text = string.Format(BBLocalization.Get("ep_ui"), rankProgress.Current.ToString("#,0"), rankProgress.Max.ToString("#,0"));
			}
			// Set next rewards
			SetRewards();
			// A rank of 0 or less, or no event entry, shows as "--".
			rankText.text = (model.GamerEvent == null || model.GamerEvent.Rank <= 0) ? "--" : model.GamerEvent.Rank.ToString();
		}
		else
		{
			rankText.text = "--";
			rewardSlots.SetActive(false);
		}
	}

	private void SetRewards()
	{
		GamerReward rewards = model.NextRewards;
		if (rewards == null)
		{
			rewardSlots.SetActive(false);
			return;
		}

		SetReward(rewards);
	}

	private void SetReward(GamerReward rewards)
	{
		var rewardList = rewards.GetRewardItemList();
		// Update the view with the rewards
		rewardSlots.SetActive(rewardList.Count > 0);
		var slots = rewardSlots.GetComponentsInChildren<RewardSlot>();
		foreach (var slot in slots)
		{
			// Slots carry a 1-based order: order 1 shows the first item, and any slot whose order
			// falls outside the item list is hidden.
			int rewardIndex = slot.order - 1;
			if (rewardIndex >= 0 && rewardIndex < rewardList.Count)
			{
				var item = rewardList[rewardIndex];
				slot.gameObject.SetActive(true);
				slot.Init((Const.ProductType)item.Type, item.Id, item.Quantity);
			}
			else
			{
				slot.gameObject.SetActive(false);
			}
		}
	}

	#endregion UnityEngine

	public void OnEditClick()
	{
		// Most actions start with this guard and stop when it returns true.
		if (SceneRouter.HandlingRaidBossEventEnd(model.CurrentEvent))
		{
			return;
		}
		var squadSceneModel = new SquadSceneModel();
		squadSceneModel.squadModel = SquadModel.RBSquadModel;
		squadSceneModel.ShowBack = true;
		squadSceneModel.CurrentEvent = model.CurrentEvent;
		MVPStack.Instance.Push(new Scene(SceneName.SquadScene, squadSceneModel));
	}

	public void OnRaidBossDetailClick()
	{
		SceneRouter.ToRaidBossDetail(model.RaidBossInstance);
	}

	public void OnRaidBossRewardClick()
	{
		SceneRouter.ToRaidBossRewards(model.RaidBossInstance);
	}

	public void OnRaidBossClaimClick()
	{
		if (SceneRouter.HandlingRaidBossEventEnd(model.CurrentEvent))
		{
			return;
		}
		model.ClaimRewards((RaidBossClaimResponse response) =>
		{
			// Push the popup scene.
			SceneRouter.ToRaidBossRewards(model.RaidBossInstance, response, OnBackButton);
		});
	}

	#region Start Fight
	/// <summary>
	/// The number passed is the battle energy spent, 1, 2 or 3.
	/// </summary>
	public void OnFight1()
	{
		OnStartFight(1);
	}

	public void OnFight2()
	{
		OnStartFight(2);
	}

	public void OnFight3()
	{
		OnStartFight(3);
	}

	void ShowRaidBossUnavailablePopUp(string endReasonType)
	{
		var title = BBLocalization.Get("raidboss_not_available_title", "Not available");

		// The reason becomes a key suffix, e.g. "expired" gives rb_start_battle_error_expired;
		// server end reasons are used the same way.
		string detailKey = string.Format("rb_start_battle_error_{0}", endReasonType);
		var msg = BBLocalization.Get(detailKey);

		System.Action onCloseButton = () =>
		{
			if (SceneRouter.HandlingRaidBossEventEnd(model.CurrentEvent))
			{
				return;
			}
			// Go back to the previous screen
			OnBackButton();
		};

		var popup = StandardPopupDataModel.Ok(title, msg, onCloseButton);
		MVPStack.Instance.Push(new Popup(popup, popup.scene), StackBehaviour.None);

	}

	void OnStartFight(int battleEnergyUsed)
	{

		if (SceneRouter.HandlingRaidBossEventEnd(model.CurrentEvent))
		{
			return;
		}
		// While StartingStage is set, repeated taps are ignored. It is cleared on a successful
		// energy purchase, on an energy failure and on a failed start request other than
		// RaidBossNotAvailable.
		if (StartingStage)
		{
			return;
		}
		// Maps the status to a reason: EXPIRED → "expired", DEFEATED → "defeated_by_other_player",
		// anything else → "unknown".
		if (model.RaidBossInstance.Status != RaidBossStatus.ALIVE)
		{
			string endReasonType = string.Empty;
			switch(model.RaidBossInstance.Status)
			{
				case RaidBossStatus.EXPIRED:
					endReasonType = "expired";
					break;
				case RaidBossStatus.DEFEATED:
					endReasonType = "defeated_by_other_player";
					break;
				default:
					endReasonType = "unknown";
					break;
			}

			ShowRaidBossUnavailablePopUp(endReasonType);
			return;
		}

		// Make sure we also chech in logic in BattleSceneController for the squad size and the squad isn't empty!
		if (!isDeckReady)
		{
			var errorTitle = BBLocalization.Get("popup_title_squad_not_ready");
			var errorMsg = BBLocalization.Get("popup_content_squad_not_ready");
			var popup = StandardPopupDataModel.Ok(errorTitle, errorMsg);
			MVPStack.Instance.Push(new Popup(popup, popup.scene), StackBehaviour.None);
			return;
		}

		// Set here, before the energy flow, so the screen stops taking input while the start is in
		// progress.
		StartingStage = true;
		var getEnergy = new Func<int>(() =>
		{
			return SuperNovaModelManager.Instance.Get<Gamer>().RaidBossEnergy;
		});

		var getRefillPrice = new Func<int>(() =>
		{
			Purchase aqCost = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().Purchase.TryGetValue(20);
			// A missing purchase entry returns -1, which the check further down turns into a
			// forced-restart popup.
			if (aqCost == null)
			{
				Log.Error("Unable to find asc cost for currencyId: {0} [{1}]", 20, Const.PurchaseType.FillRaidBossEnergy);
				return -1;
			}

			return aqCost.AscCost;
		});

		var buyEnergySuccess = new Action(() =>
		{
			StartingStage = false;
		});

		// Builds the battle scene model from the server response and the energy spent, reports the
		// start, then replaces the whole stack with the battle scene.
		Action<SupernovaResponseData<ServerModels.RaidBossBattleInitResponse>> start = (battleResponse) =>
		{
			SoundManager.Instance.PlaySoundEffect(SoundManager.SoundEffect.StageBattleStart);

			var raidBossSceneModel = new RaidBossSceneModel();
			raidBossSceneModel.RaidBossInstanceInfo = new RaidBossSceneModel.RaidBossInfo(model.RaidBossInstance.DefId);
			raidBossSceneModel.RaidBossInstanceInfo.RaidBossInstanceId = model.RaidBossInstance.Id;

			raidBossSceneModel.RaidBossInstanceInfo.EnergyUsed = battleEnergyUsed;
			raidBossSceneModel.raidBossBattleInitResponse = battleResponse;
			var battleModel = new BattleSceneModel(raidBossSceneModel);

			// Report start fight.
			ReportStartFight(battleEnergyUsed);
			MVPStack.Instance.Push(new Scene(SceneName.BattleScene, battleModel), StackBehaviour.ReplaceAll);
		};

		Action startBattle = () =>
		{
			ServerModels.RaidBossBattleInitRequest req = new ServerModels.RaidBossBattleInitRequest() {
				RaidBossInstanceId = model.RaidBossInstance.Id,
				BattleEnergy = battleEnergyUsed,
			};

			var loadingReference = LoadingPopupManager.Show(0f, LoadingViewModel.HintType.PvE, false);
			RaidBossBattleController.CallRaidBossStartBattle(req, (response) =>
			{
				// The loading popup is hidden first on every response, success or failure.
				LoadingPopupManager.Hide(loadingReference);
				loadingReference = null;

				if (response.Success)
				{
					// A successful response can still carry an end reason; the unavailable popup
					// is shown and no fight starts.
					if (!string.IsNullOrEmpty(response.Result.endReason))
					{
						ShowRaidBossUnavailablePopUp(response.Result.endReason);
						return;
					}
					start(response);
				}
				// Request failed, check for EVENT_ALREADY_ENDED error
				else if (response.ErrorCode == (int)ErrorCode.RaidBossNotAvailable)
				{
					SceneRouter.ShowRaidBossEventEndPopup();
				}
				else
				{
					// Other failures clear StartingStage so the player can try again.
					StartingStage = false;
				}
			});
		};

		var startEnergyFail = new Action(() =>
		{
			var popup = StandardPopupDataModel.Ok(BBLocalization.Get("popup_title_insufficient_max_energy"), BBLocalization.Get("popup_content_insufficient_max_energy"));
			MVPStack.Instance.Push(new Popup(popup, popup.scene), StackBehaviour.None);
			StartingStage = false;
		});

		// In this case, we want to display an error message if the player can't afford it.
		var maxEnergy = SuperNovaModelManager.Instance.Get<Gamer>().GetGamerSync().MaxRaidBossBattleEnergy;
		string energyPopupTitle = BBLocalization.Get("popup_title_raidboss_energy_refill");
		string energyPopupMessage = BBLocalization.Get("popup_content_raidboss_energy_refill");
		int maxEnergyWithoutExtraRR = ThriftMasterData.KeyValue.GetIntValue("max_raid_boss_battle_energy", 80);
		// The tip is shown only when the player's max energy is below the configured base maximum
		// (80 if the key is missing); e.g. 60 against 80 shows it.
		string energyPopupTip = maxEnergy < maxEnergyWithoutExtraRR ? BBLocalization.Get("popup_content_raidboss_energy_refill_tip") : string.Empty;

		// The price is checked before the energy check is built, so a missing price never reaches
		// the purchase flow.
		if (getRefillPrice() < 0)
		{
			var popup = StandardPopupDataModel.ForceRestart();
			MVPStack.Instance.Push(new Popup(popup, popup.scene), StackBehaviour.None);
			return;
		}

		var energyCheck = new StartEnergyBattle(
			startBattleCallback: startBattle,
			api: "/purchase/rbBattleEnergy",
			energyCost: battleEnergyUsed,
			maxEnergy: maxEnergy,
			getEnergy: getEnergy,
			getRefillPrice: getRefillPrice,
			buyEnergySuccess: buyEnergySuccess,
			startEnergyFail: startEnergyFail,
			energyIsFullTitle: energyPopupTitle,
			energyIsFullMessage: energyPopupMessage,
			energyIsFullTip: energyPopupTip
		);

		// Hands all the callbacks above to the energy check and starts it with this behaviour.
		energyCheck.Begin(this);

	}

	private void ReportStartFight(int battleEnergyUsed)
	{
		GamerDeck decks = SuperNovaModelManager.Instance.Get<Gamer>().RaidDecks;
		Dictionary<int, CommanderStatsMultiplier> leaderStatsMultiplier = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().CommanderStatsMultiplier;
		string strDecks = string.Empty;
		string mleaderIds = string.Empty;
		// Builds two report strings: each deck's character ids joined by "-", with decks separated
		// by ","; the second keeps only ids that have a commander stats multiplier entry. Example:
		// decks [3,5] and [7] with only 5 in the table give "3-5,7" and "5", since TrimEnd strips
		// every trailing comma.
		foreach (DeckBase deck in decks.GetDecks())
		{
			foreach (int i in deck.GetAllCharacters())
			{
				strDecks = strDecks + i + "-";
				if (leaderStatsMultiplier.ContainsKey(i))
				{
					mleaderIds = mleaderIds + i + "-";
				}
			}
			strDecks = strDecks.TrimEnd(new char[] { '-' }) + ",";
			mleaderIds = mleaderIds.TrimEnd(new char[] { '-' }) + ",";
		}
		strDecks = strDecks.TrimEnd(new char[] { ',' });
		mleaderIds = mleaderIds.TrimEnd(new char[] { ',' });

		// The battle id is the current Unix time plus the instance id, set before the start report
		// so the report can use it.
		Reporting.RaidBossBattleUUID = DateTime.UtcNow.DateToUnix() + "_" + model.RaidBossInstance.Id;
		Reporting.ReportRaidBossBattleStart(model.RaidBossInstance, battleEnergyUsed, strDecks, mleaderIds);

	}

	#endregion

	#region Events

	public void OnRewardClick()
	{
		if (SceneRouter.HandlingRaidBossEventEnd(model.CurrentEvent))
		{
			return;
		}

		// Show the Ep rewards view
		var listModel = new EventRewardsListModel(model.CurrentEvent.Id, model.SoloScore, model.GuildScore, EventRewardsListModel.TabCategory.Ep, model.EPTModel);
		MVPStack.Instance.Push(new Scene(SceneName.EventRewardsListScene, listModel));
	}

	public void OnRankClick()
	{
		if (SceneRouter.HandlingRaidBossEventEnd(model.CurrentEvent))
		{
			return;
		}

		// Show the ep leaderboard scene
		var leaderboardModel = new LeaderboardListModel(model.CurrentEvent, model.EPTModel);
		MVPStack.Instance.Push(new Scene(SceneName.LeaderboardListScene, leaderboardModel));
	}

	#endregion

	#region Navigation

	public override void OnBackButton()
	{
		if (SceneRouter.HandlingRaidBossEventEnd(model.CurrentEvent))
		{
			return;
		}

		// From a stage completion, Back goes home if the player is still in a stage, otherwise to
		// the stage list. In other cases it pops the stack when more than one scene is on it,
		// otherwise it falls back to the base handling.
		if (RaidBossPreBattleModel.FromStageComplete)
		{
			if (SuperNovaModelManager.Instance.Get<Gamer>().IsInStage)
			{
				SceneRouter.ReturnToHomeScene();
			}
			else
			{
				StageCompleteRedirect.GotoStageListScene();
			}
		}
		else if (MVPStack.Instance.Depth > 1)
		{
			MVPStack.Instance.Pop();
		}
		else
		{
			base.OnBackButton();
		}
	}

	#endregion

	#region Data

	private RaidBossStatsController statsController;

	private bool isDeckReady;
	private bool _startingStage;
	/// <summary>
	/// The setter also switches raycasts for the whole screen off while a fight is starting and
	/// back on when cleared.
	/// </summary>
	private bool StartingStage
	{
		get { return _startingStage; }
		set
		{
			_startingStage = value;
			BBUtils.SetRaycastEnabled(gameObject, !_startingStage);
		}
	}

	#endregion
}
