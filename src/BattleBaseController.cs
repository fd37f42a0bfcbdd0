/*
 * Runs the shared flow of a battle scene, with subclasses filling in abstract hooks for their own
 * kind of battle. BeginStartupSequence initialises the battle, builds units and selector buttons,
 * preloads asset bundles and pooled prefabs, then starts the first round. Player picks go through
 * the selectors into the first free unit. SendFormationData posts the formation, and the returned
 * action queue is played by ProcessBattleSequence, which then resolves a win, a loss or an ongoing
 * round. model, view, assetPools and the two path caches are shared by all these steps, and
 * InitBase must run before any of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ThriftMasterData;
using BridaFen.MVP;
using BridaFen.Supernova;
using BridaFen.Supernova.Client;
using UnityEngine;
using AssetBundleHelper = BattleScene.AssetBundleHelper;
using UnityEngine.UI;

/// <summary>
/// For implementing controllers of different kind of BB battle.
/// </summary>
public abstract class BattleBaseController
{
    /// <summary>
    /// Seconds to wait after starting an action that is not awaited, so consecutive same-team
    /// actions overlap on screen.
    /// </summary>
    private const float nextActorDelay = 0.5f;
    /// <summary>
    /// Seconds HideAllAffinityAdvantage waits before clearing the affinity badges on every unit.
    /// </summary>
    private const float WaitBeforeHideAffinityAdvantage = 0.7f;
    /// <summary>
    /// Default endpoint returned by BattleCmdRelativeUrl; subclasses can override the property to
    /// post elsewhere.
    /// </summary>
    private const string _battleCmdRelativeUrl = "/battle/battleCmd";

    protected BattleSceneController view;

    /// <summary>
    /// Handle returned by LoadingPopupManager.Show; HideLoading passes it back and then sets it to
    /// null.
    /// </summary>
    protected object initLoadingPopupId;

    /// <summary>
    /// One slot per player unit, sized in InitBase and refilled by SendFormationData with each
    /// unit's character index.
    /// </summary>
    protected int[] playerUnitSelection;

    private BoostEffectController boostEffectController;

    /// <summary>
    /// Filled by SetupPlayerSelectorButtons in character order, so entry i belongs to player
    /// character i; an entry is null if the prefab has no BattleCommanderSelector.
    /// </summary>
    public List<BattleCommanderSelector> playerSelectors = new List<BattleCommanderSelector>();
    public List<BattleCommanderSelector> opponentSelectors = new List<BattleCommanderSelector>();

    protected bool IsProcessingBattleSequence { get; set; }

    public BattleBaseModel model { get; protected set; }

    protected ObjectPool assetPools = new ObjectPool();
    /// <summary>
    /// Soldier prefab paths already handed to the pool; RemoveDuplicates uses it so a later startup
    /// does not queue them again.
    /// </summary>
    private HashSet<string> alreadyDownloadedSoldiers = new HashSet<string>();
    /// <summary>
    /// Asset bundle paths already queued for preload, used the same way for the bundle step of
    /// BeginStartupSequence.
    /// </summary>
    private HashSet<string> alreadyPreloadedAssets = new HashSet<string>();

    protected virtual string BattleCmdRelativeUrl { get { return _battleCmdRelativeUrl; } }

    protected bool IsPvPBattle
    {
        // PvP is decided by the runtime type of the model alone.
        get { return model is PvPSceneModel; }
    }

    protected bool AllPlayerUnitsAssigned
    {
        get
        {
            int unitsAssigned = GetNumberOfAssignedUnits(view.playerUnits);
            // Either every slot is filled or the count equals the alive player characters; for
            // example 3 slots with 2 alive characters counts as all assigned once 2 units are
            // filled.
            if (unitsAssigned == view.playerUnits.Length || unitsAssigned == model.GetNumberOfAliveCharacters(Const.Team.Player))
            {
                return true;
            }

            return false;
        }
    }

    protected bool AnyPlayerUnitAssigned
    {
        get
        {
            return GetNumberOfAssignedUnits(view.playerUnits) > 0;
        }
    }

    /// <summary>
    /// Deselect callback given to each player selector; the result says whether deselecting is
    /// allowed: never in PvP, and otherwise only for a non-null selector while no player unit is
    /// moving.
    /// </summary>
    private bool OnSelectorDeselect(BattleCommanderSelector selector)
    {
        if (IsPvPBattle)
        {
            return false;
        }

        if (selector != null)
        {
            return !Array.Exists(view.playerUnits, x => x.IsMoving);
        }

        return false;
    }

    /// <summary>
    /// Registered on every player unit in SetupScene; does nothing in PvP or for a null unit.
    /// </summary>
    protected void OnUnitDeselect(BattleUnit unit)
    {
        if (!IsPvPBattle && unit != null)
        {
            BattleUnit opponentUnit = null;
            int unitIndex = unit.Index;
            // Units face each other by index, so the opponent with the same index loses its badge
            // too; a negative index means there is no partner. The index must also be below
            // opponentUnits.Length.
            if (unitIndex >= 0)
            {
                opponentUnit = view.opponentUnits[unitIndex];
            }

            unit.HideAffinityAdvantage();
            if (opponentUnit != null)
            {
                opponentUnit.HideAffinityAdvantage();
            }

            // MoveOut is only started, not awaited, so the unit is unassigned at once while its
            // exit animation still plays.
            view.StartCoroutine(unit.MoveOut());
            unit.UnassignUnit();

            // Show the forfeit button only while no unit is assigned.
            view.forfeitController.setActive(!AnyPlayerUnitAssigned);
        }
    }

    /// <summary>
    /// Must run before BeginStartupSequence, because every later step reads view, model and
    /// playerUnitSelection set here.
    /// </summary>
    protected void InitBase(BattleBaseModel model, BattleSceneController view)
    {
        this.view = view;
        this.model = model;

        // The BoostEffectController is expected on the same GameObject as the view; it is used
        // later by ExecuteBattleEvent.
        this.boostEffectController = view.GetComponent<BoostEffectController>();
        this.boostEffectController.Init(this, this.model);

        // The transition camera is drawn at the depth the MVPStack reports.
        this.view.transitionCamera.depth = Singleton<MVPStack>.Instance.Depth;
        this.view.animationController.Init(this.model, playerSelectors, opponentSelectors);
        this.playerUnitSelection = new int[view.playerUnits.Length];

        view.playerHud.OnToggleCommanderDetails += HandleToggleCommanderDetails;
        view.forfeitController.SendForfeit += OnSendForfeit;
        view.raidBossBattleTurnsContainer.SetActive(false);
    }

    protected void ShowLoading(float delay, LoadingViewModel.HintType hintType, bool showBg = false)
    {
        // The returned handle is kept so HideLoading can close this popup.
        initLoadingPopupId = LoadingPopupManager.Show(delay, hintType, showBg);
    }

    protected void HideLoading()
    {
        LoadingPopupManager.Hide(initLoadingPopupId);
        initLoadingPopupId = null;
    }

    public virtual void OnForceQuit()
    {
    }

    public virtual void Suspend()
    {
    }

    public virtual void Resume()
    {
    }

    /// <summary>
    /// Called during startup with the deduplicated path set, just before preloading begins.
    /// </summary>
    protected virtual void OnAssetDownloadStarted(HashSet<string> assetPaths)
    {
    }

    /// <summary>
    /// Called after bundles and pools are loaded and every proxy has the shared pool, before
    /// opponent units are set up.
    /// </summary>
    protected virtual void OnAssetDownloadFinished()
    {
    }

    protected virtual void OnSendForfeit()
    {
    }

    /// <summary>
    /// Removes the HUD subscription made in InitBase.
    /// </summary>
    public virtual void OnDestroy()
    {
        view.playerHud.OnToggleCommanderDetails -= HandleToggleCommanderDetails;
    }

    /// <summary>
    /// Expected to be called every frame by the owner; it feeds the frame time into battle
    /// reporting.
    /// </summary>
    public virtual void Update()
    {
        Reporting.UpdateBattleMeanFrameTime(Time.deltaTime);
    }

    /// <summary>
    /// With the HUD expanded every selector is shown; with it collapsed only selectors not yet
    /// selected stay visible.
    /// </summary>
    protected virtual void HandleToggleCommanderDetails(bool isExpanded)
    {
        foreach (BattleCommanderSelector playerSelector in playerSelectors)
        {
            playerSelector.Show(isExpanded || !playerSelector.Selected);
        }
    }

    private IEnumerator HideAllAffinityAdvantage()
    {
        yield return new WaitForSeconds(WaitBeforeHideAffinityAdvantage);
        foreach (BattleUnit playerUnit in view.playerUnits)
        {
            playerUnit.HideAffinityAdvantage();
        }
        foreach (BattleUnit opponentUnit in view.opponentUnits)
        {
            opponentUnit.HideAffinityAdvantage();
        }
    }

    /// <summary>
    /// Startup coroutine. The round is reset to 0 so that StartRound near the end makes it 1. Input
    /// stays blocked for the whole of this method.
    /// </summary>
    public IEnumerator BeginStartupSequence()
    {
        this.model.round = 0;

        BlockInput(true);
        bool isInitNormalBattleSuccess = false;
        // InitBattle reports success only through the callback; if the callback is never invoked,
        // startup stops here.
        yield return view.StartCoroutine(InitBattle(() => isInitNormalBattleSuccess = true));
        if (!isInitNormalBattleSuccess)
        {
            // Error!
            yield break;
        }

        TriggerBattleMusic();
        // The scene must be built before asset paths are gathered, because SetupScene creates the
        // selectors and units that later get their pools.
        SetupScene();

        // Assets
        HashSet<string> assetPaths = GetCharacterABPaths();
        assetPaths.UnionWith(GetBattleSoldierABPaths());

        // background
        if (string.IsNullOrEmpty(this.model.backgroundId))
        {
            this.model.backgroundId = GetBackgroundId();
        }
        assetPaths.Add(AssetPath.GetBattleBackgroundAssetPath(this.model.backgroundId));

        // raid boss attack cutin
        assetPaths.Add("Assets/AssetBundles/RaidBoss/Cutin/RaidBossAttackedByOthersCutin_ab.prefab");

        // Drops paths queued by an earlier run and records the rest; on the first run nothing is
        // removed.
        RemoveDuplicates(assetPaths, alreadyPreloadedAssets);

        OnAssetDownloadStarted(assetPaths);

        Reporting.RecordBattleBackgroundBreadcrumbs(model.backgroundId);

        // preload assets
        yield return view.StartCoroutine(Singleton<AssetBundleManager>.Instance.PreloadAssets(assetPaths, GetDownloadTimeout()));
        yield return view.StartCoroutine(PreloadFullCharacterAssets());
        yield return view.StartCoroutine(PreloadSoldierAssets());

        // Every character and soldier proxy under the view draws from the one shared pool, so this
        // has to follow the preloads.
        CharacterProxy[] characterProxies = view.GetComponentsInChildren<CharacterProxy>();
        foreach (CharacterProxy proxy in characterProxies)
        {
            proxy.SetObjectPool(this.assetPools);
        }

        BattleSoldierProxy[] soldierProxies = view.GetComponentsInChildren<BattleSoldierProxy>();
        foreach (BattleSoldierProxy proxy in soldierProxies)
        {
            proxy.SetObjectPool(this.assetPools);
        }

        Reporting.ReportBreadcrumb("BattleBaseController: BeginStartupSequence: preloading complete");

        OnAssetDownloadFinished();

        // Opponents, background and round counter are set up only after all assets are ready.
        SetupOpponentUnits();
        LoadBackground();
        StartRound();

        Reporting.ReportBreadcrumb("BattleBaseController: BeginStartupSequence: starting round");

        // The pre-transition sequence is started but not awaited, so this coroutine finishes right
        // away.
        view.StartCoroutine(StartPreTransitionSequence());
    }

    /// <summary>
    /// Timeout handed to AssetBundleManager.PreloadAssets.
    /// </summary>
    protected abstract int GetDownloadTimeout();

    protected abstract void SetupOpponentUnits();

    /// <summary>
    /// Implementations must invoke the callback on success, or BeginStartupSequence stops.
    /// </summary>
    protected abstract IEnumerator InitBattle(Action successCb);

    protected abstract IEnumerator StartPreTransitionSequence();

    /// <summary>
    /// Called from the battle command callback when the response is not successful; no battle
    /// sequence is played then.
    /// </summary>
    protected abstract void HandleFailedResponse<T>(SupernovaResponseData<T> response) where T : SyncResponse;

    protected virtual void TriggerBattleMusic()
    {
        if (this.model.IsBossBattle)
        {
            Singleton<SoundManager>.Instance.PlayMusic(SoundManager.BGM.BossBattle);
        }
        else
        {
            Singleton<SoundManager>.Instance.PlayMusic(SoundManager.BGM.Battle);
        }
    }

    /// <summary>
    /// Pools one full-body prefab for each character whose Character.RealCommander is true.
    /// </summary>
    private IEnumerator PreloadFullCharacterAssets()
    {
        BattleCharacter[] allCharacters = this.model.GetAllBattleCharacters();

        List<string> allAssetPaths = new List<string>();
        foreach (var character in allCharacters)
        {
            if (character.Character.RealCommander)
            {
                allAssetPaths.Add(GetFullCharacterAssetPath(character));
            }
        }

        // Full characters need exactly one pooled copy each.
        Func<GameObject, int> getNumberOfCopies = instance => 1;
        yield return view.StartCoroutine(assetPools.PreloadAssets(allAssetPaths, true, getNumberOfCopies));
    }

    protected abstract string GetBackgroundId();

    protected virtual string GetFullCharacterAssetPath(BattleCharacter character)
    {
        return AssetPath.GetCharacterAssetPath(Const.CharacterAssetType.Full, character.characterId);
    }

    /// <summary>
    /// Collects soldier prefab paths for both teams and pools as many copies as a formation shows.
    /// </summary>
    private IEnumerator PreloadSoldierAssets()
    {
        BattleCharacter[] playerCharacters = this.model.GetBattleCharacters(Const.Team.Player);
        BattleCharacter[] enemyCharacters = this.model.GetBattleCharacters(Const.Team.Enemy);

        List<string> allAssetPaths = new List<string>();
        string pathToAdd;
        foreach (var playerChar in playerCharacters)
        {
            pathToAdd = GetSoldierAssetPath(playerChar, Const.Team.Player);
            if (!string.IsNullOrEmpty(pathToAdd))
            {
                allAssetPaths.Add(pathToAdd);
            }
        }

        foreach (var enemyChar in enemyCharacters)
        {
            pathToAdd = GetSoldierAssetPath(enemyChar, Const.Team.Enemy);
            if (!string.IsNullOrEmpty(pathToAdd))
            {
                allAssetPaths.Add(pathToAdd);
            }
        }

        // Copies come from the prefab's SoldierSize component, so each soldier prefab needs one;
        // its size goes to BattleSoldierFormation.GetSoldierCount.
        Func<GameObject, int> getNumberOfCopies =
            instance =>
                {
                    var soldierSize = instance.GetComponent<BattleScene.SoldierSize>();
                    return BattleSoldierFormation.GetSoldierCount((int)soldierSize.size);
                };

        RemoveDuplicates(allAssetPaths, alreadyDownloadedSoldiers);

        yield return view.StartCoroutine(assetPools.PreloadAssets(allAssetPaths, true, getNumberOfCopies));
    }

    /// <summary>
    /// A null or empty result means the character has no soldiers; callers skip it.
    /// </summary>
    protected virtual string GetSoldierAssetPath(BattleCharacter character, Const.Team team)
    {
        return AssetPath.GetSoldierAssetPath(character, team);
    }

    /// <summary>
    /// The set collapses characters that share a soldier prefab into one bundle path.
    /// </summary>
    private HashSet<string> GetBattleSoldierABPaths()
    {
        HashSet<string> soldierABPaths = new HashSet<string>();

        Const.Team[] teams = { Const.Team.Player, Const.Team.Enemy };

        string soldierPath;
        foreach (var team in teams)
        {
            foreach (var character in this.model.GetBattleCharacters(team))
            {
                soldierPath = GetSoldierAssetPath(character, team);
                if (!string.IsNullOrEmpty(soldierPath))
                {
                    soldierABPaths.Add(soldierPath);
                }
            }
        }

        return soldierABPaths;
    }

    private HashSet<string> GetCharacterABPaths()
    {
        BattleCharacter[] allBattleChars = this.model.GetAllBattleCharacters();
        return AssetBundleHelper.GetUniqueABPathsForCharacters(allBattleChars);
    }

    /// <summary>
    /// Removes entries already cached, then caches what remains so later calls skip it; for example
    /// a cache of {a} and assets [a, b] leave assets [b] and a cache of {a, b}.
    /// </summary>
    private void RemoveDuplicates(List<string> assets, HashSet<string> alreadyDownloadedCache)
    {
        assets.RemoveAll(alreadyDownloadedCache.Contains);
        alreadyDownloadedCache.UnionWith(assets);
    }

    /// <summary>
    /// Same rule as the list overload, applied to a set.
    /// </summary>
    private void RemoveDuplicates(HashSet<string> assets, HashSet<string> alreadyDownloadedCache)
    {
        assets.RemoveWhere(alreadyDownloadedCache.Contains);
        alreadyDownloadedCache.UnionWith(assets);
    }

    protected virtual void LoadBackground()
    {
        this.view.bgProxy.BackgroundId = this.model.backgroundId;
    }

    /// <summary>
    /// Units are initialised before selectors are created, and every player unit gets
    /// OnUnitDeselect as its deselect handler.
    /// </summary>
    protected virtual void SetupScene()
    {
        // Battle units
        SetupBattleUnits();

        // Selector buttons
        SetupPlayerSelectorButtons();
        SetupOpponentSelectorButtons();

        foreach (BattleUnit playerUnit in view.playerUnits)
        {
            playerUnit.SetOnDeselect(OnUnitDeselect);
        }
    }

    protected void SetupBattleUnits()
    {
        // Setup the player's unit
        for (var i = 0; i < view.playerUnits.Length; i++)
        {
            // Player units get !IsPvPBattle as the second argument, while opponent units always
            // get false.
            view.playerUnits[i].Init(i, !IsPvPBattle);
        }

        // Setup the opponent's unit
        for (var i = 0; i < view.opponentUnits.Length; i++)
        {
            view.opponentUnits[i].Init(i, false);
        }
    }

    /// <summary>
    /// With create false the loop builds nothing, so the method has no effect.
    /// </summary>
    protected void SetupPlayerSelectorButtons(bool create = true)
    {
        BattleCharacter[] playerCharacters = model.GetBattleCharacters(Const.Team.Player);
        for(var i = 0; i < playerCharacters.Length; ++i)
        {
            if (create)
            {
                var obj = UnityEngine.Object.Instantiate(view.playerSelectorPrefab);
                obj.transform.SetParent(view.playerSelectorLayout.transform);
                obj.transform.localScale = Vector3.one;
                // Names are 1-based, so index 0 becomes "player_character1".
                obj.name = "player_character" + (i + 1);
                var selector = obj.GetComponent<BattleCommanderSelector>();
                if (selector != null)
                {
                    // Player selectors get both the pick callback and the deselect check; opponent
                    // selectors get neither.
                    selector.Init(playerCharacters[i], i, Const.Team.Player, PlayerSelectChacter, OnSelectorDeselect);
                }
                this.playerSelectors.Add(selector);
            }
        }
    }

    protected void SetupOpponentSelectorButtons(bool create = true)
    {
        BattleCharacter[] opponentCharacters = model.GetBattleCharacters(Const.Team.Enemy);
        for (var i = 0; i < opponentCharacters.Length; ++i)
        {
            if (create)
            {
                var obj = UnityEngine.Object.Instantiate(view.opponentSelectorPrefab);
                obj.transform.SetParent(view.opponentSelectorLayout.transform);
                obj.transform.localScale = Vector3.one;
                var selector = obj.GetComponent<BattleCommanderSelector>();
                if (selector != null)
                {
                    selector.Init(opponentCharacters[i], i, Const.Team.Enemy);
                }
                this.opponentSelectors.Add(selector);
            }
        }
    }

    /// <summary>
    /// Only the first free unit is checked; if it is still moving, the pick is refused and false is
    /// returned.
    /// </summary>
    protected virtual bool PlayerSelectChacter(BattleCommanderSelector selector, bool useSkill)
    {
        var unit = GetFirstUnassignedUnit(view.playerUnits);
        if (unit != null && !unit.IsMoving)
        {
            HandlePlayerSelectedCharacter(selector, useSkill);
            return true;
        }
        return false;
    }

    /// <summary>
    /// A player pick passes no completion callback and flags the selection as made by the player.
    /// </summary>
    protected virtual void HandlePlayerSelectedCharacter(BattleCommanderSelector selector, bool useSkill)
    {
        SelectCharacter(selector, useSkill, null, true);
    }

    protected abstract void OnCharacterSelected(BattleCommanderSelector selector, BattleUnit unit, Action onComplete, bool playerMadeSelection);

    /// <summary>
    /// The selector's visibility follows the HUD state, so in the collapsed view a picked selector
    /// hides. If no unit is free, only that visibility change happens.
    /// </summary>
    protected void SelectCharacter(BattleCommanderSelector selector, bool useSkill, Action onComplete, bool playerMadeSelection = false)
    {
        selector.Show(view.playerHud.Expanded);
        var unit = GetFirstUnassignedUnit(view.playerUnits);
        if (unit != null)
        {
            // The unit takes the character, its index in the player list and the skill flag; that
            // index is what SendFormationData later sends.
            unit.AssignUnit(selector.GetBattleCharacter(), selector.BattleCharacterIndex, useSkill);
            view.StartCoroutine(unit.ShowFullCharacter());
            OnCharacterSelected(selector, unit, onComplete, playerMadeSelection);
        }
    }

    /// <summary>
    /// Advantages stay Normal when either side is missing or dead, so the sound then is the "same"
    /// sound. Each side's advantage is computed from its own point of view. A PvP pick leaves
    /// sendData off: it goes out as its own PvP command.
    /// </summary>
    protected void MoveInCallback(BattleUnit playerUnit, BattleUnit opponentUnit, bool showAffinityAdvantage, bool playSound = true, bool sendData = false)
    {
        Const.AffinityAdvantage playerAdvantage = Const.AffinityAdvantage.Normal;
        Const.AffinityAdvantage opponentAdvantage = Const.AffinityAdvantage.Normal;
        if (playerUnit != null && !playerUnit.IsDead &&
            opponentUnit != null && !opponentUnit.IsDead)
        {
            // Each side's advantage is computed separately, so a Strong on one side does not force
            // a Weak on the other.
            playerAdvantage = BBUtils.GetAffinityAdvantage(playerUnit.GetBattleCharacter().affinity, opponentUnit.GetBattleCharacter().affinity);
            opponentAdvantage = BBUtils.GetAffinityAdvantage(opponentUnit.GetBattleCharacter().affinity, playerUnit.GetBattleCharacter().affinity);
            if (showAffinityAdvantage)
            {
                view.StartCoroutine(playerUnit.ShowAffinityAdvantage(playerAdvantage));
                view.StartCoroutine(opponentUnit.ShowAffinityAdvantage(opponentAdvantage));
            }
        }

        if (playSound)
        {
            // Only the player's advantage picks the sound.
            PlayAffinityAdvantageSound(playerAdvantage);
        }

        if (sendData)
        {
            SendFormationData();
        }
    }

    /// <summary>
    /// Increments the round and adds a tutorial condition named after it; round 2 adds "turn_2".
    /// The affinity chart shows only when the tutorial enables it.
    /// </summary>
    protected virtual void StartRound()
    {
        model.round++;

        Singleton<TutorialController>.Instance.AddCondition("turn_" + model.round);
        this.view.affinityChart.SetActive(Singleton<TutorialController>.Instance.IsAffinityChartEnabled);
    }

    /// <summary>
    /// Resets the selectors and all units, then waits for the reset callback of the unit at index
    /// assigned-minus-one; with 2 units assigned, it waits for unit 1.
    /// </summary>
    protected virtual IEnumerator NewRound()
    {
        bool done = false;
        StartRound();

        foreach (var selecter in this.playerSelectors)
        {
            selecter.Reset();
        }

        int numberOfUnitsAssigned = GetNumberOfAssignedUnits(view.playerUnits);
        for (int i = 0; i < view.playerUnits.Length; i++)
        {
            if (i == numberOfUnitsAssigned - 1)
            {
                view.playerUnits[i].Reset(() => { done = true; });
            }
            else
            {
                view.playerUnits[i].Reset();
            }
        }

        while (!done)
        {
            // Yielding 0 waits one frame before checking done again.
            yield return 0;
        }
    }

    /// <summary>
    /// Records a breadcrumb, then plays the skill cutin using the shared asset pool.
    /// </summary>
    protected virtual IEnumerator PlaySkillCutin(BattleCharacter character, ActiveSkill skill, Const.Team team)
    {
        Reporting.RecordBattleSkillCutinBreadcrumbs(character.characterId);
        yield return view.StartCoroutine(
            EventCutinManager.ShowBattleSkillCutin(character.characterId, skill.Name,
                team, assetPools)
        );
    }

    /// <summary>
    /// character.id is used directly as an index into the team's unit array.
    /// </summary>
    private BattleUnit GetBattleUnitByBattleCharacter(BattleCharacter character, Const.Team team)
    {
        if (team == Const.Team.Player)
        {
            return view.playerUnits[character.id];
        }
        return view.opponentUnits[character.id];
    }

    /// <summary>
    /// Plays the server's action queue stored in model.battleActionResponse; a null response ends
    /// the coroutine at once.
    /// </summary>
    protected virtual IEnumerator ProcessBattleSequence()
    {
        BattleActionResponse response = model.battleActionResponse;
        if (response == null)
        {
            // error
            yield break;
        }

        Reporting.ReportCrittercismBeginTransaction("BattleBase_ProcessBattleSequence");

        // Battle events run before the sequence is flagged as processing.
        yield return view.StartCoroutine(HandleBattleEvents());

        IsProcessingBattleSequence = true;

        view.StartCoroutine(HideAllAffinityAdvantage());
        this.view.affinityChart.SetActive(false);
        this.view.roundIndicator.HideAll();

        // Play animation based on the response data received from server
        // Get the new battle actions
        BattleAction[] battleSequence = response.GetActionQueue();
        var currentActorTeam = string.Empty;
        if (battleSequence != null && battleSequence.Length > 0)
        {
            // An action is awaited when it is a skill, when the next action belongs to the other
            // team, or when it is the last one; otherwise it starts and only 0.5 s passes. For
            // player attack, player attack, enemy skill: the first starts, 0.5 s passes, the
            // second is awaited because the enemy acts next, and the skill is awaited.
            for (var i = 0; i < battleSequence.Length; ++i)
            {
                var waitForAnimation = false;
                var action = battleSequence[i];
                currentActorTeam = action.actorTeam;

                if (action.action == "skill")
                {
                    waitForAnimation = true;
                }
                else if (i + 1 < battleSequence.Length)  // not the last action
                {
                    var nextAction = battleSequence[i + 1];
                    if (nextAction.actorTeam != currentActorTeam)  // not the same team
                    {
                        waitForAnimation = true;
                    }
                }
                else  // last action
                {
                    waitForAnimation = true;
                }

                if (waitForAnimation)
                {
                    yield return view.StartCoroutine(ProcessAction(action));
                }
                else
                {
                    view.StartCoroutine(ProcessAction(action));
                    yield return new WaitForSeconds(nextActorDelay);
                }
            }
        }

        BattleBaseModel.BattleProgress battleProgress = model.GetBattleProgress();
        // Post-battle effects run here only when the battle has ended; for an ongoing battle the
        // default HandleOngoingBattle runs them, so each path runs them once.
        if (battleProgress != BattleBaseModel.BattleProgress.OnGoing)
        {
            yield return view.StartCoroutine(HandlePostBattleEvents());
        }

        // player win
        if (battleProgress == BattleBaseModel.BattleProgress.PlayerWin)
        {
            yield return view.StartCoroutine(this.HandleWin());
        }
        // player lost
        else if (battleProgress == BattleBaseModel.BattleProgress.OpponentWin)
        {
            yield return view.StartCoroutine(this.HandleLose());
        }
        else // Onging
        {
            yield return view.StartCoroutine(HandleOngoingBattle());
        }

        // The subclass hook runs while IsProcessingBattleSequence is still true.
        BattleSequenceFinished();

        IsProcessingBattleSequence = false;

        Reporting.ReportCrittercismEndTransaction("BattleBase_ProcessBattleSequence");
    }

    /// <summary>
    /// Builds the formation and skill strings and starts the request without waiting for it.
    /// </summary>
    private void SendFormationData()
    {
        int[] skillActivationStatus = new int[view.playerUnits.Length];

        for (int i = 0; i < view.playerUnits.Length; i++)
        {
            int selectedCharacterIndex = view.playerUnits[i].BattleCharacterIndex;
            // An empty unit is sent as 99 instead of -1.
            if (selectedCharacterIndex == -1)
            {
                selectedCharacterIndex = 99;
            }


            int activateSkill = 0;
            if (view.playerUnits[i].IsUsingSkill())
            {
                activateSkill = 1;
            }

            playerUnitSelection[i] = selectedCharacterIndex;
            skillActivationStatus[i] = activateSkill;
        }

        // Only the first three units are sent, so playerUnits needs at least three entries. For
        // indices 2, -1, 0 with a skill on the first unit, this gives "2,99,0" and "1,0,0".
        string battleCommand = string.Format("{0},{1},{2}", playerUnitSelection[0], playerUnitSelection[1], playerUnitSelection[2]);
        string skillCommand = string.Format("{0},{1},{2}", skillActivationStatus[0], skillActivationStatus[1], skillActivationStatus[2]);

        view.StartCoroutine(ProcessNormalBattle(battleCommand, skillCommand));
    }

    /// <summary>
    /// Posts the command, waits for the callback, and plays the sequence only on success.
    /// </summary>
    private IEnumerator ProcessNormalBattle(string battleCommand, string skillCommand)
    {
        bool success = false;
        bool isRequestComplete = false;
        BattleActionRequest battleActionRequest = new BattleActionRequest()
        {
            battleCommand = battleCommand,
            skillCommand = skillCommand
        };
        Singleton<BBRequest>.Instance.Post<SupernovaResponseData<BattleActionResponse>>(BattleCmdRelativeUrl, battleActionRequest, (response) =>
        {
            isRequestComplete = true;
            success = response.Success;

            if (!success)
            {
                HandleFailedResponse(response);
            }
            else
            {
                // The result's invalid buffs are marked before it is stored where
                // ProcessBattleSequence reads it.
                response.Result.SetAllInvalidBuffs();
                model.battleActionResponse = response.Result;
            }
        }, true, 1f);

        // Checks once per frame until the callback has fired.
        while (!isRequestComplete)
        {
            yield return null;
        }

        if (success)
        {
            yield return view.StartCoroutine(ProcessBattleSequence());
        }
    }

    protected int GetNumberOfAssignedUnits(BattleUnit[] units)
    {
        int unitsAssigned = 0;

        foreach (BattleUnit unit in units)
        {
            if (unit.IsAssigned)
            {
                unitsAssigned++;
            }
        }

        return unitsAssigned;
    }

    /// <summary>
    /// Array order decides which slot fills first; null is returned when all slots are taken.
    /// </summary>
    protected BattleUnit GetFirstUnassignedUnit(BattleUnit[] units)
    {
        foreach (BattleUnit unit in units)
        {
            if (!unit.IsAssigned)
            {
                return unit;
            }
        }

        return null;
    }

    /// <summary>
    /// PlaySkillCutin is passed as a virtual method, so subclass overrides apply during animations.
    /// </summary>
    private IEnumerator ProcessAction(BattleAction action)
    {
        yield return view.StartCoroutine(
            view.animationController.ProcessAnimation(action, PlaySkillCutin)
        );
    }

    protected virtual void BattleSequenceFinished()
    {
    }

    /// <summary>
    /// If another battle follows, the next-battle cutin plays instead of the final lose result;
    /// HandleWin follows the same rule.
    /// </summary>
    protected virtual IEnumerator HandleLose()
    {
        if (model.HasMoreBattle())
        {
            yield return view.StartCoroutine(PlayNextBattleCutin());
        }
        else
        {
            yield return view.StartCoroutine(PlayLoseResultCutin());
        }
    }

    protected virtual IEnumerator HandleWin()
    {
        if (model.HasMoreBattle())
        {
            yield return view.StartCoroutine(PlayNextBattleCutin());
        }
        else
        {
            yield return view.StartCoroutine(PlayWinResultCutin());
        }
    }

    protected virtual IEnumerator HandleOngoingBattle()
    {
        yield return view.StartCoroutine(HandlePostBattleEvents());
    }

    protected IEnumerator PlayWinResultCutin()
    {
        yield return view.StartCoroutine(ShowBattleResultCutin(true, true, false));
    }

    protected virtual IEnumerator PlayLoseResultCutin()
    {
        yield return view.StartCoroutine(ShowBattleResultCutin(false, true, false));
    }

    /// <summary>
    /// The win flag is read again from the model's progress, and both the result and next-battle
    /// messages are shown.
    /// </summary>
    protected virtual IEnumerator PlayNextBattleCutin()
    {
        yield return view.StartCoroutine(
            ShowBattleResultCutin(
                model.GetBattleProgress() == BattleBaseModel.BattleProgress.PlayerWin,
                true, true)
        );
    }

    protected IEnumerator ShowBattleResultCutin(bool win, bool showResultMsg, bool showNextBattleMsg = true)
    {
        var jingle = win ? SoundManager.SoundEffect.BattleResultWin : SoundManager.SoundEffect.BattleResultLose;
        
        // The jingle and the cutin are started together through Extensions.StartCoroutineParallel.
        yield return Extensions.StartCoroutineParallel(view,
            Singleton<SoundManager>.Instance.PlayJingle(jingle),
            EventCutinManager.ShowBattleResultCutin(win, showResultMsg, showNextBattleMsg)
        );
    }

    /// <summary>
    /// true disables interaction and raycasts on both canvas groups, false restores them; a missing
    /// view or group is skipped.
    /// </summary>
    protected void BlockInput(bool flag, bool isAnimation = false)
    {
        if (view == null)
        {
            return;
        }

        if (view.uiCanvasGroup != null)
        {
            view.uiCanvasGroup.interactable = !flag;
            view.uiCanvasGroup.blocksRaycasts = !flag;
        }

        if (view.battleFieldCanvasGroup != null)
        {
            view.battleFieldCanvasGroup.interactable = !flag;
            view.battleFieldCanvasGroup.blocksRaycasts = !flag;
        }
    }

    /// <summary>
    /// Drains the model's event queue front to back, removing each event before running it, then
    /// waits one more frame.
    /// </summary>
    protected IEnumerator HandleBattleEvents()
    {
        LinkedList<BattleEvent> eventQueue = model.GetBattleEvents();
        if (eventQueue != null && eventQueue.Count > 0)
        {
            while (eventQueue.Count > 0)
            {
                BattleEvent battleEvent = eventQueue.First.Value;
                eventQueue.RemoveFirst();
                yield return view.StartCoroutine(ExecuteBattleEvent(battleEvent));
            }
        }

        yield return null;
    }

    /// <summary>
    /// Only StatsBoost is handled; stats are updated in the model before the boost effect plays.
    /// Any other type ends at once.
    /// </summary>
    protected virtual IEnumerator ExecuteBattleEvent(BattleEvent battleEvent)
    {
        BattleEvent.BattleEventType eventType = (BattleEvent.BattleEventType)battleEvent.Type;
        switch (eventType)
        {
            case BattleEvent.BattleEventType.StatsBoost:
                BattleEvent.BattleEventStatsBoost eventStatsBoost = battleEvent.GetContents<BattleEvent.BattleEventStatsBoost>();
                model.UpdateCharacterStats();
                yield return view.StartCoroutine(boostEffectController.ShowBattleEventBoosts(eventStatsBoost));
                break;
        }
    }

    /// <summary>
    /// Maps advantage to sound: Strong plays the advantage effect, Normal the same effect, Weak the
    /// disadvantage effect.
    /// </summary>
    private static void PlayAffinityAdvantageSound(Const.AffinityAdvantage advantage)
    {
        switch (advantage)
        {
            case Const.AffinityAdvantage.Strong:
                Singleton<SoundManager>.Instance.PlaySoundEffect(SoundManager.SoundEffect.BattleAffinityAdvantage);
                break;
            case Const.AffinityAdvantage.Normal:
                Singleton<SoundManager>.Instance.PlaySoundEffect(SoundManager.SoundEffect.BattleAffinitySame);
                break;
            case Const.AffinityAdvantage.Weak:
                Singleton<SoundManager>.Instance.PlaySoundEffect(SoundManager.SoundEffect.BattleAffinityDisAdvantage);
                break;
        }
    }

    /// <summary>
    /// Resets every player selector whose character is not assigned to any unit.
    /// </summary>
    protected void FixCommanderSelectorsState()
    {
        foreach (var selector in this.playerSelectors)
        {
            if (selector.GetBattleCharacter().UnitAssignedTo == null)
            {
                selector.Reset();
            }
        }
    }

    /// <summary>
    /// Skill cooldowns and buffs are updated even when there are no post-battle effects to animate.
    /// </summary>
    protected IEnumerator HandlePostBattleEvents()
    {
        BattlePostBattleEffect[] postBattleEffects = model.GetPostBattleEffects();
        if (postBattleEffects != null && postBattleEffects.Length > 0)
        {
            yield return view.StartCoroutine(view.animationController.HandlePostBattleEffects(postBattleEffects));
        }

        this.model.UpdateSkillCoolDown();
        this.model.UpdateBuffs();
    }
}
