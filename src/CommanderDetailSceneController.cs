/*
 * Drives the commander detail screen. When the model is set, it wires the level-up, evolve,
 * equipment and sacrifice controllers to the shared CommanderDetailModel, builds the character
 * showcase and plays any pending cutins behind an overlay. Fading to a new character in the
 * showcase changes the model's current character, and the model's character-change subscription
 * redraws this screen and the equipment panel. Button handlers check model state such as combat,
 * selling or storage rules, then push scenes or popups onto the MVP stack, and the callbacks of
 * those popups refresh the model. GraphicRaycasters are switched off during training and showcase
 * fades so taps are ignored while those run.
 */
using BridaFen;
using BridaFen.Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ICSharpCode.SharpZipLib.Core;
using static Const;
using MVP = BridaFen.MVP;

public class CommanderDetailSceneController : MVP.SceneController<CommanderDetailModel>
{
    public CommanderDetailedStats characterStatsTabInfo;
    public InteractiveCharacterShowcase showcase;
    public CommanderStorageController storageController;
    public CommanderLevelUpController levelupController;
    public CommanderEvolveController evolveController;
    public CommanderEquipmentController equipmentController;
    public SacrificeComponent sacrificeComponent;
    public TabComponent tabView;
    public GameObject absolvedIndicator;
    public BBButton dismissButton;
    public GameObject overlay;
    public Button raceBoostButton;
    public GameObject raceBoostHint;
    public Text raceBoostValue;
    public Button statsMultiplierButton;
    public GameObject statsMultiplierHint; 
    public Text statsMultiplierValue;

    /// <summary>
    /// Every GraphicRaycaster under this object, collected in InitScene. It stays null until then,
    /// and SetRayCastersEnabled does nothing while it is null.
    /// </summary>
    private GraphicRaycaster[] raycasters = null;
    /// <summary>
    /// Set while an unequip-all request is pending and cleared only in that request's completion
    /// callback. Slot clicks, auto-equip and a second unequip-all all return early while it is set.
    /// </summary>
    private bool unequipAllIsInProgress = false;

    //Unity Methods
    private void Start() {
        // Runs for the life of this object: the coroutine that OnChange returns for ASCBalance,
        // given 0.1f, calls back with the balance, and each callback redraws the level-up panel.
        StartCoroutine((SuperNovaModelManager.Instance as BB2SupernovaModelHandler).OnChange<ASCBalance>(0.1f, (balance) => {
            levelupController.UpdateUI();
        }));
    }

    private void OnApplicationPause(bool pauseStatus) {
        // pauseStatus is ignored, so this runs on both pause and resume and turns showcase
        // interaction back on, including after ShowDismissPopup turned it off.
        showcase.IsInteractive = true;
    }

    private void OnDestroy() {
        // Detaches the model events so the model no longer calls into this destroyed controller.
        UnsubscribeEvents();
    }

    public void OnDismissClick(){
        // The && short-circuits, so the combat check runs only when the character can be sold.
        if (model.CheckCurrentCharacterCanBeSold() && !model.CheckCurrentCharacterInCombat ()) {
            ShowDismissPopup ();
        }
    }

    public void ToggleRaceBoostHint(){
        // With no race boost the hint is forced hidden instead of toggled; otherwise each call
        // flips its visibility.
        if (model.CurrentCharacterRaceBoostValue <= 0) {
            raceBoostHint.SetActive (false);
            return;
        }

        var isActive = raceBoostHint.activeSelf;
        raceBoostHint.SetActive (!isActive);
    }

    public void ToggleStatsMultiplierHint() {
        // Shows the hint only when a multiplier exists and the hint is hidden, so a value of 0
        // always hides it and a second tap closes it.
        statsMultiplierHint.SetActive(model.CurrentStatsMultiplierValue > 0 && !statsMultiplierHint.activeSelf);
    }

    // Scene Controller

    protected override void SceneController_OnModelChanged ()
    {
        MVP.Singleton<SoundManager>.Instance.PlayMusic (SoundManager.BGM.Home);
        // All scene setup happens here rather than in Start, because it needs the model that was
        // just assigned.
        InitScene();
    }

