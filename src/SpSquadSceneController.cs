/*
 * Runs the SP squad editing scene. On each model change it builds one squad prefab per deck slot,
 * hands the matching initializer and mod-controller lists to SpSquadController, initializes it and
 * sets button states. Leaving for back, test fight or presets goes through BeforeLeaveScene, which
 * can stop the exit with a confirmation popup while points are unspent and reports boost use
 * before continuing. Buttons are locked while a portrait is picked up, and a saved stats toggle
 * applies to every commander.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using BridaFen.MVP;
using BridaFen.Common;
using BridaFen.Supernova.Client;

public class SpSquadSceneController : SceneController<SpSquadSceneModel>
{
    [SerializeField] SpSquadController squadController;
    [SerializeField] BBButton autoDeckButton;
    [SerializeField] BBButton testFightButton;
    [SerializeField] BBButton tacticsButton;
    [SerializeField] Text title;
    [SerializeField] BBButton setStageMessageButton;
    [SerializeField] GameObject ugsSquadPrefab;
    [SerializeField] GameObject platoonSquadPrefab;
    [SerializeField] GameObject bossTitlePrefab;
    [SerializeField] GameObject bossDividerPrefab;
    [SerializeField] Transform squadLayout;
    /// <summary>
    /// Whether commander stats are shown; loaded in BuildSquads and saved on each toggle.
    /// </summary>
    bool _showStats;
    /// <summary>
    /// True unless the event forbids SP. The tactics button follows this flag whenever buttons are
    /// re-enabled.
    /// </summary>
    bool _spEnabled;
    List<SquadInitializer> initializers;

    bool TestButtonEnabled
    {
        get
        {
            // The test fight needs test mode and decks that are not empty.
            return model.HasTestMode && !model.squadModel.Decks.IsEmpty;
        }
    }
	
    protected override SpSquadSceneModel MakeDefaultModel()
    {
        return new SpSquadSceneModel(SquadModel.UgsSquadModel, null);
    }

    protected override void SceneController_OnModelChanged()
    {
        SoundManager.Instance.PlayMusic(SoundManager.BGM.Home);

        title.text = model.Title;

        // Squads must exist before Init, because Init iterates them and their mod controllers.
        BuildSquads();

        squadController.Init(model.squadModel, model.CurrentEvent);
        
        MVPStack.Instance.AddPreTransitionHook(squadController.SaveDecks, false);
        squadController.OnPortraitPickup = OnPortraitPickup;
        squadController.OnPortraitRelease = OnPortraitRelease;

        testFightButton.gameObject.SetActive(TestButtonEnabled);
        setStageMessageButton.gameObject.SetActive(model.CanEditMessage);
        
        _spEnabled = model.CurrentEvent == null ||
                     model.CurrentEvent.SpUsageSwitch != Const.EventSpUsage.NO_SP;
        tacticsButton.interactable = _spEnabled;
    }
    
    public void AutoSetDeck()
    {
        // Every outcome of the auto-select popup runs the same post-process, which only re-checks
        // the test fight button.
        var popup = new AutoSelectPopupModel(model.squadModel, squadController, AutoSelectPostProcess, AutoSelectPostProcess, AutoSelectPostProcess);
        MVPStack.Instance.Push(new Popup(popup, popup.scene), StackBehaviour.None);
    }

    void AutoSelectPostProcess()
    {
        testFightButton.gameObject.SetActive(TestButtonEnabled);
    }

    public void OnUnequipAllCommanders()
    {
        var popup = new AutoSelectPopupModel(model.squadModel, squadController, AutoSelectPostProcess, AutoSelectPostProcess, AutoSelectPostProcess);
        MVPStack.Instance.Push(new Popup(popup, SceneName.AutoUnequipPopUpScene), StackBehaviour.None);
    }

    public void TestAttack()
    {
        // Runs the leave check first, and only if it does not abort are the decks saved and the
        // test stage opened.
        StartCoroutine(
            BeforeLeaveScene(() => StartCoroutine(SaveAndTest())));
    }

    public void ShowSetMessagePopup()
    {
        var model = new ChangeUgsMessagePopupModel();
        MVPStack.Instance.Push(new Popup(model, model.scene), StackBehaviour.None);
    }

    public override void OnForceExit()
    {
        //【リリース対応】 野良勢力選択中に、Appのキルスイッチが実行（条件満たす） ⇒ タップ不可能になる
        squadController.isForceExit = true;
    }

    void BuildSquads()
    {
        //Deckの数に応じて、現在のDeckTypeからPrefabを取り分ける
        var decks = this.model.squadModel.Decks;
        var squadPrefab = this.model.squadModel.DeckType != Const.DeckType.Platoon
            ? ugsSquadPrefab
            : platoonSquadPrefab;

        initializers = new List<SquadInitializer>();
        var squadsModControllers = new List<SquadModController>();
        // Builds one prefab per possible deck slot, not per filled deck. Each prefab supplies both
        // components, so the two lists stay aligned by index.
        for (var i = 0; i < decks.MaxDeckSize; i++)
        {
            var prefab = AddPrefabToLayout(squadPrefab);
            initializers.Add(prefab.GetComponent<SquadInitializer>());
            squadsModControllers.Add(prefab.GetComponent<SquadModController>());
        }
        
        if (this.model.squadModel.DeckType == Const.DeckType.Ugs)
        {
            // Inserting the divider at index 0 and then the title as first sibling leaves the
            // order title, divider, squads.
            var divider = AddPrefabToLayout(bossDividerPrefab);
            divider.transform.SetSiblingIndex(0);
            var bossTitle = AddPrefabToLayout(bossTitlePrefab);
            bossTitle.transform.SetAsFirstSibling();
        }
        
        squadController.SetSquads(initializers);
        squadController.SetModControllers(squadsModControllers);
        
        _showStats = GetData("showStats", false);
        if (_showStats) RefreshStatsForCommanders();
    }

    GameObject AddPrefabToLayout(GameObject prefab)
    {
        // Scale is reset after reparenting because SetParent keeps the world transform by default,
        // which can change the local scale.
        var instance = GameObject.Instantiate(prefab);
        instance.transform.SetParent(squadLayout);
        instance.transform.localScale = Vector3.one;
        return instance;
    }

    IEnumerator SaveAndTest()
    {
        // Raycasts stay off from the start of the save until after the stage push, so the scene
        // ignores taps in between.
        BBUtils.SetRaycastEnabled(gameObject, false);
        yield return StartCoroutine(squadController.SaveDecks());
        
        var ugsEvent = BridaFen.Common.SuperNovaModelManager.Instance.Get<EventStatus>().GetCurrentUgsEvent();
    	// Without a current Ugs event the decks are still saved, but no stage opens.
    	if (ugsEvent != null)
        {
        	var stageId = ugsEvent.GetDefaultStageId();
    
        	Gamer gamer = BridaFen.Common.SuperNovaModelManager.Instance.Get<Gamer>();
        	string stageName = string.Format(BBLocalization.Get("player_stage_name"), gamer.Nickname);
        	// The player's own squad is the target: their id and a self-attack search type, with a
        	// stage name formatted from their nickname.
        	var stageSceneModel = StageSceneModel.UgsModel(stageId, stageName, gamer.Id, "", Const.UgsSearchType.SelfAttack);
        	MVPStack.Instance.Push(new Scene(SceneName.StageScene, stageSceneModel), StackBehaviour.ReplaceAll);
        }
        
        BBUtils.SetRaycastEnabled(gameObject, true);

    }

    void OnPortraitPickup()
    {
        autoDeckButton.interactable = false;
        testFightButton.interactable = false;
        tacticsButton.interactable = false;
        RefreshStatsForCommanders();
    }

    void OnPortraitRelease()
    {
        autoDeckButton.interactable = true;
        testFightButton.interactable = true;
        tacticsButton.interactable = _spEnabled;
        RefreshStatsForCommanders();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // On resume the buttons are re-enabled, so a pickup cut off by a pause does not leave them
        // locked.
        if (!pauseStatus)
        {
            autoDeckButton.interactable = true;
            testFightButton.interactable = true;
            tacticsButton.interactable = _spEnabled;
        }
    }
    
    public override void OnBackButton()
    {
        StartCoroutine(BeforeLeaveScene(() => 
        {
            // The root scene is never popped.
            if (MVPStack.Instance.Depth > 1)
            {
                MVPStack.Instance.Pop(null, null, false, StackBehaviour.None);
            }
        }));
    }

    IEnumerator BeforeLeaveScene(System.Action leaveSceneAction)
    {
        bool showingPopup = false;
        // Only unspent points trigger the confirmation; with zero or fewer points the check passes
        // straight through.
        if (squadController.RemainingPoints > 0)
        {
            showingPopup = true;
            bool abortAction = false;
            var popupModel = StandardPopupDataModel.CancelOk(
                BBLocalization.Get("popup_sp_remaining_title"),
                BBLocalization.Get("popup_sp_remaining_message"),
                () => {
                    // The first callback lets the exit go on, and the second aborts it.
                    showingPopup = false;
                    abortAction = false;
                },
                () =>
                {
                    showingPopup = false;
                    abortAction = true;
                }
            );
            MVPStack.Instance.Push(new Popup(popupModel, popupModel.scene), StackBehaviour.None);

            // Polls once per frame until either callback clears the flag.
            while (showingPopup)
            {
                yield return 0;
            }
            if(abortAction)
            {
                yield break;
            }
        }

        // Reporting happens only on an exit that goes through, so an aborted exit sends nothing.
        squadController.ReportSpBoost();
        leaveSceneAction();
    }

    public void ShowHideStats()
    {
        // Toggling is refused while no commander has stats, so the saved flag does not change
        // then.
        if (IsTogglable)
        {
            _showStats = !_showStats;
            RefreshStatsForCommanders();
            SaveData("showStats", _showStats);
        }
    }

    bool IsTogglable
    {
        get
        {
            var charactorCount = 0;
            foreach (var squad in initializers)
            {
                foreach (var ci in squad.commanderInitializers)
                {
                    charactorCount += ci.CharacterStats == null ? 0 : 1;
                }
            }
            return charactorCount > 0;
        }
    }

    //全部のCharacterの数値を、ONになっていだったら出す感じ
    void RefreshStatsForCommanders()
    {
        // Each commander's stats panel is shown only when it has stats and the toggle is on, and
        // hidden otherwise.
        foreach (var squad in initializers)
        {
            foreach (var ci in squad.commanderInitializers)
            {
                //数値と、ON
                ci.statsReference.Show(ci.CharacterStats != null && _showStats);
            }
        }
    }

    public void OnFavoritesClick() {
        // Presets open only after the same leave check as the other exits, with this scene's model
        // handed on.
        StartCoroutine(BeforeLeaveScene(() => {
            var squadPresetsSceneModel = new SquadPresetsSceneModel(model);
            MVPStack.Instance.Push(new Scene(SceneName.SquadPresetsScene, squadPresetsSceneModel), StackBehaviour.None);
        }));
    }
}
