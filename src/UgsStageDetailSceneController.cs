/*
 * Fills the stage detail screen for a matched opponent and lets the player edit the squad, search
 * for another opponent or fight. Every model change runs UpdateView, which fills all labels and
 * slots, or pops the screen when the stage id is not positive. Searching again turns raycasts off
 * until the success, failure or insufficient-gold callback turns them back on, and a success
 * replaces the model. Fight goes through StartStage, which blocks repeat taps with StartingStage
 * and hands the energy handling to StartEnergyBattle.
 */
using BridaFen.Common;
using BridaFen.MVP;
using System.Collections.Generic;
using ThriftMasterData;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class UgsStageDetailSceneController : SceneController<UgsStageDetailModel>
{
	[SerializeField] private StageDetailPlayerSlot[] playerSlots;
	[SerializeField] private UgsStageDetailEnemySlot[] enemySlots;
	[SerializeField] private RaceMatchViewController raceMatchPanel;
	[SerializeField] private Text ugsMessage;
	[SerializeField] private Text requiredEnergy;
	[SerializeField] private Text currentEnergy;
	[SerializeField] private Text currentGold;
	[SerializeField] private CanvasGroup goldBalance;
	[SerializeField] private Text searchCost;
	[SerializeField] private Text sceneTitle;
	[SerializeField] private Text epReward;
	[SerializeField] private Text winConditionText;
	[SerializeField] private GameObject guildInfo;
	[SerializeField] private Text guildName;
	[SerializeField] private TextureProxy guildIcon;
	[SerializeField] private BBButton searchButton;
	[SerializeField] private BBButton freeSearchButton;

	/// <summary>
	/// Set by UpdatePlayerSlots, and StartStage shows a squad-not-ready popup instead of starting
	/// while it is false.
	/// </summary>
	private bool isDeckReady = false;
	/// <summary>
	/// Counts successful re-searches since the last report, and ReportNextButtonAnalytic sends it
	/// and resets it.
	/// </summary>
	private int searchAgainCount = 0;

	private bool _startingStage = false;
	private bool StartingStage
	{
		get
		{
			return _startingStage;
		}
		set
		{
			_startingStage = value;
			// Disabling Raycasts during stage message animation to make sure user doesn't click anywhere in the middle
			BBUtils.SetRaycastEnabled(this.gameObject, !_startingStage);
		}
	}

	protected override void SceneController_OnModelChanged()
	{
		UpdateView();
	}

	private void UpdateView()
	{
		// A stage id of zero or less leaves nothing to show, so the screen removes itself from the
		// stack instead of filling its views.
		if(model.StageId > 0)
		{
			sceneTitle.text = model.StageName;
			requiredEnergy.text = model.StartStageCost.ToString();
			searchCost.text = model.SearchCost.ToString();
			ugsMessage.text = model.OpponentMessage;

			UpdatePlayerSlots();
			UpdateGuildInfo();
			UpdateEnemySlots();

			raceMatchPanel.SetDetails(model.Stage, model.StageInfo, model.RaceBoosts);

			SoundManager.Instance.PlayMusic(SoundManager.BGM.Home);

			// A positive search cost shows the paid search button and the gold balance, and a cost
			// of zero or less shows only the free search button.
			searchButton.gameObject.SetActive(model.SearchCost > 0);
			freeSearchButton.gameObject.SetActive(model.SearchCost <= 0);
			goldBalance.gameObject.SetActive(model.SearchCost > 0);
			epReward.text = model.EpReward.ToString();
			winConditionText.text = Stage.GetWinConditionText(Const.StageWinCondition.CONQUER);
			Update();
		}
		else
		{
			MVPStack.Instance.Pop();
		}
	}

	private void UpdatePlayerSlots()
	{
		// The result is recomputed on each call as the OR of every SetLeader result. With DeckSize
		// 2 and three slots, the third slot is hidden, and one accepted leader is enough to mark
		// the deck ready.
		isDeckReady = false;
		GamerDeck decks = model.GamerDeck;
		for(int i = 0; i < playerSlots.Length; i++)
		{
			if(i < model.Stage.DeckSize && decks.ValidatePosition(i, 0))
			{
				isDeckReady |= playerSlots[i].SetLeader(i + 1, decks.GetCharacterAtPos(i, 0), Const.CommanderStatsMultiplierState.Inactive, false);
			}
			else
			{
				playerSlots[i].gameObject.SetActive(false);
			}
		}
	}

	private void UpdateEnemySlots()
	{
		for(int i = 0; i < enemySlots.Length; i++)
		{
			// Search result decks are looked up by 1-based string keys, so slot 0 reads deck "1".
			string position = (i + 1).ToString();
			Character firstCharacterInDeck = model.SearchResult.GetFirstCharacterInDeck(position);
			enemySlots[i].Init(firstCharacterInDeck);
		}
	}

	private void UpdateGuildInfo()
	{
		string guild = model.SearchResult.GuildName;
		int icon = model.SearchResult.GuildIcon;
		// The panel appears only when there is both a name and a positive icon id, while the name
		// and the icon below are each set on their own.
		guildInfo.SetActive(!string.IsNullOrEmpty(guild) && icon > 0);

		if(!string.IsNullOrEmpty(guild))
		{
			guildName.text = guild;
		}

		if(icon > 0)
		{
			guildIcon.ChangeAsset(AssetPath.GetGuildIconAssetPath(icon));
		}
	}

	private void Update()
	{
		Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
		currentEnergy.text = gamer.Energy.ToString();
		currentGold.text = gamer.Gold.ToString();
	}

	public void OnEnemyDetailsClick()
	{
		EnemySquadListPopupModel model = new EnemySquadListPopupModel(this.model.SearchResult.Decks);
		MVPStack.Instance.Push(new Popup(model, model.scene));
	}

	public void OnEditClick()
	{
		if(SuperNovaModelManager.Instance.Get<Gamer>().IsInStage)
		{
			StandardPopupDataModel popupData = StandardPopupDataModel.Ok(BBLocalization.Get("popup_title_squads_in_combat"), BBLocalization.Get("popup_content_squads_in_combat"));
			MVPStack.Instance.Push(new Popup(popupData, popupData.scene));
			return;
		}

		SquadSceneModel sceneModel = new SquadSceneModel();
		sceneModel.squadModel = SquadModel.FromGamer;
		sceneModel.ShowBack = true;
		sceneModel.squadModel.RaceBoosts = this.model.RaceBoosts;
		MVPStack.Instance.Push(new Scene(SceneName.SquadScene, sceneModel));
	}

	public void Fight()
	{
		StartStage();
	}

	public void OnSearchAgain()
	{
		if(model.SearchType == Const.UgsSearchType.TierSearch)
		{
			// Raycasts stay off while the request runs. Search types other than tier search and
			// guild search do nothing.
			BBUtils.SetRaycastEnabled(this.gameObject, false);
			UgsManager.SearchByTier(model.EventId, model.SearchResult.TierId, model.StageId, model.StageInfo.Difficulty, model.SearchResult.OpponentId, OnSearchSuccess, OnSearchFailed);
		}
		else if(model.SearchType == Const.UgsSearchType.GuildSearch)
		{
			BBUtils.SetRaycastEnabled(this.gameObject, false);
			UgsManager.SearchByGuild(model.SearchCost, model.EventId, model.SearchResult.GuildId, model.StageId, model.StageInfo.Difficulty, model.SearchResult.OpponentId, OnInsufficientGold, OnSearchSuccess, OnSearchFailed);
		}
	}

	private void OnSearchSuccess(UgsSearchResponse response)
	{
		searchAgainCount++;
		// The new model is built from the response but keeps the current search type and
		// notification id.
		this.model = new UgsStageDetailModel(response, this.model.SearchType, this.model.NotificationId);
		UpdateView();
		BBUtils.SetRaycastEnabled(this.gameObject, true);
	}

	private void OnSearchFailed(int errCode, string message)
	{
		BBUtils.SetRaycastEnabled(this.gameObject, true);
	}

	private void OnInsufficientGold()
	{
		BBUtils.SetRaycastEnabled(this.gameObject, true);
	}

	private void StartStage()
	{
		// Don't allow double clicking on Fight button
		if(StartingStage)
			return;

		if(!isDeckReady)
		{
			StandardPopupDataModel popupData = StandardPopupDataModel.Ok(BBLocalization.Get("popup_title_squad_not_ready"), BBLocalization.Get("popup_content_squad_not_ready"));
			MVPStack.Instance.Push(new Popup(popupData, popupData.scene));
			return;
		}

		// Setting this also turns raycasts off. Two of the delegates below clear it again, while
		// the first one replaces the whole stack with the stage scene.
		StartingStage = true;

		int maxEnergy = SuperNovaModelManager.Instance.Get<Gamer>().GetGamerSync().MaxEnergy;
		// The value 80 is passed as the fallback cap. When the player's max energy is below the
		// cap, the refill popup gets the tip text, so 60 against 80 adds it.
		int maxEnergyCap = ThriftMasterData.KeyValue.GetIntValue("max_energy", 80);

		// The delegates, in order: start the stage and replace the stack with the stage scene;
		// read the current energy; read AscCost of the Purchase entry at index 3; clear
		// StartingStage; show the insufficient-max-energy popup and then clear StartingStage.
		StartEnergyBattle startEnergyBattle = new StartEnergyBattle(
			delegate
			{
				model.OnStageStart();
				StageSceneModel stageModel = StageSceneModel.UgsModel(model.StageId, model.StageName, model.OpponentId, model.NotificationId, model.SearchType);
				MVPStack.Instance.Push(new Scene(SceneName.StageScene, stageModel), StackBehaviour.ReplaceAll);
			},
			"/purchase/refillEnergy",
			model.StartStageCost,
			maxEnergy,
			delegate
			{
				Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
				return gamer.Energy;
			},
			delegate
			{
				MasterData masterData = SuperNovaModelManager.Instance.Get<MasterData>();
				return masterData.Purchase[3].AscCost;
			},
			delegate
			{
				StartingStage = false;
			},
			delegate
			{
				StandardPopupDataModel popupData = StandardPopupDataModel.Ok(BBLocalization.Get("popup_title_insufficient_max_energy"), BBLocalization.Get("popup_content_insufficient_max_energy"));
				MVPStack.Instance.Push(new Popup(popupData, popupData.scene));
				StartingStage = false;
			},
			BBLocalization.Get("popup_title_energy_refill"),
			BBLocalization.Get("popup_content_energy_refill"),
			maxEnergy < maxEnergyCap ? BBLocalization.Get("popup_content_energy_refill_tip") : string.Empty);

		startEnergyBattle.Begin(this);
		// Sent right after Begin is called, so the count goes out once for each fight attempt that
		// passes the deck check.
		ReportNextButtonAnalytic();
	}

	private void ReportNextButtonAnalytic()
	{
		// Nothing is sent when no re-search happened, and the count restarts at zero after
		// sending.
		if(searchAgainCount > 0)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("nextCount", searchAgainCount);
			Reporting.ReportAnalytics("COREGAME", "UGSNEXT", data);
			searchAgainCount = 0;
		}
	}
}