    private void InitScene(){
        // Collected first because the level-up and showcase callbacks wired below toggle these
        // raycasters.
        raycasters = gameObject.GetComponentsInChildren<GraphicRaycaster>();
        SubscribeEvents();

		// The first two callbacks turn input off and back on around the level-up controller's own
		// work. BeforeTrain and AfterTrain do the same around training, and AfterTrain also
		// refreshes the character.
		levelupController.Init(model, ()=>{
			SetRayCastersEnabled(false);
		}, ()=>{
			SetRayCastersEnabled(true);
		}, BeforeTrain, AfterTrain);

        evolveController.Init (model, ConfirmAbsolve, ConfirmEvolve);

        equipmentController.Init(model, OnEquipmentClick, OnSwapAllEquipment, OnUnequipAllEquipment, OnAutoEquipEquipment);
        sacrificeComponent.Init (model, OnSacrificeSoulSlotClicked);

        if (model.ShowInteractiveComponents) {
            // The tutorial condition is added only in interactive mode.
            MVP.Singleton<TutorialController>.Instance.AddCondition("my_commander_details");
        }

        UpdateUI();

        tabView.Init(model.TabIndex, OnTabChange);
        // Tabs are locked while equipment is being chosen for a slot. OnEquipmentClick unlocks
        // them after the equip is confirmed.
        tabView.SetLocks(model.IsEquipmentSelect);

        // Covers the screen until ShowCutins finishes.
        overlay.SetActive (true);
        // Each fade-in start reports the newly shown character, which becomes the model's current
        // one. Input stays off from fade-out start to fade-in end.
        showcase.onFadeInStart += OnSwapCharacter;
        showcase.onFadeOutStart += (obj) => { SetRayCastersEnabled(false); };
        showcase.onFadeInEnd += (obj) => { SetRayCastersEnabled(true); };
        // Both coroutines start in the same frame, so the cutins play while the showcase builds.
        StartCoroutine (showcase.Init(model.CharacterList, model.CurrentIndex, false));
        StartCoroutine (ShowCutins ());
    }

    private void SubscribeEvents()
    { 
        // UpdateUI runs on every character change. RemoveAllSubscriber in UnsubscribeEvents clears
        // it together with any other subscriber, such as the equipment controller.
        model.AddCharacterChangeSubscriber (UpdateUI);
        model.onCurrentCharacterInCombat += ShowInCombatPopup;
        model.onCannotSellCurrentCharacter += ShowCannotSellPopup;
        model.onCurrentCharacterDismissed += ShowDismissResultPopup;
        model.onRosterFull += ShowRosterFullPopup;
    }

    private void UnsubscribeEvents()
    {
        // The model is unset if this object is destroyed before a model was ever assigned.
        if (model != null)
        {
            model.onCurrentCharacterInCombat -= ShowInCombatPopup;
            model.onCannotSellCurrentCharacter -= ShowCannotSellPopup;
            model.onCurrentCharacterDismissed -= ShowDismissResultPopup;
            model.onRosterFull -= ShowRosterFullPopup;
            model.RemoveAllSubscriber();
        }
    }

    private void SetRayCastersEnabled(bool isEnabled){
        if (raycasters != null) {
            foreach(var raycaster in raycasters)  {
                raycaster.enabled = isEnabled;
            }
        }
    }

    /// <summary>
    /// Plays pending cutins in a fixed order, each one waiting for the previous to end: first soul
    /// sacrifice, then the completion cutin if that sacrifice set newlyAwakened, then the max level
    /// boost.
    /// </summary>
    private IEnumerator ShowCutins()
    {
        // Soul sacrifice
        if (model.SoulSacrificeParam != null) 
        {
            yield return StartCoroutine (EventCutinManager.ShowSoulSacrificeCutin (model.SoulSacrificeParam));
            if (model.SoulSacrificeParam.newlyAwakened) {
                yield return StartCoroutine (EventCutinManager.ShowSoulSacrificeCompleteCutin (model.CurrentCharacter));
            }
        }

        // Max Level Boost cutin
        if (model.MaxLevelBoostParam != null) {
            yield return StartCoroutine(EventCutinManager.ShowMaxLevelBoostCutin (model.MaxLevelBoostParam));
        }

        // Clearing the params after playback keeps them from replaying if InitScene runs again on
        // this model.
        model.MaxLevelBoostParam = null;
        model.SoulSacrificeParam = null;

        // Uncovers the screen once the pending cutins are done, or right away when none was
        // pending.
        overlay.SetActive (false);
    }

