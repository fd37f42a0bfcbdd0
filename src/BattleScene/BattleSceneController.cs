/*
 * Runs one battle, either a stage battle or a PvP match. It loads the background and character
 * assets, lets the player place characters from selector buttons into unit slots, and sends the
 * choices through BattleManager. In normal mode it sends the whole formation at once; in PvP it
 * sends each pick. It then plays the returned action queue back as attacks, skill cut-ins,
 * particles and damage. In PvP, Update polls the shared PubnubManager state each frame; when a new
 * round or end of game arrives, it replays the coin flip and each side's latest command, then
 * either animates the round or restarts the pick timer. IsProcessingBattleSequence stops that
 * polling while a queue is animating, and every ending resets BattleManager before pushing another
 * scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BridaFen.Supernova.Client;
using BridaFen.SceneTransitionManager;
using Pubnub = PubNubMessaging.Core.Pubnub;
using BBProtocol = BridaFen.Com.BBProtocol;
using EventCutinScene;

namespace BattleScene
{
    /// <summary>
    /// Start fetches AssetBundleContainer with GetComponent and registers bundles on it right away,
    /// so this attribute keeps that component on the same GameObject.
    /// </summary>
    [RequireComponent (typeof (AssetBundleContainer))]
    public class BattleSceneController : BBSceneControllerBase
    {
        /// <summary>
        /// Command value used when a slot holds no character or the character's index can't be
        /// found. SyncPlayerWithGameState skips any command carrying this value, and the range
        /// checks in SendSameFormation and HandleOngoingBattle drop it because it is past the end
        /// of selectorButtons.
        /// </summary>
        const int CmdNoUnitToSelect = 99;

        /// <summary>
        /// Compared with BattleAction.action. A skill action sets the actor's skill flag, and
        /// ProcessBattleSequence always waits for it to finish before starting the next action.
        /// </summary>
        const string BattleActionSkill = "skill";
        /// <summary>
        /// Key searched in the master data KeyValue list; when found, its value replaces the
        /// default PvP pick time held in pvpBattleTimer.
        /// </summary>
        const string PvpTimerMasterDataKey = "pvp_battle_timer";

        /// <summary>
        /// Resources paths chosen by GetNormalAttackPrefab from the actor's affinity; the melee
        /// path is also the result for any affinity the switch does not list.
        /// </summary>
        const string MeleeAttackPath = "Battle/Attack/melee_attack";
        const string ArrowAttackPath = "Battle/Attack/arrow_attack";
        const string SpearAttackPath = "Battle/Attack/spear_attack";

        /// <summary>
        /// Resources paths chosen by GetNormalAttackEffectPrefab from affinity, with the melee
        /// damage path as the default in the same way.
        /// </summary>
        const string MeleeBattleDamagePath = "Battle/Damage/melee_damage";
        const string PierceBattleDamagePath = "Battle/Damage/pierce_damage";
        const string SmashBattleDamagePath = "Battle/Damage/smash_damage";

        /// <summary>
        /// Seconds HideAllAffinityAdvantage waits before clearing the markers, so the
        /// ShowAffinityAdvantage coroutines started from MoveInCallback have time to run first.
        /// </summary>
        const float WaitBeforeHideAffinityAdvantage = 0.7f;

        /// <summary>
        /// Title and message for the bad-request popup; ShowEarlyEndGamePopup also starts from
        /// these and keeps them when no result entry is found for either team.
        /// </summary>
        const string DefaultErrorPopupTitle = "Cannot Connect";
        const string DefaultErrorPopupMessage = "";

        /// <summary>
        /// Shown when the result table says the player won, or when it has only the opponent's
        /// entry and that entry is not a win.
        /// </summary>
        const string ForfeitWinTitle = "You Win!";
        const string ForfeitWinMessage = "Your opponent forfeit the match.";

        const string ForfeitLoseTitle = "Cannot Connect";
        const string ForfeitLoseMessage = "";

        const string AbandonTitle = "Cannot Connect";
        const string AbandonMessage = "";
        
        /// <summary>
        /// Shifted 1000 units up in Start for normal battles, which moves it away from its placed
        /// position.
        /// </summary>
        public GameObject opponentBattleSelector;
        /// <summary>
        /// Shared nodes that GetParticleNode returns for AttackerGroup and TargetGroup parents; the
        /// side is chosen from the attacker's team.
        /// </summary>
        public GameObject playerGroupAttackNode;
        public GameObject opponentGroupAttackNode;
        public BattleTimerLabel timer;
        public GameObject affinityChar;
        public EMTransition emTransition;
        public CoinHandler coinHandler;
        /// <summary>
        /// Player and opponent slots are paired by index: slot i of one array faces slot i of the
        /// other. Affinity comparison and marker hiding rely on this pairing, so both arrays must
        /// be ordered the same way.
        /// </summary>
        public BattleUnit[] playerUnits;
        public BattleUnit[] opponentUnits;
        /// <summary>
        /// Button i stands for the player character at BattleManager index i. The stored formation
        /// indices and server command values are used directly as positions in this array.
        /// </summary>
        public BattleSelectorButton[] selectorButtons;
        public BattleSelectorButton[] opponentSelectorButtons;
        public BBUIButton sameSelectionButton;
        /// <summary>
        /// Its active state gates player taps in HandlePlayerSelectedCharacter; BlockInput turns it
        /// on and off.
        /// </summary>
        public BattleBlockerLayer blocker;
        public GameObject battleUI;
        public BattleSelector battleSelector;

        /// <summary>
        /// Countdown length in seconds for a PvP pick; Start may overwrite it from master data.
        /// </summary>
        float pvpBattleTimer = 20;
        /// <summary>
        /// Seconds between starting one action and the next when both come from the same team, so
        /// their animations overlap.
        /// </summary>
        float nextActorDelay = 0.5f;

        ThriftMasterData.MasterData masterData;
        /// <summary>
        /// Number of post-battle effect coroutines still running. Each one increments it when
        /// started and decrements it when finished, and HandlePostBattleEffects waits for it to
        /// reach zero.
        /// </summary>
        int postEffectCounter = 0;
        /// <summary>
        /// Set when the player taps a character in PvP and cleared at every state sync; the timer's
        /// zero trigger only sends an idle action while it is false.
        /// </summary>
        bool playerPvpSelected = false;
        AssetBundleContainer assetBundleContainer;

        /// <summary>
        /// Last formation sent, as one character index per slot (the no-unit value for empty
        /// slots). SendSameFormation replays it and HandleOngoingBattle checks it to enable the
        /// same-formation button.
        /// </summary>
        int[] playerUnitSelection;

        bool IsPvPBattle { get { return BattleManager.battleMode == BattleManager.BattleMode.Pvp; } }
        bool IsNormalBattle { get { return BattleManager.battleMode == BattleManager.BattleMode.Normal; } }
        /// <summary>
        /// True while an action queue is being animated; Update does not act on new network state
        /// during that time.
        /// </summary>
        bool IsProcessingBattleSequence { get; set; }

        /// <summary>
        /// False until the first coin-flip turn, which plays the toss animation instead of a plain
        /// flip.
        /// </summary>
        bool battleStarted;

        /// <summary>
        /// Counts assigned player slots. The result is true when every slot is filled, or when the
        /// filled count equals the number of living player characters. Example: 3 slots with 2
        /// characters alive gives true after 2 picks.
        /// </summary>
        bool AllPlayerUnitsAssigned
        {
            get
            {
                int numPlayerUnitsAssigned = GetNumberOfAssignedUnits(playerUnits);
                if (numPlayerUnitsAssigned == playerUnits.Length || numPlayerUnitsAssigned == BattleManager.GetNumberOfAliveCharacters(Const.Team.Player))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// True only when commands exist, the opponent team has a command list, and that list's
        /// GetLastNonAnimationCommand returns null. A missing opponent list gives false.
        /// </summary>
        bool IsCoinFlipTurn
        {
            get
            {
                BattleCommandList oppCommands;
                if (PubnubBB2.PubnubManager.HasCommands &&
                    PubnubBB2.PubnubManager.battleState.commands.TryGetValue(BattleManager.opponentTeamName, out oppCommands) &&
                    oppCommands.GetLastNonAnimationCommand() == null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Finds the first assigned player unit holding the same character as the button and passes
        /// it to DeselectUnit, which only acts in normal battles. A null button does nothing.
        /// </summary>
        public void OnDeselectButtonClick(BattleSelectorButton battleSelectorButton)
        {
            if (battleSelectorButton != null)
            {
                foreach (BattleUnit battleUnit in playerUnits)
                {
                    if (battleUnit.IsAssigned() && battleSelectorButton.GetBattleCharacter().Equals(battleUnit.GetBattleCharacter()))
                    {
                        DeselectUnit(battleUnit);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Replays the stored formation through the tap handler with skills off. Each call fills
        /// the first empty slot, so slot order is reproduced only when all slots start empty.
        /// No-unit entries fail the range check and are skipped.
        /// </summary>
        public void SendSameFormation()
        {
            foreach (int buttonIndex in playerUnitSelection)
            {
                if (buttonIndex >= 0 && buttonIndex < selectorButtons.Length)
                {
                    HandlePlayerSelectedCharacter(selectorButtons[buttonIndex], false);
                }
            }
        }

        /// <summary>
        /// Turns the coin display on only for PvP, reads the PvP timer from master data, sizes the
        /// formation buffer, and starts the asynchronous startup and the battle music.
        /// </summary>
        void Start()
        {
            if (IsNormalBattle)
            {
                opponentBattleSelector.transform.localPosition += new Vector3(0, 1000, 0);
                coinHandler.gameObject.SetActive(false);
            }
            else
            {
                coinHandler.gameObject.SetActive(true);
            }

            assetBundleContainer = GetComponent<AssetBundleContainer>();
            masterData = ModelManager.Instance.Get<ThriftMasterData.MasterData>();

            // One entry per player slot, so SendFormationData can write by slot index.
            playerUnitSelection = new int[playerUnits.Length];

            // Every entry is checked, so a repeated key leaves the last value. float.Parse throws
            // if that value is not a number.
            foreach (var kv in ModelManager.Instance.Get<ThriftMasterData.MasterData>().KeyValue)
            {
                if (kv.Key == PvpTimerMasterDataKey)
                {
                    pvpBattleTimer = float.Parse(kv.Value);
                }
            }

            StartLoading(BeginStartupSequence());

            Singleton<SoundManager>.Instance.PlayMusic(SoundManager.BGM.Battle);
        }

        /// <summary>
        /// OnEnable and OnDisable attach and detach the same two handlers, so a disabled controller
        /// stops reacting to the selector toggle and to PubNub client errors.
        /// </summary>
        void OnEnable()
        {
            battleSelector.OnToggleCommanderDetails += HandleToggleCommanderDetails;
            PubnubBB2.PubnubManager.SubscribeDefaultErrorHandler(DefaultPubnubClientErrorHandler);
        }

        void OnDisable()
        {
            battleSelector.OnToggleCommanderDetails -= HandleToggleCommanderDetails;
            PubnubBB2.PubnubManager.UnsubscribeDefaultErrorHandler(DefaultPubnubClientErrorHandler);
        }

        /// <summary>
        /// The PubNub unsubscribe runs on a thread-pool thread, off Unity's main thread. The
        /// blocker, the battle UI and the transition are destroyed explicitly here along with the
        /// controller.
        /// </summary>
        void OnDestroy()
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                PubnubBB2.PubnubManager.Unsubscribe();
            });
            Destroy(blocker.gameObject);
            Destroy(battleUI);
            if (emTransition != null)
            {
                Destroy(emTransition.gameObject);
            }
        }

        /// <summary>
        /// Acts only when no action queue is animating and no scene transition is running. Each
        /// handled state is reset to Empty before acting, so the next frame doesn't start the same
        /// work again.
        /// </summary>
        void Update()
        {
            if (!IsProcessingBattleSequence && !SceneTransitionManager.IsTransitioning())
            {
                switch (PubnubBB2.PubnubManager.pubnubState)
                {
                    case PubnubBB2.PubnubManager.PubnubState.NextRound:
                        PubnubBB2.PubnubManager.pubnubState = PubnubBB2.PubnubManager.PubnubState.Empty;
                        StartCoroutine(UpdateSyncWithGameState());
                        break;
                    // End of game takes the same sync path as a new round; the early-end-game
                    // check inside UpdateSyncWithGameState decides what follows.
                    case PubnubBB2.PubnubManager.PubnubState.EndGame:
                        PubnubBB2.PubnubManager.pubnubState = PubnubBB2.PubnubManager.PubnubState.Empty;
                        StartCoroutine(UpdateSyncWithGameState());
                        break;
                    case PubnubBB2.PubnubManager.PubnubState.Abandon:
                        PubnubBB2.PubnubManager.pubnubState = PubnubBB2.PubnubManager.PubnubState.Empty;
                        ShowPvpAbandonPopup();
                        break;
                    default:
                        break;
                }
            }
        }

        // wrapped in coroutine since hideaffinityrival is called before other show units have completed
        IEnumerator HideAllAffinityAdvantage()
        {
            yield return new WaitForSeconds(WaitBeforeHideAffinityAdvantage);
            // Both sides are cleared, including empty slots; hiding a marker on a slot that shows
            // none is part of this loop.
            foreach (BattleUnit unit in playerUnits)
            {
                unit.HideAffinityAdvantage();
            }
            foreach (BattleUnit unit in opponentUnits)
            {
                unit.HideAffinityAdvantage();
            }
        }

        /// <summary>
        /// Order matters. Input is blocked first, the battle is initialized if needed, and the
        /// scene is set up from its characters. Animations and the background bundle are registered
        /// before a single wait for all bundles. Only after that wait are the background and round
        /// 1 created and the pre-transition step started.
        /// </summary>
        IEnumerator BeginStartupSequence()
        {
            BlockInput(true);
            if (!BattleManager.BattleInitialized())
            {
                yield return StartCoroutine(BattleManager.InitBattle());
            }

            SetupScene();

            BattleManager.LoadCharacterAnimations(assetBundleContainer);

            //Load Background
            var bgPath = AssetPath.GetBattleBackgroundAssetPath(GetBackgroundId());
            // The "background" key registered here is the same key LoadBackground uses to fetch
            // the instance.
            assetBundleContainer.RegisterBundle<GameObject>("background", bgPath);

            yield return StartCoroutine(assetBundleContainer.WaitForBundles());

            LoadBackground();
            StartRound();

            StartCoroutine(StartPreTransitionSequence());
        }

        /// <summary>
        /// Normal battles use the background id of the current stage from master data. PvP picks
        /// uniformly from all background ids; Random.Range with int bounds excludes the upper
        /// bound, so every index is valid, but an empty list would fail on indexing.
        /// </summary>
        string GetBackgroundId()
        {
            if (IsNormalBattle)
            {
                var currentStageId = ModelManager.Instance.Get<GamerCurrentStage>().StageId;

                return masterData.Stage[currentStageId].BattleBgImageId;
            }
            else
            {
                List<string> backgroundIds = BBUtils.GetAllBattleBackgroundIds();
                int index = UnityEngine.Random.Range(0, backgroundIds.Count);
                return backgroundIds[index];
            }
        }

        /// <summary>
        /// PvP shows the wait message and sends the ready message, and input stays blocked until a
        /// state sync unblocks it. Normal battles move in and reveal each living opponent, then
        /// unblock input. The transition effect plays in both modes.
        /// </summary>
        IEnumerator StartPreTransitionSequence()
        {
            if (IsPvPBattle)
            {
                timer.ShowWaitMessage();
                yield return StartCoroutine(BattleManager.SendPvpReadyMessage(BattleScenePvpBadRequestErrorHandler));
            }
            else
            {
                foreach (BattleUnit unit in opponentUnits)
                {
                    if (unit.GetBattleCharacter() != null && !unit.GetBattleCharacter().IsDead())
                    {
                        StartCoroutine(unit.MoveIn(null));
                        StartCoroutine(unit.ShowFullCharacter());
                    }
                }

                BlockInput(false);
            }

            emTransition.Play();
        }

        /// <summary>
        /// The instance is parented to the controller at zero local offset and unit scale. When the
        /// container returns null, an error is logged and the scene continues with no background.
        /// </summary>
        void LoadBackground()
        {
            var background = assetBundleContainer.GetInstance<GameObject>("background");
            if (background == null)
            {
                Debug.LogError("AssetBundleContainer unable to get background");
                return;
            }

            background.transform.parent = transform;
            background.transform.localPosition = Vector3.zero;
            background.transform.localScale = Vector3.one;

            background.SetActive(true);
        }

        #region Setup

        /// <summary>
        /// Buttons are set up before opponents are placed. In normal battles opponents fill their
        /// slots up front, while PvP opponents arrive later through sync. Tapping a placed player
        /// unit deselects it.
        /// </summary>
        void SetupScene()
        {
            SetupPlayerSelectorButtons();
            SetupOpponentSelectorButtons();

            if (IsNormalBattle)
            {
                AssignNormalBattleOpponents();
            }

            foreach (BattleUnit unit in playerUnits)
            {
                unit.SetOnClick(DeselectUnit);
            }
        }

        /// <summary>
        /// Binds each button to the player character at the same index with both tap actions; a
        /// button with no character is hidden.
        /// </summary>
        void SetupPlayerSelectorButtons()
        {
            for (int i = 0; i < selectorButtons.Length; i++)
            {
                BattleCharacter battleCharacter = BattleManager.GetBattleCharacterAt(Const.Team.Player, i);
                selectorButtons[i].SetSelectAction(HandlePlayerSelectedCharacter);
                selectorButtons[i].SetOnDeselectClickAction(OnDeselectButtonClick);

                if (battleCharacter != null)
                {
                    selectorButtons[i].SetBattleCharacter(battleCharacter);
                }
                else
                {
                    selectorButtons[i].SetActive(false);
                }
            }
        }

        void SetupOpponentSelectorButtons()
        {
            for (int i = 0; i < opponentSelectorButtons.Length; i++)
            {
                // The component is disabled and no select action is set, so opponent buttons only
                // display characters.
                opponentSelectorButtons[i].enabled = false;
                BattleCharacter battleCharacter = BattleManager.GetBattleCharacterAt(Const.Team.Enemy, i);
                if (battleCharacter != null)
                {
                    opponentSelectorButtons[i].SetBattleCharacter(battleCharacter);
                }
                else
                {
                    opponentSelectorButtons[i].SetActive(false);
                }
            }
        }

        void AssignNormalBattleOpponents()
        {
            for (int i = 0; i < opponentUnits.Length; i++)
            {
                BattleCharacter battleCharacter = BattleManager.GetBattleCharacterAt(Const.Team.Enemy, i);
                if (battleCharacter != null)
                {
                    // A normal-battle opponent is set to use its skill exactly when its skill
                    // cooldown is zero.
                    opponentUnits[i].AssignUnit(battleCharacter, battleCharacter.SkillCooldown == 0);
                }
            }
        }

        #endregion

        #region Selection

        /// <summary>
        /// Ignored while the blocker is active. In PvP it records that the player chose, so the
        /// timeout will not send an idle action, and it marks the pick as player-made so it gets
        /// sent.
        /// </summary>
        void HandlePlayerSelectedCharacter(BattleSelectorButton button, bool useSkill)
        {
            if (!blocker.gameObject.activeSelf)
            {
                playerPvpSelected = IsPvPBattle;
                SelectCharacter(button, useSkill, null, true);
            }
        }

        /// <summary>
        /// Fills the first empty player slot with the button's character and branches by mode.
        /// onComplete is only invoked from the move-in callbacks of those branches, so when all
        /// slots are full only the button display changes.
        /// </summary>
        void SelectCharacter(BattleSelectorButton button, bool useSkill, System.Action onComplete, bool playerMadeSelection = false)
        {
            button.Show(battleSelector.Expanded);
            BattleUnit unassignedUnit = GetFirstUnassignedPlayerUnit();
            if (unassignedUnit)
            {
                unassignedUnit.AssignUnit(button.GetBattleCharacter(), useSkill);
                StartCoroutine(unassignedUnit.ShowFullCharacter());

                if (IsNormalBattle)
                {
                    SelectNormalCharacter(unassignedUnit, onComplete);
                }
                else if (IsPvPBattle)
                {
                    SelectPvpCharacter(button, unassignedUnit, onComplete, playerMadeSelection);
                }
            }
        }

        /// <summary>
        /// The opponent facing the slot is found by index. On the final pick, input is blocked as
        /// an animation and the formation is sent from the move-in callback; earlier picks only
        /// show affinity and play its sound.
        /// </summary>
        void SelectNormalCharacter(BattleUnit unit, System.Action onComplete)
        {
            sameSelectionButton.gameObject.SetActive(false);
            int unitIndex = GetBattleUnitIndex(playerUnits, unit);
            BattleUnit opponent = null;
            if (unitIndex >= 0)
            {
                opponent = opponentUnits[unitIndex];
            }

            if (AllPlayerUnitsAssigned)
            {
                BlockInput(true, true);
                StartCoroutine(unit.MoveIn(() =>
                {
                    MoveInCallback(unit, opponent, true, true, true);
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                }));
            }
            else
            {
                StartCoroutine(unit.MoveIn(() =>
                {
                    MoveInCallback(unit, opponent, true, true, false);
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                }));
            }
        }

        /// <summary>
        /// Stops the countdown and waits for the other side. For a player-team button, input is
        /// blocked, and the pick is sent only when the player made it; picks replayed from server
        /// state are not sent again. The opponent is passed as null, so the advantage stays Normal
        /// and only the same-affinity sound plays.
        /// </summary>
        void SelectPvpCharacter(BattleSelectorButton button, BattleUnit unit, System.Action onComplete, bool playerMadeSelection)
        {
            timer.StopCountDown();
            timer.ShowWaitMessage();

            if (button.team == Const.Team.Player)
            {
                BlockInput(true, true);
                if (playerMadeSelection)
                {
                    SendPvpSelectionData(unit);
                }
            }

            StartCoroutine(unit.MoveIn(() =>
            {
                MoveInCallback(unit, null, false, true, false);
                if (onComplete != null)
                {
                    onComplete();
                }
            }));
        }

        /// <summary>
        /// Fills the first empty opponent slot, hides its button, and finds the player unit facing
        /// it by index. When both are alive, advantage markers are shown on both without sound or
        /// sending. If no opponent slot is empty, nothing happens.
        /// </summary>
        IEnumerator OnOpponentSelectCharacter(BattleSelectorButton button, bool useSkill)
        {
            BattleUnit opponent = GetFirstUnassignedOpponentUnit();
            if (opponent)
            {
                opponent.AssignUnit(button.GetBattleCharacter(), useSkill);
                button.Show(false);

                BattleUnit playerUnit = null;
                int unitIndex = GetBattleUnitIndex(opponentUnits, opponent);
                if (unitIndex >= 0)
                {
                    playerUnit = playerUnits[unitIndex];
                }

                StartCoroutine(opponent.ShowFullCharacter());
                yield return StartCoroutine(opponent.MoveIn(() =>
                {
                    MoveInCallback(playerUnit, opponent, true, false, false);
                }));
            }

            yield return 0;
        }

        /// <summary>
        /// Both advantages default to Normal and are only computed when both units exist and are
        /// alive. Example: a Strong result for the player shows Strong on the player unit, shows
        /// the reverse result on the opponent, and plays the advantage sound. The formation is sent
        /// only when sendData is set.
        /// </summary>
        void MoveInCallback(BattleUnit playerUnit, BattleUnit opponentUnit, bool showAffinityAdvantage, bool playSound, bool sendData)
        {
            Const.AffinityAdvantage playerAdvantage = Const.AffinityAdvantage.Normal;
            Const.AffinityAdvantage opponentAdvantage = Const.AffinityAdvantage.Normal;
            if (playerUnit != null && !playerUnit.IsDead() && opponentUnit != null && !opponentUnit.IsDead())
            {
                playerAdvantage = BBUtils.GetAffinityAdvantage(playerUnit.GetBattleCharacter().affinity, opponentUnit.GetBattleCharacter().affinity);
                opponentAdvantage = BBUtils.GetAffinityAdvantage(opponentUnit.GetBattleCharacter().affinity, playerUnit.GetBattleCharacter().affinity);

                if (showAffinityAdvantage)
                {
                    StartCoroutine(playerUnit.ShowAffinityAdvantage(playerAdvantage));
                    StartCoroutine(opponentUnit.ShowAffinityAdvantage(opponentAdvantage));
                }
            }

            if (playSound)
            {
                PlayAffinityAdvantageSound(playerAdvantage);
            }

            if (sendData)
            {
                SendFormationData();
            }
        }

        /// <summary>
        /// Only acts in normal battles. It hides the markers on the unit and on the opponent facing
        /// it, moves the unit out and unassigns it, then resets the selector button found through
        /// the character's index for the unit's team.
        /// </summary>
        void DeselectUnit(BattleUnit unit)
        {
            if (BattleManager.battleMode == BattleManager.BattleMode.Normal && unit != null)
            {
                int buttonIndex = BattleManager.GetBattleCharacterIndex(unit.team, unit.GetBattleCharacter());
                BattleUnit opponentUnit = null;
                int unitIndex = GetBattleUnitIndex(playerUnits, unit);

                if (unitIndex >= 0)
                {
                    opponentUnit = opponentUnits[unitIndex];
                }

                unit.HideAffinityAdvantage();
                if (opponentUnit != null)
                {
                    opponentUnit.HideAffinityAdvantage();
                }

                StartCoroutine(unit.MoveOut());
                unit.UnassignUnit();

                if (buttonIndex > -1 && buttonIndex < selectorButtons.Length)
                {
                    selectorButtons[buttonIndex].DeselectCharacter();
                }
            }
        }

        #endregion

        #region Round Management

        /// <summary>
        /// Round number, starting at 0 and incremented by StartRound, so the first round adds the
        /// tutorial condition "turn_1".
        /// </summary>
        int round;

        void StartRound()
        {
            round++;
            Singleton<TutorialController>.Instance.AddCondition("turn_" + round);
        }

        /// <summary>
        /// Resets every player button and unit for new picks. PvP also clears the opponent side and
        /// announces the round, while normal battles simply unblock input.
        /// </summary>
        void NewRound()
        {
            StartRound();

            affinityChar.SetActive(true);

            foreach (BattleSelectorButton button in selectorButtons)
            {
                button.Reset();
            }

            foreach (BattleUnit unit in playerUnits)
            {
                unit.Reset();
            }

            if (IsPvPBattle)
            {
                PvpNewRound();
            }
            else
            {
                BlockInput(false);
            }
        }

        /// <summary>
        /// Sends an animation-round pick carrying no unit (the no-unit value and no skill) at the
        /// start of each new PvP round.
        /// </summary>
        void PvpNewRound()
        {
            coinHandler.gameObject.SetActive(true);

            foreach (BattleUnit unit in opponentUnits)
            {
                unit.Reset();
            }

            foreach (BattleSelectorButton button in opponentSelectorButtons)
            {
                button.Reset();
            }

            SendPvpSelectionData(null, true);
        }

        #endregion

        #region Battle Skill

        IEnumerator PlaySkillCutin(BattleCharacter character, ThriftMasterData.ActiveSkill skill, Const.Team team)
        {
            yield return StartCoroutine(EventCutinManager.ShowBattleSkillCutin(character.characterId, skill.Name, team));
        }

        #endregion

        #region Battle Attack Loop

        /// <summary>
        /// Each action waits for its animation when it is a skill, when the next action belongs to
        /// the other team, or when it is the last action. Otherwise it starts and the loop only
        /// pauses nextActorDelay. Example: player skill, player attack, player attack, enemy
        /// attack. The first waits as a skill; the second overlaps after 0.5s; the third waits
        /// because the enemy acts next; the fourth waits as the last.
        /// </summary>
        IEnumerator ProcessBattleSequence(BattleActionResponse response)
        {
            // Set before any yield so Update can't start another sync while this sequence is
            // running.
            IsProcessingBattleSequence = true; //in case of multiple update emitions

            StartCoroutine(HideAllAffinityAdvantage());

            affinityChar.SetActive(false);
            BattleAction[] battleSequence = response.GetActionQueue();
            string currentActorTeam = string.Empty;
            for (int i = 0; i < battleSequence.Length; i++)
            {
                bool waitForAnimation = false;
                BattleAction action = battleSequence[i];
                currentActorTeam = action.actorTeam;

                if (action.action == BattleActionSkill)
                {
                    waitForAnimation = true;
                }
                else if (i+1 < battleSequence.Length)
                {
                    BattleAction nextAction = battleSequence[i + 1];
                    if (nextAction.actorTeam != currentActorTeam)
                    {
                        waitForAnimation = true;
                    }
                }
                else
                {
                    waitForAnimation = true;
                }

                if (waitForAnimation)
                {
                    yield return StartCoroutine(ProcessAction(action));
                }
                else
                {
                    StartCoroutine(ProcessAction(action));
                    yield return new WaitForSeconds(nextActorDelay);
                }
            }

            // The outcome is read only after every action has played, and the win, loss or
            // next-round handling runs before the flag is cleared.
            BattleManager.BattleProgress progress = BattleManager.GetBattleProgress();
            StageEvent[] events = response.GetEvents();

            if (progress == BattleManager.BattleProgress.PlayerWin)
            {
                yield return StartCoroutine(HandleWin(events));
            }
            else if (progress == BattleManager.BattleProgress.OpponentWin)
            {
                yield return StartCoroutine(HandleLose());
            }
            else
            {
                yield return StartCoroutine(HandleOngoingBattle());
            }

            IsProcessingBattleSequence = false;
        }

        /// <summary>
        /// When the Retreat feature is disabled the next battle starts without asking. Otherwise
        /// "yes" unblocks input and continues, and "no" returns to the stage scene.
        /// </summary>
        void ShowNextBattlePopup()
        {
            if (!TutorialFeatureDisabler.GetFeatureEnabled("Retreat"))
            {
                NextBattle();
                return;
            }

            var popup = StandardPopupDataModel.NoYes("PRESS ON!", "There are more enemies to fight. Continue to the next battle?", () =>
            {
                BlockInput(false);
                NextBattle();
            }, () =>
            {
                GoBackToStage();
            });

            PopupManager.Show(popup);
        }

        /// <summary>
        /// BattleManager is reset before the battle scene is pushed again, so the next scene starts
        /// from fresh battle data.
        /// </summary>
        void NextBattle()
        {
            BattleManager.Reset();
            SceneTransitionManager.PushToScene(SceneRegistry.Scene.BattleScene);
        }

        /// <summary>
        /// Writes each slot's character index (the no-unit value when missing) into
        /// playerUnitSelection and its skill flag as 1 or 0. Example: slots holding characters 0
        /// and 2 with the second using a skill, plus an empty slot, give "0,2,99" and "0,1,0".
        /// </summary>
        void SendFormationData()
        {
            int[] attackSelection = new int[playerUnits.Length];
            for (int i = 0; i < playerUnits.Length; i++)
            {
                int selectIndex = BattleManager.GetBattleCharacterIndex(Const.Team.Player, playerUnits[i].GetBattleCharacter());
                if (selectIndex == -1)
                {
                    selectIndex = CmdNoUnitToSelect;
                }
                int skillInt = 0;
                if (playerUnits[i].IsUsingSkill())
                {
                    skillInt = 1;
                }
                playerUnitSelection[i] = selectIndex;
                attackSelection[i] = skillInt;
            }

            // Only the first three slots are formatted into the comma-separated strings.
            string attackSelectionStr = string.Format("{0},{1},{2}", playerUnitSelection[0], playerUnitSelection[1], playerUnitSelection[2]);
            string skillSelectionStr = string.Format("{0},{1},{2}", attackSelection[0], attackSelection[1], attackSelection[2]);

            // The response from the battle request goes straight into the action-queue playback.
            StartCoroutine(BattleManager.GetBattleData(attackSelectionStr, skillSelectionStr, delegate(BattleActionResponse battleActionResponse)
            {
                StartCoroutine(ProcessBattleSequence(battleActionResponse));
            }));
        }

        /// <summary>
        /// Sends the current turn from the game state, the selected character's index (the no-unit
        /// value when there is no unit or it isn't found), and the skill flag as 1 or 0.
        /// </summary>
        void SendPvpSelectionData(BattleUnit selectedUnit, bool animationRound = false)
        {
            int turn = PubnubBB2.PubnubManager.gameState.turn;
            int selectIndex = CmdNoUnitToSelect;
            int skillInt = 0;

            if (selectedUnit != null)
            {
                selectIndex = BattleManager.GetBattleCharacterIndex(Const.Team.Player, selectedUnit.GetBattleCharacter());
                if (selectIndex == -1)
                {
                    selectIndex = CmdNoUnitToSelect;
                }
                if (selectedUnit.IsUsingSkill())
                {
                    skillInt = 1;
                }
            }

            StartCoroutine(BattleManager.SendPvpAction(turn, selectIndex, skillInt, animationRound, BattleScenePvpBadRequestErrorHandler));
        }

        /// <summary>
        /// The coin flip, player replay and opponent replay run strictly in that order, and each
        /// finishes before the next. Then exactly one branch is taken: animate the round, send a
        /// no-unit pick once all player slots are filled, handle an early end, or restart the timer
        /// and unblock input when this isn't a coin-flip turn.
        /// </summary>
        IEnumerator UpdateSyncWithGameState()
        {
            playerPvpSelected = false;

            yield return StartCoroutine(SyncCoinFlipWithGameState());
            yield return StartCoroutine(SyncPlayerWithGameState());
            yield return StartCoroutine(SyncOpponentWithGameState());

            // The animation flag is cleared before the queue is played, so the same round is not
            // animated twice.
            if (PubnubBB2.PubnubManager.animationRound)
            {
                timer.StopCountDown();
                PubnubBB2.PubnubManager.animationRound = false;
                coinHandler.gameObject.SetActive(false);
                StartCoroutine(ProcessBattleSequence(BattleManager.GetBattleActionResponse()));
            }
            else if (AllPlayerUnitsAssigned)
            {
                SendPvpSelectionData(null);
            }
            else if (PubnubBB2.PubnubManager.IsEarlyEndGame)
            {
                BlockInput(true);
                yield return StartCoroutine(HandleEarlyEndGame());
            }
            else if (!IsCoinFlipTurn)
            {
                StartPvpSelectedTimer();
                BlockInput(false);
            }

            yield return null;
        }

        /// <summary>
        /// Only on a coin-flip turn. The first one in the battle plays the toss and later ones play
        /// a flip, both using whether this side attacks first. It then starts the timer and
        /// unblocks input.
        /// </summary>
        IEnumerator SyncCoinFlipWithGameState()
        {
            if (IsCoinFlipTurn)
            {
                if (!battleStarted)
                {
                    battleStarted = true;
                    yield return StartCoroutine(coinHandler.PlayTossAnimation(PubnubBB2.PubnubManager.battleState.isFirstAttacker()));
                }
                else
                {
                    yield return StartCoroutine(coinHandler.Flip(PubnubBB2.PubnubManager.battleState.isFirstAttacker()));
                }
                StartPvpSelectedTimer();
                BlockInput(false);
            }
        }

        /// <summary>
        /// Acts only when the server lists more non-animation player commands this round than slots
        /// filled here, meaning a pick was made that isn't shown yet. That pick is replayed without
        /// resending, and the button is marked selected.
        /// </summary>
        IEnumerator SyncPlayerWithGameState()
        {
            BattleCommandList playerCommands;
            if (PubnubBB2.PubnubManager.HasCommands &&
                PubnubBB2.PubnubManager.battleState.commands.TryGetValue(BattleManager.playerTeamName, out playerCommands) &&
                NumberOfNonAnimationTurnsThisRound(playerCommands.commandList) > GetNumberOfAssignedUnits(playerUnits))
            {
                BattleCommand lastPlayerCommand = PubnubBB2.PubnubManager.battleState.commands[BattleManager.playerTeamName].GetLastNonAnimationCommand();
                if (lastPlayerCommand != null && lastPlayerCommand.cmd != CmdNoUnitToSelect)
                {
                    // The coroutine polls this flag every frame until the move-in callback clears
                    // it, so the opponent replay never starts before the player's pick has landed.
                    bool wait = true;
                    SelectCharacter(selectorButtons[lastPlayerCommand.cmd], lastPlayerCommand.IsSkillUsed, () =>
                    {
                        selectorButtons[lastPlayerCommand.cmd].SelectCharacter(lastPlayerCommand.IsSkillUsed);
                        wait = false;
                    });
                    while (wait)
                    {
                        yield return null;
                    }
                }
            }
        }

        /// <summary>
        /// Same rule for the opponent side. The command value is bounds-checked against the
        /// opponent buttons before use, so the no-unit value is ignored here.
        /// </summary>
        IEnumerator SyncOpponentWithGameState()
        {
            BattleCommandList opponentCommands;
            if (PubnubBB2.PubnubManager.HasCommands &&
                PubnubBB2.PubnubManager.battleState.commands.TryGetValue(BattleManager.opponentTeamName, out opponentCommands) &&
                NumberOfNonAnimationTurnsThisRound(opponentCommands.commandList) > GetNumberOfAssignedUnits(opponentUnits))
            {
                BattleCommand lastOpponentCommand = PubnubBB2.PubnubManager.battleState.commands[BattleManager.opponentTeamName].GetLastNonAnimationCommand();

                if(lastOpponentCommand != null) {
                    int opponentSelectIndex = lastOpponentCommand.cmd;
                    if (opponentSelectIndex >= 0 && opponentSelectIndex < opponentSelectorButtons.Length &&
                        opponentSelectorButtons[opponentSelectIndex] != null)
                    {
                        yield return StartCoroutine(OnOpponentSelectCharacter(opponentSelectorButtons[opponentSelectIndex], lastOpponentCommand.IsSkillUsed));
                    }
                }
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Counts slots whose unit reports being assigned; an empty array gives 0.
        /// </summary>
        int GetNumberOfAssignedUnits(BattleUnit[] units)
        {
            int numAssigned = 0;
            foreach (BattleUnit unit in units)
            {
                if (unit.IsAssigned())
                {
                    numAssigned++;
                }
            }
            return numAssigned;
        }

        BattleUnit GetFirstUnassignedPlayerUnit()
        {
            return GetBattleUnit(playerUnits, null, false);
        }

        BattleUnit GetFirstUnassignedOpponentUnit()
        {
            return GetBattleUnit(opponentUnits, null, false);
        }

        BattleUnit GetAssignedUnit(Const.Team team, BattleCharacter battleCharacter)
        {
            if (team == Const.Team.Player)
            {
                return GetBattleUnit(playerUnits, battleCharacter);
            }
            if (team == Const.Team.Enemy)
            {
                return GetBattleUnit(opponentUnits, battleCharacter);
            }
            return null;
        }

        int GetBattleUnitIndex(BattleUnit[] units, BattleUnit unit)
        {
            for (int i = 0; i < units.Length; i++)
            {
                if (units[i] == unit)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the first unit whose character matches and whose assigned state equals the flag.
        /// With a null character and false, this finds the first empty slot; it returns null when
        /// nothing matches.
        /// </summary>
        BattleUnit GetBattleUnit(BattleUnit[] units, BattleCharacter battleCharacter, bool assigned = true)
        {
            foreach (BattleUnit unit in units)
            {
                if (unit.GetBattleCharacter() == battleCharacter && unit.IsAssigned() == assigned)
                {
                    return unit;
                }
            }
            return null;
        }

        /// <summary>
        /// Maps a team name and slot index to a unit; an unknown team name or an out-of-range index
        /// gives null.
        /// </summary>
        BattleUnit GetBattleUnitByTeamAndIndex(string teamName, int index)
        {
            if (teamName == BattleManager.GetTeamName(Const.Team.Player) && index >= 0 && index < playerUnits.Length)
            {
                return playerUnits[index];
            }
            else if (teamName == BattleManager.GetTeamName(Const.Team.Enemy) && index >= 0 && index < opponentUnits.Length)
            {
                return opponentUnits[index];
            }
            return null;
        }

        BattleCharacter GetBattleCharacterByTeamAndIndex(string teamName, int index)
        {
            if (teamName == BattleManager.GetTeamName(Const.Team.Player))
            {
                return BattleManager.GetBattleCharacterAt(Const.Team.Player, index);
            }
            else if (teamName == BattleManager.GetTeamName(Const.Team.Enemy))
            {
                return BattleManager.GetBattleCharacterAt(Const.Team.Enemy, index);
            }
            return null;
        }

        #endregion

        #region Attack Processing

        /// <summary>
        /// Returns at once when the actor is dead. The skill id is looked up in master data. When
        /// no skill is found, the soldiers step forward and affinity-based normal prefabs are used;
        /// otherwise the skill cut-in plays first. After the actor's attack animation, the hits
        /// play one stage at a time.
        /// </summary>
        IEnumerator ProcessAction(BattleAction action)
        {
            BattleUnit actor = GetBattleUnitByTeamAndIndex(action.actorTeam, action.index);
            if (actor.IsDead())
            {
                yield break;
            }

            actor.SetUseSkill(action.action == BattleActionSkill);

            ThriftMasterData.ActiveSkill skill = null;
            GameObject attackPrefab = null;
            GameObject attackEffectPrefab = null;
            var actorAffinity = actor.GetBattleCharacter().affinity;

            var skillAttack = masterData.ActiveSkill.TryGetValue(action.skillId, out skill);
            if (!skillAttack)
            {
                yield return StartCoroutine(actor.MoveSoldiersForward());
                attackPrefab = GetNormalAttackPrefab(actorAffinity);
                attackEffectPrefab = GetNormalAttackEffectPrefab(actorAffinity);
            }
            else
            {
                yield return StartCoroutine(PlaySkillCutin(actor.GetBattleCharacter(), skill, actor.team));
            }

            yield return StartCoroutine(actor.Attack(skill));

            // Each entry of effects is one hit stage, and empty stages are skipped. For skills,
            // stage i takes animation and effect ids from position i of the skill's lists; when a
            // list is shorter, the prefab from the previous stage stays in use.
            for (int i = 0; i < action.effects.Length; i++)
            {
                bool lastAction = i == action.effects.Length - 1;
                BattleActionEffect[] effects = action.effects[i];
                if (effects.Length == 0)
                {
                    continue;
                }

                if (skillAttack && i < skill.AnimationId.Count)
                {
                    int animationId = skill.AnimationId.ElementAt(i);
                    attackPrefab = GetSkillPrefab(animationId, actorAffinity);
                }

                if (skillAttack && i < skill.EffectId.Count)
                {
                    int effectId = skill.EffectId.ElementAt(i);
                    attackEffectPrefab = GetSkillEffectPrefab(effectId, actorAffinity);
                }

                BattleParticleHandler handler = null;
                BattleParticleHandler effectHandler = null;

                if (attackPrefab != null)
                {
                    handler = attackPrefab.GetComponent<BattleParticleHandler>();
                }
                if (attackEffectPrefab != null)
                {
                    effectHandler = attackEffectPrefab.GetComponent<BattleParticleHandler>();
                }

                // A hit counts as a group hit only when its attack handler's destination is a
                // group node; a missing handler makes it single-target.
                bool groupAnimation = false;

                if (handler != null)
                {
                    if (handler.to == BattleParticleHandler.Parent.TargetGroup ||
                       handler.to == BattleParticleHandler.Parent.AttackerGroup)
                    {
                        groupAnimation = true;
                    }
                }

                if (groupAnimation)
                {
                    yield return StartCoroutine(HandleGroupAnimation(attackPrefab, attackEffectPrefab, skill, handler, effectHandler, actor, effects, lastAction));
                }
                else
                {
                    // Within a single-target stage all hits start together, and only the last one
                    // is awaited before moving on.
                    for (int j = 0; j < effects.Length; j++)
                    {
                        BattleActionEffect effect = effects[j];
                        if (j == effects.Length - 1)
                        {
                            yield return StartCoroutine(HandleSingleAnimation(attackPrefab, attackEffectPrefab, skill, handler, effectHandler, actor, effect, lastAction));
                        }
                        else
                        {
                            StartCoroutine(HandleSingleAnimation(attackPrefab, attackEffectPrefab, skill, handler, effectHandler, actor, effect, lastAction));
                        }
                    }
                }

                // Stages are spaced 0.2s apart. After the final stage there is a further 0.4s
                // pause before the soldiers return.
                if (!lastAction)
                {
                    yield return new WaitForSeconds(0.2f);
                }
            }

            yield return new WaitForSeconds(0.4f);
            yield return StartCoroutine(actor.MoveSoldiersBack());
        }

        /// <summary>
        /// One attack particle travels between the group nodes and is awaited, together with its
        /// damage delay. Then each living target gets its hit effect and damage; only the final
        /// target of the final stage is awaited.
        /// </summary>
        IEnumerator HandleGroupAnimation(GameObject attackPrefab, GameObject attackEffectPrefab, ThriftMasterData.ActiveSkill skill,
                                         BattleParticleHandler handler, BattleParticleHandler effectHandler, BattleUnit attacker, BattleActionEffect[] effects, bool lastAction)
        {

            if (attackPrefab != null && handler != null)
            {
                GameObject startNode = GetParticleNode(handler.from, attacker, null);
                GameObject endNode = GetParticleNode(handler.to, attacker, null);
                yield return StartCoroutine(HandleSkillParticle(attackPrefab, handler, startNode, endNode));
                yield return new WaitForSeconds(handler.damageDelay);
            }

            for (int i = 0; i < effects.Length; i++)
            {
                BattleActionEffect effect = effects[i];

                BattleUnit target = GetBattleUnitByTeamAndIndex(effect.target, effect.index);
                if (target.IsDead())
                {
                    continue;
                }

                if (attackEffectPrefab != null && effectHandler != null)
                {
                    GameObject effectStartNode = GetParticleNode(effectHandler.from, target, target);
                    GameObject effectEndNode = GetParticleNode(effectHandler.to, target, target);
                    StartCoroutine(HandleSkillParticle(attackEffectPrefab, effectHandler, effectStartNode, effectEndNode));
                }

                int damage = effect.damage;

                if (lastAction && i == effects.Length - 1)
                {
                    yield return StartCoroutine(target.TakeDamage(attacker, damage, skill, effect.newBuff));
                }
                else
                {
                    StartCoroutine(target.TakeDamage(attacker, damage, skill, effect.newBuff));
                }
            }
        }

        /// <summary>
        /// Dead targets are skipped. The attack particle runs from attacker to target and is
        /// awaited with its damage delay. The hit effect plays on the target without waiting, and
        /// damage is awaited only when this is the final stage.
        /// </summary>
        IEnumerator HandleSingleAnimation(GameObject attackPrefab, GameObject attackEffectPrefab, ThriftMasterData.ActiveSkill skill,
                                          BattleParticleHandler handler, BattleParticleHandler effectHandler, BattleUnit attacker, BattleActionEffect effect, bool lastAction)
        {
            BattleUnit target = GetBattleUnitByTeamAndIndex(effect.target, effect.index);
            if (target.IsDead())
            {
                yield break;
            }

            if (attackPrefab != null && handler != null)
            {
                GameObject startNode = GetParticleNode(handler.from, attacker, target);
                GameObject endNode = GetParticleNode(handler.to, attacker, target);
                yield return StartCoroutine(HandleSkillParticle(attackPrefab, handler, startNode, endNode));
                yield return new WaitForSeconds(handler.damageDelay);
            }
            if (attackEffectPrefab != null && effectHandler != null)
            {
                GameObject effectStartNode = GetParticleNode(effectHandler.from, target, target);
                GameObject effectEndNode = GetParticleNode(effectHandler.to, target, target);
                StartCoroutine(HandleSkillParticle(attackEffectPrefab, effectHandler, effectStartNode, effectEndNode));
            }

            int damage = effect.damage;

            if (lastAction)
            {
                yield return StartCoroutine(target.TakeDamage(attacker, damage, skill, effect.newBuff));
            }
            else
            {
                StartCoroutine(target.TakeDamage(attacker, damage, skill, effect.newBuff));
            }
        }

        /// <summary>
        /// Returns at once if any node, prefab or handler is missing. Otherwise it creates
        /// handler.loop copies under the start node with the handler's offset and scale, optionally
        /// aiming them at the end node and randomizing their position and rotation. Moving copies
        /// are awaited; looping systems stop emitting and are destroyed after destroyDelay. Copies
        /// are 0.1s apart.
        /// </summary>
        IEnumerator HandleSkillParticle(GameObject attackPrefab, BattleParticleHandler handler, GameObject startNode, GameObject endNode)
        {
            if (startNode == null || endNode == null || attackPrefab == null || handler == null)
            {
                yield break;
            }

            int loop = handler.loop;
            for (int i = 0; i < loop; i++)
            {
                GameObject particle = (GameObject)Instantiate(attackPrefab);
                particle.transform.parent = startNode.transform;
                particle.transform.localPosition = handler.position;
                particle.transform.localScale = handler.scale;

                if (handler.needToRotate)
                {
                    float angle = CalculateYRotation(startNode.transform.position, endNode.transform.position);
                    particle.transform.Rotate(0, angle, 0, Space.World);
                }

                if (handler.randomPosition)
                {
                    float xOffset = UnityEngine.Random.Range(-handler.randomXOffset, handler.randomXOffset);
                    float zOffset = UnityEngine.Random.Range(-handler.randomZOffset, handler.randomZOffset);
                    // The random offset replaces handler.position instead of adding to it.
                    particle.transform.localPosition = new Vector3(0 + xOffset, 0, 0 + zOffset);
                }

                if (handler.randomRotation)
                {
                    float yRotation = UnityEngine.Random.Range(-handler.randomYRotation, handler.randomYRotation);
                    particle.transform.Rotate(0, yRotation, 0);
                }

                particle.SetActive(true);

                if (handler.needToMove)
                {
                    yield return StartCoroutine(MoveObjectWorldPos(particle, endNode.transform.position, handler.moveDuration));
                }

                ParticleSystem system = particle.GetComponent<ParticleSystem>();
                if (system != null && system.loop)
                {
                    system.enableEmission = false;
                    StartCoroutine(WaitAndDestroy(particle, handler.destroyDelay));
                }

                if (loop > 1 && i < (loop - 1))
                {
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }

        /// <summary>
        /// Lerps from the starting world position by elapsed time over duration. Vector3.Lerp
        /// clamps the fraction to 1, so the last frame lands exactly on the target. A duration of
        /// zero or less skips the loop and leaves the object where it is.
        /// </summary>
        IEnumerator MoveObjectWorldPos(GameObject obj, Vector3 worldPos, float duration)
        {
            Vector3 startPosition = obj.transform.position;
            float timeElapsed = 0;
            float fraction = 0;
            while (timeElapsed < duration)
            {
                timeElapsed += Time.deltaTime;
                fraction = timeElapsed / duration;
                obj.transform.position = Vector3.Lerp(startPosition, worldPos, fraction);

                yield return null;
            }
        }

        /// <summary>
        /// Yaw in degrees for facing from orig to target in the XZ plane. Example: a target
        /// straight along +x gives 90 - 0 = 90, and a target straight along +z gives 90 - 90 = 0.
        /// </summary>
        float CalculateYRotation(Vector3 orig, Vector3 target)
        {
            return 90 - Mathf.Atan2(target.z - orig.z, target.x - orig.x) * Mathf.Rad2Deg;
        }

        IEnumerator WaitAndDestroy(GameObject obj, float wait)
        {
            yield return new WaitForSeconds(wait);
            Destroy(obj);
        }

        /// <summary>
        /// Attacker and Target return the unit's own node when that unit is given. Group parents
        /// choose a side from the attacker's team, with TargetGroup picking the opposite side. Any
        /// other parent returns null.
        /// </summary>
        GameObject GetParticleNode(BattleParticleHandler.Parent parent, BattleUnit attacker, BattleUnit defender)
        {
            GameObject particleNode = null;

            switch (parent)
            {
                case BattleParticleHandler.Parent.Attacker:
                    if (attacker != null)
                    {
                        particleNode = attacker.GetParticleNode();
                    }
                    break;
                case BattleParticleHandler.Parent.Target:
                    if (defender != null)
                    {
                        particleNode = defender.GetParticleNode();
                    }
                    break;
                case BattleParticleHandler.Parent.AttackerGroup:
                    if (attacker.team == Const.Team.Player)
                    {
                        particleNode = playerGroupAttackNode;
                    }
                    else
                    {
                        particleNode = opponentGroupAttackNode;
                    }
                    break;
                case BattleParticleHandler.Parent.TargetGroup:
                    if (attacker.team == Const.Team.Player)
                    {
                        particleNode = opponentGroupAttackNode;
                    }
                    else
                    {
                        particleNode = playerGroupAttackNode;
                    }
                    break;
            }

            return particleNode;
        }

        #endregion

        #region End Battle

        /// <summary>
        /// The loss jingle and cut-in run in parallel. Normal battles then go back to the stage
        /// scene; PvP goes to the match-end flow.
        /// </summary>
        IEnumerator HandleLose()
        {
            yield return this.StartCoroutineParallel(new IEnumerator[] {
                Singleton<SoundManager>.Instance.PlayJingle(SoundManager.SoundEffect.BattleLose),
                EventCutinManager.Show(EventCutinManager.EventCutin.BattleLose)
            });

            if (IsNormalBattle)
            {
                GoBackToStage();
                yield return null;
            }
            else
            {
                yield return StartCoroutine(HandlePvpEnd());
            }
        }

        /// <summary>
        /// The jingle plays with a "next" cut-in when more battles remain and a win cut-in
        /// otherwise. Normal battles then run capture, then stage events, then continue or return.
        /// PvP goes to the match-end flow.
        /// </summary>
        IEnumerator HandleWin(StageEvent[] events)
        {
            // Play win jingle over next or win jingle
            if (BattleManager.HasMoreBattle())
            {
                yield return this.StartCoroutineParallel(new IEnumerator[] {
                    Singleton<SoundManager>.Instance.PlayJingle(SoundManager.SoundEffect.BattleWin),
                    EventCutinManager.Show(EventCutinManager.EventCutin.BattleNext)
                });
            }
            else
            {
                yield return this.StartCoroutineParallel(new IEnumerator[] {
                    Singleton<SoundManager>.Instance.PlayJingle(SoundManager.SoundEffect.BattleWin),
                    EventCutinManager.Show(EventCutinManager.EventCutin.BattleWin)
                });
            }

            if (IsNormalBattle)
            {
                yield return StartCoroutine(HandleCapture());

                if (events != null && events.Length > 0)
                {
                    yield return StartCoroutine(BattleManager.HandleEvents(events));
                }

                if (BattleManager.HasMoreBattle())
                {
                    BlockInput(false);
                    NextBattle();
                }
                else
                {
                    GoBackToStage();
                }
            }
            else
            {
                yield return StartCoroutine(HandlePvpEnd());
            }
        }

        /// <summary>
        /// Resets the battle, takes this gamer's result from the battle state using the id as a
        /// string key, refreshes PvP stats from the status request, then opens the match scene with
        /// the result model, or null when no result was found.
        /// </summary>
        IEnumerator HandlePvpEnd()
        {
            BattleManager.Reset();

            PvpResult battleResult = null;

            var gamer = ModelManager.Instance.Get<Gamer>();

            if (PubnubBB2.PubnubManager.battleState.battleResult != null)
            {
                var myId = gamer.Id;
                PubnubBB2.PubnubManager.battleState.battleResult.TryGetValue(myId.ToString(), out battleResult);
            }

            yield return StartCoroutine(BBRequest.Get<SupernovaResponseData<PvpStatusResponse>>("/pvp/status", response =>
            {
                // Update Pvp Status (win / lose amount, score, etc...)
                if (response != null && response.Result != null && response.Result.updatedPvpStats != null)
                {
                    // Stats are replaced only when the response carries updated stats; otherwise
                    // the stored values stay as they were.
                    gamer.Pvp = response.Result.updatedPvpStats;
                }
            }));

            BlockInput(false);

            var pvpSquadModel = SquadSceneModel.PvpSquadModel;
            var model = battleResult != null ? new PvpResultModel(battleResult) : null;
            pvpSquadModel.pvpResultModel = model;

            SceneTransitionManager.PushToScene(SceneRegistry.Scene.PvpMatchScene, pvpSquadModel);
            yield return null;
        }

        /// <summary>
        /// Post-battle effects finish before cooldowns and buffs advance. The same-formation button
        /// is shown only in normal battles with the KeepFighting feature, and it is disabled if any
        /// stored pick now points at a missing or defeated character.
        /// </summary>
        IEnumerator HandleOngoingBattle()
        {
            BattlePostBattleEffect[] postBattleEffects = BattleManager.GetPostBattleEffects();
            if (postBattleEffects != null && postBattleEffects.Length > 0)
            {
                yield return StartCoroutine(HandlePostBattleEffects(postBattleEffects));
            }

            BattleManager.UpdateSkillCoolDown();
            BattleManager.UpdataBuffs();

            bool sameSelectionEnable = true;

            foreach (var index in playerUnitSelection)
            {
                if (index >= 0 && index < selectorButtons.Length)
                {
                    var character = selectorButtons [index].GetBattleCharacter();

                    // The PvP test sits inside the loop, but the button is only shown in normal
                    // battles anyway.
                    if (character == null || character.HPCurrent <= 0 || (!IsNormalBattle))
                    {
                        sameSelectionEnable = false;
                        break;
                    }
                }
            }

            if (IsNormalBattle && TutorialFeatureDisabler.GetFeatureEnabled("KeepFighting"))
            {
                sameSelectionButton.gameObject.SetActive(true);
                sameSelectionButton.isEnabled = sameSelectionEnable;
            }

            NewRound();
            yield return null;
        }

        /// <summary>
        /// All effects start together; the counter is raised before each one starts, so the wait
        /// can't end before every effect has begun. A fixed 0.5s pause follows.
        /// </summary>
        IEnumerator HandlePostBattleEffects(BattlePostBattleEffect[] postBattleEffects)
        {
            for (int i = 0; i < postBattleEffects.Length; i++)
            {
                postEffectCounter++;
                StartCoroutine(HandleSinglePostBattleEffect(postBattleEffects[i]));
            }

            while (postEffectCounter > 0)
            {
                yield return null;
            }

            yield return new WaitForSeconds(0.5f);
            yield return null;
        }

        /// <summary>
        /// Targets are handled in order. A target still placed in a slot gets a particle and damage
        /// that is awaited; a target with no slot just has its HP set to the absolute value from
        /// the effect. The counter is decremented once at the end.
        /// </summary>
        IEnumerator HandleSinglePostBattleEffect(BattlePostBattleEffect postEffect)
        {
            // Display graphics in parallel
            for (int j = 0; j < postEffect.effects.Length; j++)
            {
                BattleActionEffect effect = postEffect.effects[j];
                BattleCharacter target = GetBattleCharacterByTeamAndIndex(effect.target, effect.index);
                if (target != null)
                {
                    BattleUnit unit = target.GetUnitAssignedTo();
                    if (unit != null) // if unit is still in battle
                    {
                        // Effect id 1 with the target's affinity is the default. The two named
                        // buff effects switch to their own fixed ids with no affinity.
                        int effectId = 1; // Default
                        var attackEffectPrefab = GetSkillEffectPrefab(effectId, target.affinity);

                        if (effect.buffEffect == "battle_regen")
                        {
                            attackEffectPrefab = GetSkillEffectPrefab(1010, Const.Affinity.None);
                        }
                        else if (effect.buffEffect == "battle_poison")
                        {
                            attackEffectPrefab = GetSkillEffectPrefab(1009, Const.Affinity.None);
                        }

                        if (attackEffectPrefab != null)
                        {
                            BattleParticleHandler handler = attackEffectPrefab.GetComponent<BattleParticleHandler>();
                            GameObject startNode = GetParticleNode(handler.from, unit, unit);
                            GameObject endNode = GetParticleNode(handler.from, unit, unit);
                            StartCoroutine(HandleSkillParticle(attackEffectPrefab, handler, startNode, endNode));
                        }

                        yield return StartCoroutine(unit.TakeDamage(unit, effect.damage));
                    }
                    else
                    {
                        target.HPCurrent = effect.hpChange.toAbs;
                    }
                }
            }

            postEffectCounter--;
            yield return null;
        }

        /// <summary>
        /// Checks every opponent slot in order. For both successful and failed captures, the unit
        /// moves in and plays the matching capture animation, and each is awaited before the next
        /// slot.
        /// </summary>
        IEnumerator HandleCapture()
        {
            foreach (BattleUnit unit in opponentUnits)
            {
                BattleCharacter character = unit.GetBattleCharacter();

                BattleManager.CaptureState capture = BattleManager.CheckCapture(character);
                if (capture == BattleManager.CaptureState.Success)
                {
                    yield return StartCoroutine(unit.MoveIn(null));
                    yield return StartCoroutine(unit.PlayCaptureAnimation(true));
                }
                else if (capture == BattleManager.CaptureState.Fail)
                {
                    yield return StartCoroutine(unit.MoveIn(null));
                    yield return StartCoroutine(unit.PlayCaptureAnimation(false));
                }
            }
        }

        /// <summary>
        /// Resets the battle and unblocks input before pushing the stage scene.
        /// </summary>
        void GoBackToStage()
        {
            BattleManager.Reset();
            BlockInput(false);
            SceneTransitionManager.PushToScene(SceneRegistry.Scene.StageScene);
        }

        #endregion

        #region Animation Helpers

        /// <summary>
        /// An id of 0 gives the normal attack prefab and -1 gives none. Other ids are looked up by
        /// asset key in the bundle container, falling back to the normal attack prefab when no
        /// instance is found.
        /// </summary>
        GameObject GetSkillPrefab(int animationId, Const.Affinity affinity)
        {
            // -1 means no animation
            if(animationId == 0) // Normal Attack
            {
                return GetNormalAttackPrefab(affinity);
            }
            else if(animationId == -1)
            {
                return null;
            }

            var key = AssetPath.GetAssetKey("skillAnimation", animationId);

            var instance = assetBundleContainer.GetInstance<GameObject>(key);
            if(instance == null)
            {
                return GetNormalAttackPrefab(affinity);
            }

            return instance;
        }

        /// <summary>
        /// Any negative id gives null, 0 gives the normal damage effect, and other ids come from
        /// the bundle container, falling back to the normal damage effect.
        /// </summary>
        GameObject GetSkillEffectPrefab(int effectId, Const.Affinity affinity)
        {
            // -1 means no animation
            if(effectId < 0)
            {
                return null;
            }
            else if(effectId == 0)
            {
                return GetNormalAttackEffectPrefab(affinity);
            }

            var key = AssetPath.GetAssetKey("effectAnimation", effectId);

            var instance = assetBundleContainer.GetInstance<GameObject>(key);
            if(instance == null)
            {
                return GetNormalAttackEffectPrefab(affinity);
            }

            return instance;
        }

        /// <summary>
        /// Affinities not in the switch keep the melee damage path. Resources.Load returning
        /// something that isn't a GameObject gives null through the as cast.
        /// </summary>
        GameObject GetNormalAttackEffectPrefab(Const.Affinity affinity)
        {
            string path = MeleeBattleDamagePath;
            switch(affinity)
            {
                case Const.Affinity.Melee:
                    path = MeleeBattleDamagePath;
                    break;
                case Const.Affinity.Range:
                    path = PierceBattleDamagePath;
                    break;
                case Const.Affinity.Cavalry:
                    path = SmashBattleDamagePath;
                    break;
            }

            GameObject prefab = Resources.Load(path) as GameObject;
            return prefab;
        }

        /// <summary>
        /// Same mapping for attack prefabs: Range uses the arrow path, Cavalry the spear path, and
        /// everything else the melee path.
        /// </summary>
        GameObject GetNormalAttackPrefab(Const.Affinity affinity)
        {
            string path = MeleeAttackPath;
            switch (affinity)
            {
                case Const.Affinity.Melee:
                    path = MeleeAttackPath;
                    break;
                case Const.Affinity.Range:
                    path = ArrowAttackPath;
                    break;
                case Const.Affinity.Cavalry:
                    path = SpearAttackPath;
                    break;
            }

            GameObject prefab = Resources.Load(path) as GameObject;
            return prefab;
        }
        #endregion

        #region Pvp Match

        /// <summary>
        /// Restarts the countdown at pvpBattleTimer. When it reaches zero without a player pick
        /// this round, the timeout runs.
        /// </summary>
        void StartPvpSelectedTimer()
        {
            timer.StartCountDown(pvpBattleTimer);
            timer.SetZeroTrigger(() =>
            {
                if (!playerPvpSelected)
                {
                    PvpSelectTimeout();
                }
            });
        }

        /// <summary>
        /// Acts only while battle progress is still BattleStart. It blocks input and sends an idle
        /// action for the current turn.
        /// </summary>
        void PvpSelectTimeout()
        {
            BattleManager.BattleProgress progress = BattleManager.GetBattleProgress();
            if (progress != BattleManager.BattleProgress.BattleStart)
            {
                return;
            }
            
            BlockInput(true);
            StartCoroutine(BattleManager.SendPvpIdle(PubnubBB2.PubnubManager.gameState.turn, BattleScenePvpBadRequestErrorHandler));
        }

        #endregion

        #region UI Helpers

        /// <summary>
        /// Maps Strong, Normal and Weak to their sound effects; any other value plays nothing.
        /// </summary>
        void PlayAffinityAdvantageSound(Const.AffinityAdvantage advantage)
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
        /// isAnimation is passed through to the blocker together with the on/off flag.
        /// </summary>
        void BlockInput(bool flag, bool isAnimation = false)
        {
            blocker.SetEnable(flag, isAnimation);
        }

        /// <summary>
        /// When expanded, every button is shown. When collapsed, only unselected buttons stay
        /// visible.
        /// </summary>
        void HandleToggleCommanderDetails(bool isExpanded)
        {
            foreach (BattleSelectorButton button in selectorButtons)
            {
                button.Show(isExpanded || !button.Selected);
            }
        }

        /// <summary>
        /// BadRequest opens the match-ending popup; every other error goes to the default handler
        /// with its retry action.
        /// </summary>
        void BattleScenePvpBadRequestErrorHandler(SupernovaError error, Action<MonoBehaviour> retry)
        {
            if (error.StatusCode == StatusCode.BadRequest)
            {
                ShowPvpBadRequestPopup();
            }
            else
            {
                SupernovaRequest.DefaultCoroutineErrorHandler(error, retry);
            }
        }

        /// <summary>
        /// Skipped when the game already ended early or was abandoned, since those paths show their
        /// own popups. Confirming blocks input and ends the match.
        /// </summary>
        void ShowPvpBadRequestPopup()
        {
            if (!PubnubBB2.PubnubManager.IsEarlyEndGame && !PubnubBB2.PubnubManager.IsAbandonedGame)
            {
                PopupManager.Show(StandardPopupDataModel.Ok(DefaultErrorPopupTitle, DefaultErrorPopupMessage, () =>
                {
                    BlockInput(true);
                    StartCoroutine(HandlePvpEnd());
                }));
            }
        }

        void ShowPvpAbandonPopup()
        {
            PopupManager.Show(StandardPopupDataModel.Ok(AbandonTitle, AbandonMessage, () =>
            {
                BlockInput(true);
                StartCoroutine(HandlePvpEnd());
            }));
        }

        /// <summary>
        /// Looks up the player's result first and the opponent's second. An opponent entry that is
        /// not a win counts as a player win. With neither entry, the default error text is shown.
        /// The callback runs when the popup is confirmed.
        /// </summary>
        void ShowEarlyEndGamePopup(System.Action onPopupDismissed = null)
        {
            string title = DefaultErrorPopupTitle;
            string message = DefaultErrorPopupMessage;

            PvpResult result;
            if (PubnubBB2.PubnubManager.battleState.battleResult.TryGetValue (BattleManager.playerTeamName, out result)) {
                if (result.win) {
                    title = ForfeitWinTitle;
                    message = ForfeitWinMessage;
                } else {
                    title = ForfeitLoseTitle;
                    message = ForfeitLoseMessage;
                }
            } else if (PubnubBB2.PubnubManager.battleState.battleResult.TryGetValue (BattleManager.opponentTeamName, out result)) {
                if (result.win) {
                    title = ForfeitLoseTitle;
                    message = ForfeitLoseMessage;
                } else {
                    title = ForfeitWinTitle;
                    message = ForfeitWinMessage;
                }
            }
            PopupManager.Show(StandardPopupDataModel.Ok(title, message, () =>
            {
                if (onPopupDismissed != null)
                {
                    onPopupDismissed();
                }
            }));
        }

        /// <summary>
        /// Polls a flag each frame until the popup's confirm callback clears it.
        /// </summary>
        IEnumerator WaitForEarlyEndGamePopup()
        {
            bool wait = true;
            ShowEarlyEndGamePopup(() =>
            {
                wait = false;
            });
            while (wait)
            {
                yield return null;
            }
        }

        #endregion
        
        #region IN-1238 Network Indicator for animation rounds

        /// <summary>
        /// Counts non-animation commands after the most recent animation command; the count also
        /// resets on the first command. Example: [animation, normal, normal] gives 2, and [normal,
        /// animation, normal] gives 1. An empty list gives 0.
        /// </summary>
        int NumberOfNonAnimationTurnsThisRound(List<BattleCommand> commands)
        {
            int turns = 0;
            BattleCommand lastCommand = null;
            foreach (BattleCommand command in commands)
            {
                if (lastCommand == null || lastCommand.animationRound)
                {
                    turns = 0;
                }

                if (!command.animationRound)
                {
                    ++turns;
                }

                lastCommand = command;
            }
            return turns;
        }

        #endregion

        #region IN-874 Forfeit Convention
        /// <summary>
        /// Waits for the popup first. The result lookup then follows the same order as the popup:
        /// player win leads to the win flow, and an opponent entry that is not a win also leads to
        /// the win flow. With no entry at all, the plain match-end flow runs.
        /// </summary>
        IEnumerator HandleEarlyEndGame()
        {
            yield return StartCoroutine(WaitForEarlyEndGamePopup());

            PvpResult result;
            if (PubnubBB2.PubnubManager.battleState.battleResult.TryGetValue (BattleManager.playerTeamName, out result))
            {
                if (result.win)
                {
                    yield return StartCoroutine(HandleWin(null));
                }
                else
                {
                    yield return StartCoroutine(HandleLose());
                }
            }
            else if (PubnubBB2.PubnubManager.battleState.battleResult.TryGetValue (BattleManager.opponentTeamName, out result))
            {
                if (result.win)
                {
                    yield return StartCoroutine(HandleLose());
                }
                else
                {
                    yield return StartCoroutine(HandleWin(null));
                }
            }
            else
            {
                yield return StartCoroutine(HandlePvpEnd());
            }
        }
        #endregion
        
        #region IN-1329 Fatal Network Connection
        /// <summary>
        /// Any PubNub client error goes to the bad-request popup, which stays silent once the game
        /// has ended early or been abandoned.
        /// </summary>
        void DefaultPubnubClientErrorHandler(PubNubMessaging.Core.PubnubClientError result) {
            ShowPvpBadRequestPopup();
        }
        #endregion
    }
}
