/*
 * Drives the stage map screen. On each model change it works out which stage to show, and it
 * redirects to results or battle when the active server stage has already moved past the map
 * phase. Otherwise it starts LoadStage, which posts an init or refresh request, queues the
 * returned stage events, preloads asset bundles, sets up the field and then plays the events
 * through the StageEventHandler. Player actions raised by the field, and the button handlers, each
 * post a request, queue the returned events and run StageEventHandler.Execute before refreshing
 * the HUD. The continue, clear and loss callbacks from the handler choose between popups, the
 * results scene and the home scene, while Update keeps touch input in step with field.IsTouchable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BridaFen.Common;
using BridaFen.MVP;
using BridaFen.Supernova.Client;
using BattleScene;

public class StageSceneController : SceneController<StageSceneModel>
{
    /// <summary>
    /// Minimum seconds the loading popup stays up for a fresh stage init; LoadStage waits out
    /// whatever part of this time the request and setup did not use.
    /// </summary>
    public const float StageLoadFakeWaitTime = 1f;

    public StageField field;
    public StageFooter footer;
    public GameObject targetSelectionFooter;
    /// <summary>
    /// Declared with new, so it hides an inherited member of the same name; it is switched off
    /// while loading and on once setup has finished.
    /// </summary>
    public new GameObject stageView;

    public TurnLabelController turnLabelController;
    public BattleRoundLabelController battleRoundLabelController;

    public Text activeTeamLabel;

    /// <summary>
    /// This button and the locked icon and label below are switched by UpdateHud according to the
    /// stage's DisallowTactics flag.
    /// </summary>
    [SerializeField, Header("Stage Ability Contents")]
    Button _stageAbilityButton;
    public Text stageAbilityLabel;
    public Text stageTitleLabel;
    public CircularProgressBar progressBar;

    public Image tacticsButtonGlow;

    [SerializeField]
    GameObject _stageAbilityLockedIcon;

    [SerializeField]
    GameObject _stageAbilityLockedLabel;

    [SerializeField]
    Animator _stageAbilityLockedAnimator;

    /// <summary>
    /// Trigger name fired on _stageAbilityLockedAnimator once LoadStage has run the initial events.
    /// </summary>
    [SerializeField]
    string _stageAbilityLockedAnimStartTrigger;

    [Header("Rest of UI")]
    public PrefabProxy bgProxy;
    public LoadingOverlay loadingOverlay;
    public CanvasGroup uiCanvasGroup;

    public CoinHandler coinHandler;

    public StageEventWidget stageEventWidget;

    /// <summary>
    /// Fetched from the same GameObject in SceneController_OnModelChanged; every request path
    /// queues server events on it and then runs its Execute coroutine.
    /// </summary>
    private StageEventHandler stageEventHandler;

    /// <summary>
    /// Set at the start of LoadStage from the stage being loaded.
    /// </summary>
    long LoadedStageId { get; set; }
    /// <summary>
    /// Ability chosen in the tactics popup; it is sent with /stage/useAbility and reset to 0 by
    /// ResetTargetSelection.
    /// </summary>
    int selectedAbilityId = 0;
    /// <summary>
    /// Becomes true only when EventStatus exists and the stage's live event is absent or lacks
    /// permanence; while false, OnContinuePopped retreats instead of offering a continue.
    /// </summary>
    bool isContinueEnabled = false;
    bool _isTouchEnabled;

    /// <summary>
    /// Writes blocksRaycasts only when the value changes, so Update can assign it every frame; the
    /// loading path in SceneController_OnModelChanged writes blocksRaycasts directly, bypassing
    /// this setter.
    /// </summary>
    bool IsTouchEnabled
    {
        get
        {
            return _isTouchEnabled;
        }
        set
        {
            if( _isTouchEnabled != value ) {
                _isTouchEnabled = value;
                uiCanvasGroup.blocksRaycasts = _isTouchEnabled;
            }
        }
    }

    /// <summary>
    /// The hardware back button opens the exit menu only if the field was touchable at the last
    /// Update.
    /// </summary>
    public override void OnBackButton( )
    {
        if( _isTouchEnabled ) {
            OnStageMenuClicked( );
        }
    }

    protected override StageSceneModel MakeDefaultModel( ) =>
        StageSceneModel.DefaultModel( );

    /// <summary>
    /// Runs on each model change: it blocks input, shows the loading overlay and hides the stage
    /// view before deciding what to load.
    /// </summary>
    protected override void SceneController_OnModelChanged( )
    {
        uiCanvasGroup.blocksRaycasts = false;
        loadingOverlay.gameObject.SetActive( true );
        stageView.SetActive( false );

        stageEventHandler = GetComponent<StageEventHandler>( );
        stageEventHandler.SetStageField( field );

        stageEventWidget.gameObject.SetActive( false );

        // Fallback stage id when neither an active server stage nor a StageSceneModel supplies
        // one.
        long stageId = 1;

        var gamerCurrentStage = SuperNovaModelManager.Instance.Get<GamerCurrentStage>( );

        // An active current stage takes priority over the model. One in its result phase goes
        // straight to completion, going to stage details only when AltModeId is 1. One in battle
        // replaces the whole stack with the battle scene. Otherwise its StageId is reloaded.
        if( gamerCurrentStage.IsActive ) {
            if( gamerCurrentStage.IsInResult ) {
                StageCompleteRedirect.CompleteStage(
                        tryShowStrengthenPopup: false,
                        goToStageDetails: gamerCurrentStage.AltModeId == 1,
                        defeatType: Const.DefeatType.None
                     );
                return;
            }

            if( gamerCurrentStage.IsInBattle ) {
                SoundManager.Instance.PlaySoundEffect( SoundManager.SoundEffect.StageBattleStart );

                var battleModel = new BattleSceneModel( new PvESceneModel( ) );
                MVPStack.Instance.Push(
                        new Scene(
                            SceneName.BattleScene,
                            battleModel
                         ),
                        StackBehaviour.ReplaceAll
                     );

                return;
            }

            stageId = gamerCurrentStage.StageId;
        } else if( this.model != null && this.model.GetType( ) == typeof( StageSceneModel ) ) {
            var sceneModel = ( StageSceneModel )this.model;

            stageId = sceneModel.StageId;
        }

        var masterData = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>( );
        var stage = masterData.Stage[ stageId ];

        // The title comes from the model's StageName even when stageId came from the active
        // current stage.
        stageTitleLabel.text = model.StageName;

        // Handler events route back into this controller: continue, clear and loss choose the exit
        // path, and EventExecuted flips the turn banner.
        stageEventHandler.ContinuePopped += OnContinuePopped;
        stageEventHandler.StageCleared += OnStageCleared;
        stageEventHandler.StageLost += OnStagelost;

        stageEventHandler.EventExecuted += OnEventExecuted;

        // The field raises these on player input: a finished move starts MoveUnit,
        // MoveSelectionRequired passes candidate units to a popup, and AbilityCasted sends the
        // chosen tile.
        field.UnitMoved += StartMoveUnit;
        field.MoveSelectionRequired += ShowMoveSelection;
        field.AbilityCasted += OnAbilityCasted;

        var eventStatus = SuperNovaModelManager.Instance.Get<EventStatus>( );

        // When EventStatus is absent, isContinueEnabled keeps its previous value, which is false
        // on first load.
        if( eventStatus != null ) {
            EventStatus.Event eventStatus2 = eventStatus.GetLiveEventForStage( stageId );
            isContinueEnabled = eventStatus2 == null || !eventStatus2.HasPermanence;
        }

        // The battle round label shows only for stages whose maximum possible stars is 5 (see
        // ShowBattleRound).
        battleRoundLabelController.gameObject.SetActive( this.model.ShowBattleRound );

        StartCoroutine( LoadStage( stage ) );
    }

    /// <summary>
    /// Polls the field every frame; the setter touches the canvas group only when touchability
    /// flips.
    /// </summary>
    void Update( )
    {
        IsTouchEnabled = field.IsTouchable;
    }

    /// <summary>
    /// Collects every asset bundle path the stage needs and waits until the high-priority preload
    /// has finished.
    /// </summary>
    public IEnumerator LoadAssetDependencies( ThriftMasterData.Stage stage, GamerCurrentStage gamerCurrentStage )
    {
        var allPaths = AssetBundleHelper.GetABPathsForStage( stage, gamerCurrentStage );

        yield return StartCoroutine( AssetBundleManager.Instance.PreloadAssets( allPaths, BridaFen.ABLib.AssetBundlePriorityType.High ) );
    }

    /// <summary>
    /// Each step waits on the one before it: server request, event queueing, asset preload,
    /// background and field setup, handler preparation, fade-out, then execution of the queued
    /// events.
    /// </summary>
    public IEnumerator LoadStage( ThriftMasterData.Stage stage )
    {
        LoadedStageId = stage.Id;

        float startTime = Time.time;
        bool isInit = false;

        var gamerCurrentStage = SuperNovaModelManager.Instance.Get<GamerCurrentStage>( );

        object requestParams = null;
        string endpoint = string.Empty;

        // An active stage is only refreshed by id. Otherwise a new run is initialised from the
        // model's id, difficulty, alt mode and options, and isInit selects the tips hint and the
        // minimum wait.
        if( gamerCurrentStage.IsActive ) {
            // Doubled braces escape the format string, so stage 42 gives {"stage_id" : 42}.
            requestParams = string.Format( "{{\"stage_id\" : {0}}}", stage.Id );
            endpoint = "/stage/refresh";
        } else {
            isInit = true;
            var options = GetStageInitRequestOptions( );
            requestParams = new StageInitRequest( model.StageId, model.Difficulty, model.AltModeId, options );
            endpoint = "/stage/init";
        }

        var loadingPopupId = LoadingPopupManager.Show(
                startDelay:            0.0f,
                showHint:              isInit ? LoadingViewModel.HintType.Tips : LoadingViewModel.HintType.Normal,
                showMusicalKeys:       true
             );

        bool success = false;
        bool isDone = false;

        // The callback runs later, and isDone lets the coroutine poll for it. Two error codes get
        // their own popups; any other response, whatever its code, counts as success and its
        // events are queued.
        BBRequest.Instance.Post<SupernovaResponseData<StageEventResponse>>( endpoint, requestParams, ( response ) => {
            if( response.ErrorCode == 1003004 ) {
                HandleEventExpired( response );
            } else if( response.ErrorCode == 1027017 ) {
                HandleNotEnoughEnergy( );
            } else {
                success = true;
                stageEventHandler.QueueEvents( response.Result.StageEvents );
                InitStageEventWidget( stage.Id );
            }

            isDone = true;
        } );

        // yield return 0 waits one frame per poll.
        while( !isDone )
            yield return 0;

        // After either handled error, the loading popup is hidden and loading stops, leaving
        // navigation to the error popup's action.
        if( !success ) {
            LoadingPopupManager.Hide( loadingPopupId );
            yield break;
        }

        yield return StartCoroutine( LoadAssetDependencies( stage, gamerCurrentStage ) );

        SoundManager.Instance.PlayMusic( SoundManager.BGM.Region );

        bgProxy.ChangeAsset( AssetPath.GetStageBackgroundAssetPath( stage.StageBgImageId ) );

        field.Setup( );

        stageEventHandler.Prepare( );

        // For example, if init took 0.3 s the coroutine waits another 0.7 s, so the popup shows
        // for at least StageLoadFakeWaitTime; refreshes skip this wait.
        if( isInit ) {
            float elapsedTime = Time.time - startTime;

            if( elapsedTime < StageLoadFakeWaitTime ) {
                yield return new WaitForSeconds( StageLoadFakeWaitTime - elapsedTime );
            }
        }

        LoadingPopupManager.Hide( loadingPopupId );

        stageView.SetActive( true );
        UpdateView( );

        yield return StartCoroutine( loadingOverlay.ExecuteFadeOut( ) );

        // Plays the events queued from the init or refresh response, after the overlay has faded.
        yield return StartCoroutine( stageEventHandler.Execute( ) );

        // Reads the flags of the model fetched at the start of this coroutine; only an active
        // stage not in results enables the field here.
        if( gamerCurrentStage.IsActive && !gamerCurrentStage.IsInResult ) {
            field.IsEnabled = true;
            field.HighlightMovableArea( );
        }

        _stageAbilityLockedAnimator.SetTrigger( _stageAbilityLockedAnimStartTrigger );

        SetActiveTeam( gamerCurrentStage.CurrentTeam );

        // Signals the tutorial, then waits on its IsTutorialStepActive coroutine before LoadStage
        // ends.
        TutorialController.Instance.AddCondition( "stage_ready" );

        yield return StartCoroutine( TutorialController.Instance.IsTutorialStepActive );
    }

    /// <summary>
    /// Only the Ugs alt mode sends options; other modes send an empty object. For Ugs the value is
    /// null when the model's options are not UgsOptions.
    /// </summary>
    private object GetStageInitRequestOptions( )
    {
        if( model.AltModeId == Const.StageAltModeType.Ugs )
            return model.GetOptions<StageSceneModel.UgsOptions>( );

        return new object( );
    }

    /// <summary>
    /// Removing player_turn_ready holds back tutorial steps waiting on it until the next
    /// StartPlayerTurn event adds it again.
    /// </summary>
    public void StartMoveUnit( int unitId, int prevTileId, int nextTileId )
    {
        TutorialController.Instance.RemoveCondition( "player_turn_ready" );
        StartCoroutine( MoveUnit( unitId, prevTileId, nextTileId ) );
    }

    IEnumerator MoveUnit( int unitId, int prevTileId, int nextTileId )
    {
        SoundManager.Instance.PlaySoundEffect( SoundManager.SoundEffect.StageMove );

        // The server request and the field's move animation run in parallel; the queued events
        // execute only after both finish.
        yield return this.StartCoroutineParallel( RequestMoveUnit(unitId, nextTileId), field.MoveUnit( unitId, prevTileId, nextTileId ) );

        yield return StartCoroutine( stageEventHandler.Execute( ) );
        UpdateView( );

        // Skips re-highlighting while the stack is in a scene transition.
        if( !MVPStack.Instance.IsLoading ) {
            field.HighlightMovableArea( );
        }
    }

    /// <summary>
    /// Posts the move and queues the returned events for MoveUnit to execute; on the handled error
    /// it stops without queuing anything.
    /// </summary>
    public IEnumerator RequestMoveUnit( int unitId, int nextTileId )
    {
        StageEvent[] stageEvents = null;
        string paramStr = string.Format( "{{\"tile_id\" : {0}, \"unit_id\" : {1}}}", nextTileId, unitId );
        bool success = false;

        bool isRequestComplete = false;
        BBRequest.Instance.Post<SupernovaResponseData<StageEventResponse>>( "/stage/move", paramStr, ( response ) => {
            isRequestComplete = true;

            if( response.ErrorCode == 1003004 ) {
                HandleEventExpired( response );
            } else {
                success = true;
                stageEvents = response.Result.StageEvents;
            }
        } );

        while( !isRequestComplete )
            yield return null;

        if( !success )
            yield break;

        // After success, waits until the response's StageEvents is non-null.
        while( stageEvents == null )
            yield return 0;

        stageEventHandler.QueueEvents( stageEvents );

        // Shows the main footer again once the move is accepted.
        footer.gameObject.SetActive( true );
    }

    /// <summary>
    /// True if any event's Type is StageLose; an empty array gives false.
    /// </summary>
    bool IsLoss( StageEvent[] stageEvents )
    {
        foreach( var stageEvent in stageEvents ) {
            if( ( StageEvent.EventType )stageEvent.Type == StageEvent.EventType.StageLose ) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Refreshes the HUD from the current stage and gamer models. Skill points are shown against a
    /// fixed 100, so SkillPt 40 gives the label 40/100 and a progress of 0.4.
    /// </summary>
    void UpdateHud( )
    {
        var gamer = SuperNovaModelManager.Instance.Get<Gamer>( );
        var gamerCurrentStage = SuperNovaModelManager.Instance.Get<GamerCurrentStage>( );

        // When tactics are disallowed, the ability button is disabled, its label hidden and the
        // locked icon and label shown; otherwise the reverse.
        bool disallowTactics = gamerCurrentStage.GetStageInfo( ).DisallowTactics;

        _stageAbilityButton.interactable = !disallowTactics;
        stageAbilityLabel.gameObject.SetActive( !disallowTactics );
        _stageAbilityLockedIcon.SetActive( disallowTactics );
        _stageAbilityLockedLabel.SetActive( disallowTactics );

        tacticsButtonGlow.gameObject.SetActive( gamer.HasAnyStageAbilityEnabled( ) );

        stageAbilityLabel.text = string.Format( "{0}/100", gamerCurrentStage.SkillPt );
        turnLabelController.SetTurn( gamerCurrentStage.TurnsLeft, gamerCurrentStage.TurnLimit );
        this.battleRoundLabelController.SetBattleRound( gamerCurrentStage.BattleTurns );
        this.progressBar.SetValue( ( float )gamerCurrentStage.SkillPt / 100.0f );
    }

    private void UpdateView( )
    {
        UpdateHud( );
        field.UpdateUnitIcons( );
        footer.UpdateView( );
    }

    /// <summary>
    /// Opens the ability popup; the chosen id comes back through OnAbilitySelected.
    /// </summary>
    public void OnStageAbilityClicked( )
    {
        var stageAbilityModel = new StageAbilityPopupModel( OnAbilitySelected );
        MVPStack.Instance.Push( new Popup( stageAbilityModel, stageAbilityModel.scene ) );
    }

    /// <summary>
    /// The popup result comes back through OnMoveUnitSelected or OnMoveCanceled, which hand it to
    /// the field.
    /// </summary>
    public void ShowMoveSelection( GamerCurrentStage.GamerStageUnit[] units )
    {
        var popupModel = new MoveSelectionPopupModel( units, OnMoveUnitSelected, OnMoveCanceled );
        MVPStack.Instance.Push( new Popup( popupModel, popupModel.scene ) );
    }

    public void OnMoveUnitSelected( int unitId )
    {
        field.FinishMoveSelection( unitId );
    }

    public void OnMoveCanceled( )
    {
        field.CancelMoveSelection( );
    }

    /// <summary>
    /// Chooses between the results scene and a direct completion redirect.
    /// </summary>
    public void OnStageCleared( StageEvent.StageResult stageResult )
    {
        if( stageResult.RegionFirstClear ) {
            // The first clear of a region queues the next region's chapter cut-in for the region list.
            RegionListSceneController.ChapterCutinToPlay = stageResult.RegionId + 1;
        }
        ThriftMasterData.StageAltMode stageAltMode = null;
        var stageResultsModel = new StageResultsModel( stageResult, Const.DefeatType.None );
        // Results are skipped when the results model says not to show them, or for alt-mode stages
        // whose DisabledBattleRewards contains xp.
        bool shouldSkipResults = !stageResultsModel.ShouldShowResults;

        stageAltMode = ThriftMasterData.Stage.GetAltMode( model.StageId );

        if( !shouldSkipResults && model.IsAltMode ) {
            shouldSkipResults = stageAltMode.DisabledBattleRewards.Contains( "xp" );
        }

        if( shouldSkipResults ) {
            // Of the skipped results, only the Purify alt mode redirects to stage details.
            bool isAscending = model.IsAltMode && stageAltMode != null && stageAltMode.Id == ( int )Const.StageAltModeType.Purify;
            StageCompleteRedirect.CompleteStage( tryShowStrengthenPopup: false, goToStageDetails: isAscending, defeatType: Const.DefeatType.None );
            return;
        }

        MVPStack.Instance.Push(
                new Scene(
                    SceneName.StageResultsScene,
                    stageResultsModel
                 ),
                StackBehaviour.ReplaceAll
             );
    }

    /// <summary>
    /// Sets the banner text and colour, and passes an X rotation of 180 for enemy turns or 360 for
    /// player turns, with 1.0, to coinHandler.Rotate.
    /// </summary>
    void SetActiveTeam( Const.Team team )
    {
        if( team == Const.Team.Enemy ) {
            activeTeamLabel.text = BBLocalization.Get( "ui_enemy_turn" );
            activeTeamLabel.color = Const.EnemyColor;
            coinHandler.SetAttacker( false );
            StartCoroutine( coinHandler.Rotate( new Vector3( 180.0f, 0.0f, 0.0f ), 1.0f ) );
        } else {
            activeTeamLabel.text = BBLocalization.Get( "ui_player_turn" );
            activeTeamLabel.color = Const.PlayerColor;
            coinHandler.SetAttacker( true );
            StartCoroutine( coinHandler.Rotate( new Vector3( 360.0f, 0.0f, 0.0f ), 1.0f ) );
        }
    }

    /// <summary>
    /// Only turn-start events are handled; other types are ignored.
    /// </summary>
    public void OnEventExecuted( StageEvent.EventType eventType )
    {
        switch( eventType ) {
        case StageEvent.EventType.StartPlayerTurn:
            TutorialController.Instance.AddCondition( "player_turn_ready" );

            SetActiveTeam( Const.Team.Player );
            break;
        case StageEvent.EventType.StartEnemyTurn:
            SetActiveTeam( Const.Team.Enemy );
            break;
        }
    }

    /// <summary>
    /// Opens the results scene when ShouldShowResults is true. Otherwise it redirects to completion
    /// with the strengthen popup allowed and the defeat type passed on.
    /// </summary>
    public void OnStagelost( StageEvent.StageResult stageResult, Const.DefeatType defeatType )
    {
        var stageResultsModel = new StageResultsModel( stageResult, defeatType );
        bool showResults = stageResultsModel.ShouldShowResults;

        if( showResults ) {
            MVPStack.Instance.Push(
                    new Scene(
                        SceneName.StageResultsScene,
                        stageResultsModel
                     ),
                    StackBehaviour.ReplaceAll
                 );
        } else {
            StageCompleteRedirect.CompleteStage( tryShowStrengthenPopup: true, goToStageDetails: false, defeatType: defeatType );
        }
    }

    /// <summary>
    /// Exit menu: GIVE UP opens a confirmation dialog, and PAUSE replaces the stack with the home
    /// scene without a server call.
    /// </summary>
    public void OnStageMenuClicked( )
    {
        System.Action yesButton = new System.Action( ( ) => {
            ShowGiveUpDialog( );
        } );

        System.Action noButton = new System.Action( ( ) => {
            MVPStack.Instance.Push( new Scene( SceneName.HomeScene ), StackBehaviour.ReplaceAll );
        } );

        var popupModel = StandardPopupDataModel.Full( "EXIT STAGE?", string.Empty, "GIVE UP", yesButton, "PAUSE", noButton, true );
        MVPStack.Instance.Push( new Popup( popupModel, popupModel.scene ) );
    }

    /// <summary>
    /// In this confirmation the first button (cancel label) does nothing, and the second (ok label)
    /// disables the field and retreats. It is pushed with StackBehaviour.None on top of the current
    /// stack.
    /// </summary>
    public void ShowGiveUpDialog( )
    {
        System.Action yesButton = new System.Action( ( ) => {
        } );

        System.Action noButton = new System.Action( ( ) => {
            field.IsEnabled = false;
            LeaveStage( );
        } );

        var popupModel = StandardPopupDataModel.Full(
                BBLocalization.Get( "ui_confirm_stage_exit" ),
                BBLocalization.Get( "ui_confirm_stage_exit_content" ),
                BBLocalization.Get( "ui_cancel" ),
                yesButton,
                BBLocalization.Get( "ui_ok" ),
                noButton,
                false
             );

        MVPStack.Instance.Push(
                new Popup( popupModel, popupModel.scene ),
                StackBehaviour.None
             );
    }

    /// <summary>
    /// The continue cost is Purchase[1].AscCost. The balance is synced first, and the popup's right
    /// action passes whether the synced balance covers that cost.
    /// </summary>
    public void OnContinuePopped( )
    {
        if( !isContinueEnabled ) {
            RetreatStage( );
            return;
        }

        var continueBalance = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>( ).Purchase[ 1 ].AscCost;

        ASCBalance.SyncBalance( true, ( balance ) => {
            var itemLeftAction = new System.Action( ( ) => {
                RetreatStage( );
            } );

            var itemRightAction = new System.Action( ( ) => {
                ContinueStage( balance.Balance >= continueBalance );
            } );

            var continueData = new Dictionary<string, object>( );
            continueData.Add( "type", "Continue" );

            Reporting.ReportAnalytics( "STORE", "CONSOPP", continueData );

            var model = new ContinuePopupModel( balance.Balance, continueBalance, itemRightAction, itemLeftAction );
            MVPStack.Instance.Push( new Popup( model, model.scene ) );
        } );
    }

    public void LeaveStage( )
    {
        RetreatStage( );
    }

    /// <summary>
    /// Without enough currency it opens the currency popup, with OnContinuePopped as both callbacks
    /// so the continue offer is shown again. Otherwise it posts the purchase, queues and runs the
    /// returned events, and deducts the cost locally.
    /// </summary>
    public void ContinueStage( bool hasEnoughCurrency )
    {
        var continueBalance = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>( ).Purchase[ 1 ].AscCost;

        if( !hasEnoughCurrency ) {
            CurrencyPopupManager.Show( OnContinuePopped,
                        OnContinuePopped, CurrencyPopupModel.TabCategory.Sigil );
            return;
        }

        var continueData = new Dictionary<string, object>( );
        continueData.Add( "type", "Continue" );
        continueData.Add( "price", continueBalance );

        Reporting.ReportAnalytics( "STORE", "CONSOPPACT", continueData );
        
        BBRequest.Instance.Post<SupernovaResponseData<StageEventResponse>>( "/purchase/continue", "{}", ( response ) => {
            Reporting.ReportAnalytics( "STORE", "CONSUCCESS", continueData );
            stageEventHandler.QueueEvents( response.Result.StageEvents );
            ASCBalance asc = SuperNovaModelManager.Instance.Get<ASCBalance>( );
            // The cached balance is decremented rather than re-synced, so 500 minus a cost of 100
            // leaves 400.
            asc.Balance -= continueBalance;
            SuperNovaModelManager.Instance.Set<ASCBalance>( asc );

            // Execute is started but not awaited, so the refresh and highlight below run straight
            // away.
            StartCoroutine( stageEventHandler.Execute( ) );
            field.RefreshUnits( );
            field.HighlightMovableArea( );

            UpdateView( );
        }, true);
    }

    /// <summary>
    /// Inside a stage it asks the server to retreat and plays the returned events; outside one it
    /// goes straight to the home scene.
    /// </summary>
    public void RetreatStage( )
    {
        if( SuperNovaModelManager.Instance.Get<Gamer>( ).IsInStage ) {
            GamerCurrentStage gamerCurrentStage = SuperNovaModelManager.Instance.Get<GamerCurrentStage>( );
            string paramStr = string.Format( "{{\"stage_id\" : {0}}}", gamerCurrentStage.StageId );

            BBRequest.Instance.Post<SupernovaResponseData<StageEventResponse>>( "/stage/retreat", paramStr, ( response ) => {
                stageEventHandler.QueueEvents( response.Result.StageEvents );
                StartCoroutine( stageEventHandler.Execute( ) );
            } );
        } else {
            MVPStack.Instance.Push( new Scene( SceneName.HomeScene ), StackBehaviour.ReplaceAll );
        }
    }

    /// <summary>
    /// Posts a kickout, waits for the reply and plays its events, then replaces the stack with the
    /// home scene.
    /// </summary>
    public IEnumerator ForceQuitStage( )
    {
        bool isRequestComplete = false;
        var gamerCurrentStage = SuperNovaModelManager.Instance.Get<GamerCurrentStage>( );
        string paramStr = string.Format( "{{\"stage_id\" : {0}}}", gamerCurrentStage.StageId );

        BBRequest.Instance.Post<SupernovaResponseData<StageEventResponse>>( "/stage/kickout", paramStr, ( response ) => {
            isRequestComplete = true;
            stageEventHandler.QueueEvents( response.Result.StageEvents );
        } );

        while( !isRequestComplete )
            yield return null;

        yield return StartCoroutine( stageEventHandler.Execute( ) );
        MVPStack.Instance.Push( new Scene( SceneName.HomeScene ), StackBehaviour.ReplaceAll );
    }

    /// <summary>
    /// Only the ability's first target type is used. Whole-side targets cast at once with tile 0;
    /// any other type highlights the targetable tiles and swaps to the target-selection footer
    /// until a cast or cancel.
    /// </summary>
    public void OnAbilitySelected( int abilityId )
    {
        selectedAbilityId = abilityId;

        var masterData = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>( );
        var ability = masterData.StageAbility[ abilityId ];
        var targetType = ( StageField.AbilityTargetType )ability.TargetTypes [ 0 ];

        switch( targetType ) {
        case StageField.AbilityTargetType.AllSelfTile:
        case StageField.AbilityTargetType.AllOpposingTile:
            OnAbilityCasted( 0 );
            break;
        default:
            field.HighlightTargetableArea( targetType );
            footer.gameObject.SetActive( false );
            targetSelectionFooter.gameObject.SetActive( true );
            break;
        }
    }

    /// <summary>
    /// Restores the main footer and clears selectedAbilityId after a cast completes or is
    /// cancelled.
    /// </summary>
    private void ResetTargetSelection( )
    {
        footer.gameObject.SetActive( true );
        targetSelectionFooter.gameObject.SetActive( false );
        selectedAbilityId = 0;
    }

    public void OnAbilityCasted( int tileId )
    {
        StartCoroutine( RequestAbilityCast( tileId ) );
    }

    /// <summary>
    /// Ability 7 on tile 12 sends {"stage_ability_id" : 7, "tile_id" : 12}. On success the HUD
    /// updates before the events run, and then the selection is reset; on the handled error it
    /// stops before resetting.
    /// </summary>
    IEnumerator RequestAbilityCast( int tileId )
    {
        string paramStr = string.Format( "{{\"stage_ability_id\" : {0}, \"tile_id\" : {1}}}", selectedAbilityId, tileId );
        bool success = false;
        bool isRequestComplete = false;

        BBRequest.Instance.Post<SupernovaResponseData<StageEventResponse>>( "/stage/useAbility", paramStr, ( response ) => {
            isRequestComplete = true;

            if( response.ErrorCode == 1003004 ) {
                HandleEventExpired( response );
            } else {
                success = true;
                stageEventHandler.QueueEvents( response.Result.StageEvents );
            }
        } );

        while( !isRequestComplete)
            yield return null;

        if( !success )
            yield break;

        UpdateHud( );

        yield return StartCoroutine( stageEventHandler.Execute( ) );
        ResetTargetSelection( );
        field.HighlightMovableArea( );
    }

    public void OnAbilityCanceled( )
    {
        ResetTargetSelection( );
        field.HighlightMovableArea( );
    }

    /// <summary>
    /// Stores any EventStatus payload from the error response, then shows an OK popup whose action
    /// starts ForceQuitStage.
    /// </summary>
    void HandleEventExpired( SupernovaResponseData<StageEventResponse> response )
    {
        EventStatus eventStatus = response.GetPayload<EventStatus>( );

        if( eventStatus != null ) {
            SuperNovaModelManager.Instance.Set<EventStatus>( eventStatus );
        }

        var popup = StandardPopupDataModel.Ok(
                BBLocalization.Get( "error_event_expired_title" ),
                string.Empty,
                delegate { StartCoroutine( ForceQuitStage( ) ); } );

        MVPStack.Instance.Push( new Popup( popup, popup.scene ) );
    }

    /// <summary>
    /// OK popup whose action replaces the stack with the home scene.
    /// </summary>
    void HandleNotEnoughEnergy( )
    {
        var popup = StandardPopupDataModel.Ok(
                BBLocalization.Get( "error_not_enough_enegy_title" ),
                BBLocalization.Get( "error_not_enough_enegy_content" ),
                () => {
                    MVPStack.Instance.Push(
                        new Scene( SceneName.HomeScene ), StackBehaviour.ReplaceAll
                    );
                } );

        MVPStack.Instance.Push( new Popup( popup, popup.scene ) );
    }

    /// <summary>
    /// Shows the widget only for event stages with a live event that has EnableEp or EnableLb set;
    /// every other case hides it.
    /// </summary>
    void InitStageEventWidget( long stageId )
    {
        var eventStatus = SuperNovaModelManager.Instance.Get<EventStatus>( );

        if( eventStatus != null ) {
            if( eventStatus.IsEventStage( stageId ) ) {
                EventStatus.Event eventInfo = eventStatus.GetLiveEventForStage( stageId );

                if( eventInfo != null && (eventInfo.EnableEp || eventInfo.EnableLb) ) {
                    stageEventWidget.gameObject.SetActive( true );
                    stageEventWidget.Refresh( eventInfo.Id );
                    return;
                }
            }
        }

        stageEventWidget.gameObject.SetActive( false );
    }
}