    private void OnSwapCharacter(IGamerCharacterStats newCharacter) {
        model.ChangeCurrentCharacterTo (newCharacter);
    }

    private void UpdateUI()
    {
        characterStatsTabInfo.Init(model.CurrentCharacter, model.RaceBoosts);
        absolvedIndicator.SetActive(model.CurrentCharacter.IsAbsolved);
        
        // Dismiss is offered only in interactive mode, for a character that is not in a deck, and
        // while no equipment is being chosen.
        dismissButton.gameObject.SetActive(model.ShowInteractiveComponents && !model.IsCharacterInDeck(model.CurrentCharacter) && model.SelectedEquipment == null);

        UpdateRaceBoostHint();
        UpdateStatsMultiplierHint ();

        if (model.ShowStorageComponents) {
            // Storage controls follow the current character's id; when storage is disabled, all of
            // them are hidden.
            storageController.UpdateUI (model.CurrentCharacter.Id);
        } else {
            storageController.HideAll ();
        }
    }

    private void UpdateRaceBoostHint(){
        var value = model.CurrentCharacterRaceBoostValue;
        var raceBoostAvailable = value > 0;

        // The hint and the button both depend on a positive boost, so a zero or negative value
        // hides the hint and disables the button.
        raceBoostHint.SetActive(raceBoostAvailable);
        raceBoostButton.interactable = raceBoostAvailable;

        if (raceBoostAvailable) {
            // The boost is a fraction shown as a whole percent, and the int cast truncates: 0.25
            // and 0.259 both show as 25.
            this.raceBoostValue.text = string.Format(BBLocalization.Get("ui_race_boost_stats_increase"), (int)(value*100));
        }
    }

    private void UpdateStatsMultiplierHint(){
        var value = model.CurrentStatsMultiplierValue;
        var statsMultiplierAvailable = value > 0;

        statsMultiplierHint.SetActive(statsMultiplierAvailable);
        statsMultiplierButton.interactable = statsMultiplierAvailable;

        if (statsMultiplierAvailable) {
            // Only the integer part of the multiplier is shown, so 2.7 appears as 2.
            this.statsMultiplierValue.text = string.Format(BBLocalization.Get("ui_stats_multiplier_increase"), (int)value);
        }
    }

    void OnEquipmentClick(EquipmentStats stats, int index) {
        if (unequipAllIsInProgress) {
            return;
        }
        
        if (!model.CheckCurrentCharacterInCombat()) {
            // With no equipment selected yet, the click picks a slot. An empty slot (stats null)
            // opens the selection list for Gear, a filled slot uses that item's product type, and
            // the last argument records whether the slot was filled.
            if (model.SelectedEquipment == null) {
                //choose a new one to replace it
                var productType = stats == null ? Const.EquipmentViewProductType.Gear : EquipmentTableViewModel.GetEquipmentViewProductType(stats.ProductType);
                var tableModel = new EquipmentTableViewModel(model.CurrentCharacter, index, productType, stats != null);
                MVP.Singleton<MVP.MVPStack>.Instance.Push(new MVP.Scene(MVP.SceneName.EquipmentSelectionScene, tableModel));
            } else {
                //confirmation
                EquipmentManager.ConfirmEquip(stats, model.SelectedEquipment, index, model.CurrentCharacter, () => {
                    // Clearing the selection and unlocking the tabs returns the screen to normal
                    // mode before the refresh redraws it.
                    model.SelectedEquipment = null;
                    model.RefreshCurrentCharacter();
                    tabView.SetLocks(false);
                    //refresh the equipment select screen
                    if (model.PrevViewController != null) {
                        // If a previous controller is recorded, the stack is popped back to it
                        // with the transition skipped. The reference is then cleared so it is not
                        // popped twice.
                        BBSceneTransition.Instance.DisableTransitionTemp();
                        MVP.Singleton<MVP.MVPStack>.Instance.Pop(model.PrevViewController);
                        model.PrevViewController = null;
                    }
                });
            }
        }
    }

