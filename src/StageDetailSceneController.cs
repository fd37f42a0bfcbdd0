/*
 * Builds the stage detail screen from its model on each model change: labels, enemy and player
 * slots, race match panel, stars, alt-mode panel, leaderboard button and win condition text.
 * UpdateSlots sets deckState while filling player slots. StartStage later reads deckState to push
 * a matching popup or begin the energy check, so a start relies on a prior model change.
 * StartingStage is shared by StartStage and its energy callbacks. The alt-mode button checks the
 * item balance before calling StartStage, and the other handlers push popups or scenes onto the
 * MVP stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BridaFen.Common;
using BridaFen.MVP;
using UnityEngine;
using UnityEngine.UI;

public class StageDetailSceneController : SceneController<StageDetailSceneModel> {
    public Text sceneTitle;
    public Text requiredEnergy;
    public Text currentEnergy;

    public GameObject altModeUI;
    public Text requiredAltModeNormalEnergyText;
    public Text requiredAltModeEnergyText;
    public Image requiredAltModeEnergyImage;
    public GameObject remainingAltModeEnergy;
    public Text remainingAltModeEnergyText;
    public Image remainingAltModeEnergyImage;
    public Text altModeButtonText;
    public BBButton altModeStartButton;
    public Image altModeButtonCurrencyImage;

    public StageDetailEnemySlot[] enemySlots;
    public StageDetailPlayerSlot[] playerSlots;
    public RaceMatchViewController raceMatchPanel;
    public StageStarsController starsController;
    public Text difficultyText;
    [SerializeField]
    private MaxLevelRaidBossPerStageController maxLevelRaidBossPerStageController;

    /// <summary>
    /// READY allows the start; each other state makes StartStage show its matching popup instead.
    /// </summary>
    private enum DeckState {
        READY,
        NOT_READY,
        FIRST_DECK_DOWN,
        RESTRICTED
    }

    /// <summary>
    /// Written only by UpdateSlots and read by StartStage. Until the first model change it holds
    /// the enum's zero value, READY.
    /// </summary>
    private DeckState deckState;

    private bool StartingStage
    {
        get
        {
            return _startingStage;
        }
        set
        {
            _startingStage = value;
            // Raycasts are blocked while a start is pending, so repeated taps cannot queue a
            // second start.
            BBUtils.SetRaycastEnabled(gameObject, !_startingStage);
        }
    }

    public GameObject stageLbButton;

    public Text winConditionText;

    public SquadRestrictionController squadRestrictionsButton;

    /// <summary>
    /// The gamer is fetched once and passed to the helpers. UpdateSlots must run before any start
    /// attempt, because it recomputes deckState from the current decks and restrictions.
    /// </summary>
    protected override void SceneController_OnModelChanged() {
        Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
        ThriftMasterData.StageInfo stageInfo = model.CurrentStageInfo;

        UpdateLabels(gamer);
        UpdateSlots(gamer, model.EnemySpawnList);
        raceMatchPanel.SetDetails(model.CurrentStage, stageInfo, model.RaceBoosts);

        if (stageInfo != null)
        {
            difficultyText.text = stageInfo.DifficultyMetric.ToString();
        }

        // Uses CurrentStageInfo without the null guard above, so a null stage info throws here.
        starsController.ShowStars(model.NumberOfStars, model.CurrentStageInfo.GetMaxPossibleStars());
        UpdateStageAltModeUI(gamer);
        stageLbButton.SetActive(model.IsStageLbEnabled);
        winConditionText.text = ThriftMasterData.Stage.GetWinConditionText((Const.StageWinCondition)model.CurrentStage.WinCondition);
        maxLevelRaidBossPerStageController.SetMaxRaidBossToFound(stageInfo.StageId);
        Singleton<SoundManager>.Instance.PlayMusic(SoundManager.BGM.Home);
    }

    /// <summary>
    /// When alt mode is unavailable, both panels are hidden and the method returns before AltMode
    /// is read. Otherwise the same required item sprite goes on both the required and the remaining
    /// images.
    /// </summary>
    private void UpdateStageAltModeUI(Gamer gamer) {
        bool enableUI = model.IsStageAltModeAvailable;
        altModeUI.SetActive(enableUI);
        remainingAltModeEnergy.SetActive(enableUI);

        if (!enableUI) {
            return;
        }

        var altMode = model.AltMode;
        // The required item is looked up in master data by the alt mode's RequiredEnergyItemId.
        // Its sprite is set on both the required and remaining energy images below.
        var requiredItem = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().Item[altMode.RequiredEnergyItemId];

        // The key ends with the alt mode id; an Id of 2 gives "ui_stage_alt_mode_start_2".
        altModeButtonText.text = BBLocalization.Get($"ui_stage_alt_mode_start_{altMode.Id}");
        // The stage's normal energy cost is shown only when the alt mode also consumes normal
        // energy; otherwise the label reads "0".
        requiredAltModeNormalEnergyText.text = altMode.IsNormalEnergyRequired 
            ? model.CurrentStageInfo.EnergyCost.ToString() 
            : "0";
        requiredAltModeEnergyText.text = model.CurrentStage.StageAltModeRequiredItemEnergy.ToString();
        Singleton<SpriteManager>.Instance.SetItemSprite(requiredAltModeEnergyImage, requiredItem);
        var remainingEnergyQty = GetAltModeItemCurrencyQuantity(gamer);
        remainingAltModeEnergyText.text = remainingEnergyQty.ToString();
        Singleton<SpriteManager>.Instance.SetItemSprite(remainingAltModeEnergyImage, requiredItem);
    }

    /// <summary>
    /// Gamer items are keyed by the item id as a string, so an id of 42 looks up "42". A missing
    /// entry counts as 0, which makes the alt-mode start show the insufficient-items popup whenever
    /// the required amount is positive.
    /// </summary>
    private int GetAltModeItemCurrencyQuantity(Gamer gamer)
    {
        var items = gamer.Items;
        var key = model.AltMode.RequiredEnergyItemId.ToString();
        var altModeItem = items.TryGetValue(key);
        return altModeItem != null ? altModeItem.Quantity : 0;
    }

    private void UpdateLabels(Gamer gamer) {
        sceneTitle.text = model.CurrentStage.Name;

        currentEnergy.text = gamer.Energy.ToString();
        requiredEnergy.text = model.CurrentStageInfo.EnergyCost.ToString();
    }

    /// <summary>
    /// Enemy slots are filled first from one spawn per bucket. Player slots are then filled from
    /// each deck's leader, and deckState comes out as READY, NOT_READY, RESTRICTED or
    /// FIRST_DECK_DOWN.
    /// </summary>
    private void UpdateSlots(Gamer gamer, List<ThriftMasterData.EnemySpawn> enemySpawnList) {

        List<ThriftMasterData.EnemySpawn> encounterEnemySpawnList = new List<ThriftMasterData.EnemySpawn>();

        // Spawns are grouped into buckets; each bucket fills one enemy slot.
        Dictionary<long, List<ThriftMasterData.EnemySpawn>> enemySpawnBuckets = ThriftMasterData.EnemySpawn.GetEnemySpawnBuckets(enemySpawnList);
        // Slot order follows the order in which the dictionary enumerates its buckets.
        foreach (List<ThriftMasterData.EnemySpawn> bucket in enemySpawnBuckets.Values)
        {
            if (bucket.Count >1)
            {
                // Buckets with several candidates pick one at random, so the lineup can differ
                // each time the model changes.
                encounterEnemySpawnList.Add(ThriftMasterData.EnemySpawn.GenerateRandomEnemySpawnFromBucket(bucket));
            }
            else
            {
                encounterEnemySpawnList.Add(bucket[0]);
            }
        }

        // With 3 chosen spawns and 5 enemy slots, slots 0 to 2 get spawns and slots 3 and 4 are
        // hidden.
        for (int i = 0; i < enemySlots.Length; i++) {
            if (i < encounterEnemySpawnList.Count) {
                enemySlots[i].SetEnemySpawn(encounterEnemySpawnList[i]);
            } else {
                // Enemy slots beyond the encounter count are hidden rather than cleared.
                enemySlots[i].gameObject.SetActive(false);
            }
        }

        // With no event status or no live event, currentEvent stays null. No leader counts as
        // dead, the stat multiplier stays inactive and the permanence check is skipped.
        EventStatus eventStatus = SuperNovaModelManager.Instance.Get<EventStatus>();
        EventStatus.Event currentEvent = null;
        if (eventStatus != null)
        {
            currentEvent = eventStatus.GetLiveEventForStage(model.CurrentStage.Id);
        }

        SquadRestrictionsChecker restrictionsChecker = new SquadRestrictionsChecker(model.CurrentStage.Id);
        bool allowedToEdit = restrictionsChecker.IsSetupValid;
        // Invalid setups start NOT_READY; one slot that meets restrictions with no checker
        // promotes the state to READY.
        deckState = allowedToEdit ? DeckState.READY : DeckState.NOT_READY;
        // The stat multiplier is shown only during a live raid boss event.
        Const.CommanderStatsMultiplierState statsState = (currentEvent != null && currentEvent.IsRaidBossEvent) ? Const.CommanderStatsMultiplierState.Active : Const.CommanderStatsMultiplierState.Inactive;
        // Example with a valid setup and two visible slots where the second fails restrictions:
        // the state goes READY, then RESTRICTED. With an invalid setup, one slot returning true is
        // enough to reach READY. If no slot is visible, the initial state stays.
        for (int i = 0; i < playerSlots.Length; i++) {
            // Slots past the stage's deck size, or with no leader at position 0, are hidden.
            if (i < model.CurrentStage.DeckSize && gamer.Decks.ValidatePosition(i, 0)) {
                // The leader is the character at position 0 of deck i, and the slot number shown
                // to SetLeader is 1-based.
                int leaderId = gamer.Decks.GetCharacterAtPos(i, 0);
                bool isDead = currentEvent != null && currentEvent.IsCharacterDead(leaderId);
                if (allowedToEdit)
                {
                    bool meetsRestrictions = playerSlots[i].SetLeader(i + 1, leaderId, statsState, isDead, restrictionsChecker);
                    if (!meetsRestrictions)
                    {
                        // One failing slot is enough to block the whole start.
                        this.deckState = DeckState.RESTRICTED;
                    }
                }
                else
                {
                    // With no checker passed, SetLeader's return alone decides whether this slot
                    // can lift the state from NOT_READY to READY.
                    bool meetsRestrictions = playerSlots[i].SetLeader(i + 1, leaderId, statsState, isDead, null);
                    if (meetsRestrictions)
                    {
                        this.deckState = DeckState.READY;
                    }
                }
            } else {
                playerSlots[i].gameObject.SetActive(false);
            }
        }

        // The restrictions button receives the checker and whether the deck ended up READY.
        squadRestrictionsButton.SetButtonActive(restrictionsChecker, deckState == DeckState.READY);

        // With permanence, dead commanders stay dead, so the attack deck needs at least one living
        // character to start.
        if (deckState == DeckState.READY && currentEvent != null && currentEvent.HasPermanence)
        {
            // Example: a first deck holding characters 5 and 9, both dead in the event, has no
            // living character, so the state becomes FIRST_DECK_DOWN. A missing or empty first
            // deck gives the same result.
            DeckBase firstDeck = gamer.Decks.GetDeck(0);
            if (firstDeck == null || firstDeck.IsEmpty || !firstDeck.GetAllCharacters().Exists(c => !currentEvent.IsCharacterDead(c))) {
                deckState = DeckState.FIRST_DECK_DOWN;
            }
        }
    }

    /// <summary>
    /// Starts the stage in normal mode.
    /// </summary>
    public void StartStage() {
        StartStage(Const.StageAltModeType.None);
    }

    /// <summary>
    /// Non-READY states push exactly one popup, since deckState holds a single value, and return
    /// without setting StartingStage. A READY state sets the flag and hands the stage start to
    /// StartEnergyBattle, together with callbacks for cancel, failure and success.
    /// </summary>
    public void StartStage(Const.StageAltModeType altModeId) {
        // Ignores re-entry while a start flow is already running.
        if (StartingStage) {
            return;
        }

        BridaFen.MVP.Popup popup = null;
        if (deckState == DeckState.NOT_READY) {
            StandardPopupDataModel noScene = StandardPopupDataModel.Ok(BBLocalization.Get("popup_title_squad_not_ready"), BBLocalization.Get("popup_content_squad_not_ready"));
            popup = new BridaFen.MVP.Popup(noScene, noScene.scene);
        }
        if (deckState == DeckState.FIRST_DECK_DOWN) {
            string title = BBLocalization.Get("popup_title_squad_not_ready");
            string content = BBLocalization.Get("popup_content_dead_squad", "Your first Squad doesn't have living Commanders. Please edit your first Squad to begin the stage.");
            StandardPopupDataModel noScene = StandardPopupDataModel.Ok(title, content);
            popup = new BridaFen.MVP.Popup(noScene, noScene.scene);
        }
        if (deckState == DeckState.RESTRICTED)
        {
            string title = BBLocalization.Get("popup_title_squad_not_ready");
            string content = BBLocalization.Get("popup_content_squad_restrictions_not_met", "You don't have enough commanders that meet the requirements of this stage."); 
            StandardPopupDataModel noScene = StandardPopupDataModel.Ok(title, content);
            popup = new BridaFen.MVP.Popup(noScene, noScene.scene);
        }

        if (popup != null)
        {
            Singleton<BridaFen.MVP.MVPStack>.Instance.Push(popup);
            return;
        }

        // Set before the energy flow; onCancel and onFailure clear it, while a successful start
        // replaces this scene.
        StartingStage = true;

        // Reads the gamer each time it is invoked, so the energy flow sees the current value after
        // a refill rather than a snapshot.
        Func<int> getEnergy = () =>
        {
            var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
            return gamer.Energy;
        };

        Func<int> getEnergyPrice = () =>
        {
            var purchaseList = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().Purchase;
            // The refill price is read from purchase entry index 3.
            var ascCost = purchaseList[3].AscCost;
            return ascCost;
        };

        Action onCancel = () => { StartingStage = false; };

        // Builds the stage scene model from the current stage, difficulty and the requested alt
        // mode. It then replaces this scene on the stack, which is why success never clears
        // StartingStage.
        Action startStage = () =>
        {
            ThriftMasterData.Stage stage = model.CurrentStage;
            StageSceneModel initModel = new StageSceneModel(stage.Id, stage.Name, model.Difficulty, altModeId);
            Singleton<BridaFen.MVP.MVPStack>.Instance.Push(new BridaFen.MVP.Scene(BridaFen.MVP.SceneName.StageScene, initModel), BridaFen.MVP.StackBehaviour.Replace);
        };

        // Shows the insufficient max energy popup and clears StartingStage so the start button
        // works again.
        Action onFailure = () =>
        {
            StandardPopupDataModel standardPopup = StandardPopupDataModel.Ok(
                BBLocalization.Get("popup_title_insufficient_max_energy"),
                BBLocalization.Get("popup_content_insufficient_max_energy"));
            Singleton<BridaFen.MVP.MVPStack>.Instance.Push(new BridaFen.MVP.Popup(standardPopup, standardPopup.scene));
            StartingStage = false;
        };

        // This holds the gamer's max energy, not current energy. It is passed to StartEnergyBattle
        // and compared with the configured cap for the tip.
        int energy = SuperNovaModelManager.Instance.Get<Gamer>().GetGamerSync().MaxEnergy;
        string refillTitle = BBLocalization.Get("popup_title_energy_refill");
        string refillContent = BBLocalization.Get("popup_content_energy_refill");
        int max_energy = ThriftMasterData.KeyValue.GetIntValue("max_energy", 80);
        // The refill tip is shown only while the gamer's max energy is below the configured cap,
        // defaulting to 80 when no key exists.
        string tipMessage = energy < max_energy
            ? BBLocalization.Get("popup_content_energy_refill_tip")
            : string.Empty;

        // Takes the stage's energy cost, the refill endpoint path, the energy and price getters,
        // and the three callbacks. Begin receives this controller.
        var battle = new StartEnergyBattle(
                            startStage,
                            "/purchase/refillEnergy",
                            model.CurrentStageInfo.EnergyCost,
                            energy,
                            getEnergy,
                            getEnergyPrice,
                            onCancel,
                            onFailure,
                            refillTitle,
                            refillContent,
                            tipMessage
                            );
        battle.Begin(this);
    }

    public void OnStartStageClick() {
        StartStage(Const.StageAltModeType.None);
    }

    /// <summary>
    /// Example: with 2 items held and 3 required, the popup keyed by the mode id is shown and
    /// StartStage never runs, so StartingStage stays false.
    /// </summary>
    public void OnStartStageInAltModeClick()
    {
        var mode = model.AltMode;
        var gamer = SuperNovaModelManager.Instance.Get<Gamer>();
        // The item balance is checked here, before StartStage runs its own deck and energy checks.
        if (GetAltModeItemCurrencyQuantity(gamer) < model.CurrentStage.StageAltModeRequiredItemEnergy) {
            var popupData = StandardPopupDataModel.Ok(
                BBLocalization.Get($"popup_title_insufficient_alt_mode_items_{mode.Id}"),
                BBLocalization.Get($"popup_content_insufficient_alt_mode_items_{mode.Id}"));
            Singleton<BridaFen.MVP.MVPStack>.Instance.Push(new BridaFen.MVP.Popup(popupData, popupData.scene));
        } else {
            // Starts in the mode matching the Id of the configured alt mode.
            StartStage((Const.StageAltModeType)mode.Id);
        }
    }

    /// <summary>
    /// The local is also named model, so the scene model is reached through this.model.
    /// </summary>
    public void OnStageDetailsClick() {
        StageDetailsPopupModel model = new StageDetailsPopupModel(this.model.CurrentStage, this.model.CurrentStageInfo, this.model.Difficulty, this.model.NumberOfStars, this.model.RaceBoosts);
        Singleton<BridaFen.MVP.MVPStack>.Instance.Push(new BridaFen.MVP.Popup(model, model.scene));
    }

    /// <summary>
    /// The popup gets the full spawn list, not the single random pick per bucket made in
    /// UpdateSlots.
    /// </summary>
    public void OnDetailsClick() {
        EnemySquadListPopupModel detailModel = new EnemySquadListPopupModel(model.CurrentStageInfo.EnemyLevel, model.EnemySpawnList);
        Singleton<BridaFen.MVP.MVPStack>.Instance.Push(new BridaFen.MVP.Popup(detailModel, detailModel.scene));
    }

    public void OnEditClick() {
        Gamer gamer = SuperNovaModelManager.Instance.Get<Gamer>();
        // Squads cannot be edited while the gamer is inside a stage.
        if (gamer.IsInStage) {
            StandardPopupDataModel popup = StandardPopupDataModel.Ok(BBLocalization.Get("popup_title_squads_in_combat"), BBLocalization.Get("popup_content_squads_in_combat"));
            Singleton<BridaFen.MVP.MVPStack>.Instance.Push(new BridaFen.MVP.Popup(popup, popup.scene));
        } else {
            // The squad scene is pushed on top of this one rather than replacing it. It carries
            // the race boosts, stage id and any live event for this stage.
            SquadSceneModel squadModel = new SquadSceneModel();
            squadModel.squadModel = SquadModel.FromGamer;
            squadModel.ShowBack = true;
            squadModel.squadModel.RaceBoosts = model.RaceBoosts;
            squadModel.StageId = model.CurrentStage.Id;

            EventStatus eventStatus = SuperNovaModelManager.Instance.Get<EventStatus>();
            if (eventStatus != null)
            {
              squadModel.CurrentEvent = eventStatus.GetLiveEventForStage(model.CurrentStage.Id);
            }

            Singleton<BridaFen.MVP.MVPStack>.Instance.Push(new BridaFen.MVP.Scene(BridaFen.MVP.SceneName.SquadScene, squadModel));
        }
    }

    /// <summary>
    /// Nothing is pushed when the stage has no live event. The leaderboard uses the Solo event
    /// point type.
    /// </summary>
    public void ShowStageLb() {
        EventStatus.Event activeEvent = SuperNovaModelManager.Instance.Get<EventStatus>().GetLiveEventForStage(model.CurrentStage.Id);
        if (activeEvent != null) {
            StageLeaderboardListModel lbModel = new StageLeaderboardListModel(activeEvent, model.CurrentStage, new EventPointTypeModel(Const.EventPointType.Solo));
            Singleton<BridaFen.MVP.MVPStack>.Instance.Push(new BridaFen.MVP.Scene(BridaFen.MVP.SceneName.LeaderboardListScene, lbModel));
        }
    }

    /// <summary>
    /// A fresh checker is built on each click, so the popup reflects the restrictions at click
    /// time.
    /// </summary>
    public void OnRestrictionsClick() {
        SquadRestrictionsChecker restrictionsChecker = new SquadRestrictionsChecker(model.CurrentStage.Id);
        SquadRestrictionsPopupModel popupModel = new SquadRestrictionsPopupModel(restrictionsChecker, 0);
        Singleton<BridaFen.MVP.MVPStack>.Instance.Push(new BridaFen.MVP.Popup(popupModel, popupModel.scene));
    }

    /// <summary>
    /// Written only through StartingStage, so the raycast state always follows the flag.
    /// </summary>
    private bool _startingStage;
}