    void OnSacrificeSoulSlotClicked (Const.Stats targetStats, Const.SacrificeSoulState state, int soulId)
    {
        // Soul slots do nothing for a character without awakening data.
        if (model.CurrentCharacter.Awakening == null) {
            return;
        }

        if (state == Const.SacrificeSoulState.Available) {
            if (!model.CheckCurrentCharacterInCombat ()) {
                // A positive soulId first shows a popup, whose callback opens the equipment
                // screen; zero or less opens the equipment screen directly.
                if (soulId > 0) {
                    var popupModel = new SacrificeSoulPopupModel (model.CurrentCharacter, targetStats, state, soulId, () => {
                        ShowEquipmentScreen(targetStats, soulId);
                    }, null, true);
                    MVP.Singleton<MVP.MVPStack>.Instance.Push (new MVP.Popup (popupModel, popupModel.scene, true));
                } else {
                    ShowEquipmentScreen(targetStats, soulId);
                }
            }
        } else {
            // Any state other than Available only shows the popup, with no callbacks and the last
            // flag false.
            var popupModel = new SacrificeSoulPopupModel (model.CurrentCharacter, targetStats, state, soulId, null, null, false);
            MVP.Singleton<MVP.MVPStack>.Instance.Push (new MVP.Popup (popupModel, popupModel.scene, true));
        }
    }

    void ShowEquipmentScreen (Const.Stats targetStats, int soulId)
    {
        var tableModel = new EquipmentTableViewModel (model.CurrentCharacter, targetStats, StackItem, soulId);
        MVP.Singleton<MVP.MVPStack>.Instance.Push (new MVP.Scene (MVP.SceneName.EquipmentSelectionScene, tableModel));
    }

    void BeforeTrain()
    {
        SetRayCastersEnabled (false);
    }

    void AfterTrain()
    {
        SetRayCastersEnabled (true);
        // Refreshing after training lets character-change subscribers redraw the trained
        // character.
        model.RefreshCurrentCharacter();
    }

    void OnTabChange(int index){
        // Storing the tab on the model makes InitScene reopen the same tab.
        model.TabIndex = index;
    }

    void OnUnequipAllEquipment() {
        if (unequipAllIsInProgress) {
            return;
        }

        // Nothing is sent when the character has nothing equipped.
        if (!model.CurrentCharacter.HasEquipmentEquipped) {
            return;
        }

        if (!model.CheckCurrentCharacterInCombat()) {
            // The flag is raised before the request and lowered in its callback, and the refresh
            // that follows redraws the screen.
            unequipAllIsInProgress = true;
            EquipmentManager.UnequipAll(model.CurrentCharacter, () => {
                unequipAllIsInProgress = false;
                model.RefreshCurrentCharacter();
            });
        }
        
    }

    void OnSwapAllEquipment() {
        if (!model.CheckCurrentCharacterInCombat()) {
            var viewModel = new EquipmentSwapSelectTableViewModel(model.Decks, model.CurrentCharacter, model.RaceBoosts);
            MVP.Singleton<MVP.MVPStack>.Instance.Push(new MVP.Scene(MVP.SceneName.RosterSelectionScene, viewModel));
        }
    }

    void OnAutoEquipEquipment() {
        if (unequipAllIsInProgress) {
            return;
        }

        if (!model.CheckCurrentCharacterInCombat()) {
            // The popup starts from the character's preferred skill stat. Choosing a stat
            // auto-equips for that stat and then refreshes the character.
            var popupModel = new AutoEquipPopupModel(model.CurrentCharacter.Character.PreferredSkillStat, (Stats stat) => {
                EquipmentManager.AutoEquipAll(model.CurrentCharacter, stat, () => {
                    model.RefreshCurrentCharacter();
                });
            });
            MVP.Singleton<MVP.MVPStack>.Instance.Push(new MVP.Popup(popupModel, popupModel.scene, true));
        }
    }

    //show popup
    void ShowInCombatPopup()
    {
        // This local named model hides the controller's field for the rest of the method; the same
        // holds in the other popup methods below that declare a local model.
        var model = StandardPopupDataModel.Ok(
            BBLocalization.Get("popup_title_squads_in_combat"),
            BBLocalization.Get("popup_content_squads_in_combat"));

        MVP.Singleton<MVP.MVPStack>.Instance.Push(new MVP.Popup(model, model.scene, true));
    }

    void ShowCannotSellPopup(string message)
    {
        var model = StandardPopupDataModel.Ok(
            BBLocalization.Get("popup_title_cannot_dismiss"),
            message);

        MVP.Singleton<MVP.MVPStack>.Instance.Push(new MVP.Popup(model, model.scene, true));
    }

    //sell
    void ShowDismissPopup()
    {
		var stats = model.CurrentCharacter;
		// Showcase input and every raycaster under this object stay off while the popup is open.
		// Only the cancel path turns them back on.
		showcase.IsInteractive = false;
		BBUtils.SetRaycastEnabled (gameObject, false);
		var title = BBLocalization.Get("popup_title_dismiss_commander");
		// F0 formats the dismiss gold with no decimals, so a fractional value such as 1500.6 reads
		// 1501.
		var message = string.Format(
			BBLocalization.Get("popup_content_dismiss_commander"),
			stats.Name, 
			stats.Character.DismissGold.ToString("F0"));

		var popupModel = StandardPopupDataModel.CancelOk (title, message, () => {
			// On OK the current character is sold, and input is not restored on this path.
			this.model.SellCurrentCharacter();
		},()=>{
			showcase.IsInteractive = true;
			BBUtils.SetRaycastEnabled (gameObject, true);
		});
		
        MVP.Singleton<MVP.MVPStack>.Instance.Push(new MVP.Popup(popupModel, popupModel.scene, true));
    }

    void ShowDismissResultPopup(string characterName, int gold) {
        var title = BBLocalization.Get("popup_title_dismissed");
        var message = string.Format(BBLocalization.Get("popup_content_dismissed"), characterName, gold);
        var model = StandardPopupDataModel.Ok(title, message, () => {
            // Closing the result pops the MVP stack once.
            MVP.Singleton<MVP.MVPStack>.Instance.Pop();
        });

        MVP.Singleton<MVP.MVPStack>.Instance.Push(new MVP.Popup(model, model.scene, true));
    }

    void ShowRosterFullPopup()
    {
        var title = BBLocalization.Get("popup_title_commander_full");
        var message = BBLocalization.Get ("popup_content_commander_full");

        var model = StandardPopupDataModel.Ok(title, message);

        MVP.Singleton<MVP.MVPStack>.Instance.Push(new MVP.Popup(model, model.scene, true));
    }

    void ConfirmAbsolve ()
    {
		var title = BBLocalization.Get ("popup_title_absolve");
		var message = BBLocalization.Get ("popup_content_absolve");
		var model = StandardPopupDataModel.CancelOk (title, message, DoAbsolve);
		MVP.Singleton<MVP.MVPStack>.Instance.Push(new MVP.Popup(model, model.scene, true));
    }

    private void DoAbsolve() {
        // The callback receives the character and soul ids that the cutin needs.
        model.AbsoveCurrentCharacter((characterId, soulId)=>{
            StartCoroutine(ShowAbsolveResult (characterId, soulId));
        });
    }

    private IEnumerator ShowAbsolveResult(int characterId, int soulId) {
        // The cutin is started without waiting for it. The character refreshes 0.5 seconds later,
        // while the cutin may still be playing.
        StartCoroutine(EventCutinManager.ShowAbsolveCutin(characterId, soulId));

        yield return new WaitForSeconds (0.5f);
        model.RefreshCurrentCharacter ();
    }

    void ConfirmEvolve()
    {
        // Nothing is shown if the model reports that the character cannot evolve.
        if (model.CheckCanEvolveCurrentCharacter ()) {
            //confirm
            var title = "popup_title_evolve";
            var message = "popup_content_evolve";

            // Egg commanders use their own title and message keys.
            if (model.CurrentCharacter.IsCommanderEgg) {
                title = "popup_title_evolve_egg";
                message = "popup_content_evolve_egg";
            }
            var popupModel = StandardPopupDataModel.CancelOk(
                BBLocalization.Get (title),
                BBLocalization.Get (message),
                DoEvolve);

            MVP.Singleton<MVP.MVPStack>.Instance.Push(new MVP.Popup(popupModel, popupModel.scene, true));
        }
    }

    private void DoEvolve() {
        model.EvolveCurrentCharacter((origId, evolvedId)=>{
            StartCoroutine(ShowEvolutionResult (origId, evolvedId));
        });
    }

    private IEnumerator ShowEvolutionResult(int origCharId, int evolvedCharId) {
        StartCoroutine(EventCutinManager.ShowEvolveCuntin(origCharId, evolvedCharId));

        // After 0.5 seconds, the model replaces the original character with the evolved one, and
        // the showcase is rebuilt from the updated list at the current index.
        yield return new WaitForSeconds (0.5f);

        model.ReplaceCharacterAfterEvolve (origCharId, evolvedCharId);
        StartCoroutine (showcase.Init(model.CharacterList, model.CurrentIndex, false));
    }

    // Storage
    public void OnStoreClicked ()
    {
        // Storage actions are ignored unless storage components are shown.
        if (!model.ShowStorageComponents) {
            return;
        }
        
        // The checks run in this order and the first that applies wins: expandable character
        // slots, an assigned character, not enough gold, and otherwise the confirmation.
        if (SuperNovaModelManager.Instance.Get<Gamer>().IsCharacterSlotsExpandable()) {
            // Storage slots not filled
            ShowSlotsNotFilledPopup();
        } else if (model.CurrentCharacter.IsAssigned) {
            // Commander assigned
            ShowCommanderAssignedPopup();
        } else if (!model.IsGoldAvailableToStore) {
            // Gold not enough
            HandleNotEnoughGold();
        } else {
            ShowStoreConfirmationPopup();
        }
    }

    public void OnRetreieveClicked ()
    {
        if (!model.ShowStorageComponents) {
            return;
        }

        // Retrieving is refused with the roster-full popup when the gamer already has the maximum
        // number of characters.
        if (SuperNovaModelManager.Instance.Get<Gamer>().HasMaxCharacters()) {
            // Roster full
            ShowRosterFullPopup ();
        } else {
            ShowRetreieveConfirmationPopup ();
        }
    }

    private void ShowSlotsNotFilledPopup ()
    {
        var popupModel = StandardPopupDataModel.Ok (
                    BBLocalization.Get ("popup_title_store_slots_unfilled"),
                    BBLocalization.Get ("popup_message_store_slots_unfilled"));
        MVP.Singleton<MVP.MVPStack>.Instance.Push (new MVP.Popup (popupModel, popupModel.scene, true));
    }

    private void ShowStoreConfirmationPopup ()
    {
        var popupModel = StandardPopupDataModel.NoYes(
            BBLocalization.Get ("popup_title_store_confirm"),
            BBLocalization.Get ("popup_message_store_confirm"),
            () => {
                // RefreshCurrentCharacter is the completion callback, so the screen redraws after
                // storing.
                model.StoreCurrentCharacter (model.RefreshCurrentCharacter);
            }
        );
        MVP.Singleton<MVP.MVPStack>.Instance.Push (new MVP.Popup (popupModel, popupModel.scene, true));
    }

    private void ShowRetreieveConfirmationPopup ()
    {
        var popupModel = StandardPopupDataModel.NoYes (
            BBLocalization.Get ("popup_title_retreieve_confirm"),
            BBLocalization.Get ("popup_message_retreieve_confirm"),
            () => {
                model.RetreiveCurrentCharacter (model.RefreshCurrentCharacter);
            }
        );

        MVP.Singleton<MVP.MVPStack>.Instance.Push (new MVP.Popup (popupModel, popupModel.scene, true));
    }

    private void ShowCommanderAssignedPopup ()
    {
        var popupModel = StandardPopupDataModel.Ok (
            BBLocalization.Get ("popup_title_storage_cannot_use"),
            BBLocalization.Get ("popup_message_storage_cannot_use")
        );

        MVP.Singleton<MVP.MVPStack>.Instance.Push (new MVP.Popup (popupModel, popupModel.scene, true));
    }

    private void HandleNotEnoughGold ()
    {
        // Opens the currency popup on its Gold tab.
        CurrencyPopupManager.Show(null, null, CurrencyPopupModel.TabCategory.Gold);
    }
}
