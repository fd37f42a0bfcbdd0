/*
 * Drives the PvP squad screen: it shows the gamer's PvP record, league progress and next-league
 * reward, lets the player swap and edit deck 0, and starts matchmaking. Fight saves any edited
 * deck, runs the energy check, posts /pvp/start and subscribes to the returned Pubnub channel
 * while a matching popup waits. Pubnub messages reach ReceivedResponse through that popup, which
 * either acknowledges presence, reports a failed match, or plays the opponent cutin and pushes the
 * battle scene. While subscribed, portrait, deck and fight clicks are ignored, and leaving the
 * scene unsubscribes unless a battle transition is under way.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Threading;
using BattleScene;
using BridaFen.Supernova.Client;
using BridaFen.SceneTransitionManager;
using EventCutinScene;
using Pathfinding.Serialization.JsonFx;
using PubnubBB2;
using ThriftMasterData;
using ThriftPayload;
using UnityEngine;

namespace BattleScene
{
public class PvpMatchSceneController : SquadSceneController
{
    /// <summary>
    /// Cleared only just before the battle scene is pushed, so the Pubnub subscription survives
    /// into the battle; otherwise OnDestroy drops it.
    /// </summary>
    private bool unsubscribeOnDestroy = true;
    /// <summary>
    /// True while a /pvp/cancel request is in flight. It blocks a second cancel and suppresses the
    /// "unable to find a match" popup when the server's own cancel message arrives.
    /// </summary>
    private bool PlayerRequestedCancel { get; set; }

    protected override SquadSceneModel MakeDefaultModel()
    {
        return SquadSceneModel.PvpSquadModel;
    }

    public UILabel label;

    public UILabel battleWonLabel;
    public UILabel battleLostLabel;
    public UILabel winSteakLabel;
    public UILabel multiplierLabel;
    public UILabel pointRequiredLabel;
    public BBProgressBar progressBar;

    //rewards
    public GameObject rewards;
    public UILabel rewardName;
		public BBItemThumbnail rewardIcon;
	
    private const string GamerAlreadyInBattleErrorName = "GamerAlreadyInBattleError";

    public UILabel energyFullRecover;
    public UILabel energyRecoverTimer;

    private string state;
    private PubnubBattleState battleState;
    private PvpResult pvpResult;
    private IEnumerator hook;
    private bool isBeginTransitionToBattleScene = false;
    /// <summary>
    /// Seconds since the energy timer was last redrawn; Update resets it each time it reaches one
    /// second.
    /// </summary>
    private float timeElapsed = 0f;

    void Start()
    {
        // A result model is present when the scene is entered with the outcome of a PvP battle;
        // its popup is shown further down.
        if (sceneModel != null)
        {
            var squadModel = sceneModel as SquadSceneModel;
            if (squadModel != null && squadModel.pvpResultModel != null)
            {
                pvpResult = squadModel.pvpResultModel.PvpResult;
            }
        }

        PubnubManager.InstantiatePubnub(AppConfig.pubnubPublishKey, AppConfig.pubnubSubscribeKey, AppConfig.pubnubSecretKey);

        Singleton<SoundManager>.Instance.PlayMusic(SoundManager.BGM.Home);

        UpdateScene();

        // Each swap handler takes the first IntParser match in each slot parent's name, minus one,
        // as a zero-based position in deck 0. A name with no match makes int.Parse fail on the
        // empty value.
        foreach (DragAndSwap dragAndSwap in FindObjectsOfType<DragAndSwap>())
        {
            dragAndSwap.OnSwap += (char1, char2) => {
                int deckCharIndex11 = int.Parse(IntParser.Match(char1.transform.parent.name).Groups[0].Value) - 1;
                int deckCharIndex22 = int.Parse(IntParser.Match(char2.transform.parent.name).Groups[0].Value) - 1;
                this.SwapCards(0, deckCharIndex11, 0, deckCharIndex22);

                // The leader skill is refreshed because a swap can move a different character into
                // the first slot of deck 0.
                UpdateHp(this.model);
                UpdateLeaderSkill(this.model);

                Singleton<SoundManager>.Instance.PlaySoundEffect(SoundManager.SoundEffect.SetToDeck);
            };
        }

        if (pvpResult != null)
        {
            var model = new PvpResultsPopupModel(pvpResult);
            PopupManager.Show(model);
        }

        SetPvpInfo();
        // The hook saves the PvP deck when the scene transitions away. SaveDeckStartEnergyBattle
        // replaces it with a new one after an explicit save.
        hook = SaveDeck(Const.DeckType.Pvp);
        SceneTransitionManager.RegisterPreTransitionHook(hook);
        // The energy labels stay hidden until Update first redraws them, about one second later.
        energyRecoverTimer.alpha = 0f;
        energyFullRecover.alpha = 0f;
    }

    void Update()
    {
        timeElapsed += Time.deltaTime;

        // Redraws once per second; resetting to zero instead of subtracting drops any fraction
        // past the second.
        if (timeElapsed >= 1f)
        {
            UpdateEnergyTimer();
            timeElapsed = 0;
        }
    }
    private void UpdateEnergyTimer()
    {
        Gamer gamer = ModelManager.Instance.Get<Gamer>();
        int recoverAt = gamer.Stats.BattleRecoverAt;
        // Despite its name, this holds the current server time in Unix seconds, not a remaining
        // duration.
        int secondsLeft = ServerTime.CurrentServerUnixTime;

        // At or past the recovery time both labels are hidden. Otherwise they show the remainder
        // as hours and minutes: for example, 3725 seconds left gives "01:02".
        if (recoverAt <= secondsLeft)
        {
            energyRecoverTimer.alpha = 0f;
            energyFullRecover.alpha = 0f;
        }
        else
        {
            energyRecoverTimer.alpha = 1f;
            energyFullRecover.alpha = 1f;

            TimeSpan t = TimeSpan.FromSeconds(recoverAt - secondsLeft);
            energyRecoverTimer.text = string.Format("{0:D2}:{1:D2}", t.Hours, t.Minutes);
        }
    }
    void OnDestroy()
    {
        if (unsubscribeOnDestroy)
        {
            // Unsubscribing runs on a thread-pool thread, so OnDestroy returns without waiting for
            // it.
            ThreadPool.QueueUserWorkItem(new WaitCallback(delegate(object state) {
                PubnubManager.Unsubscribe();
            }));
        }
    }

    public void OnPortraitClick()
    {
        if (!PubnubManager.IsSubscribed)
        {
            UIButton button = UIButton.current;
            // The slot index comes from the button's parent name and the deck index from its
            // grandparent's name; both are made zero-based.
            this.model.CharacterIndexSelected = int.Parse(IntParser.Match(button.transform.parent.name).Groups[0].Value) - 1;
            this.model.DeckIndexSelected = int.Parse(IntParser.Match(button.transform.parent.parent.name).Groups[0].Value) - 1;
            SceneTransitionManager.PushToScene(SceneRegistry.Scene.SelectionScene, this.model.Clone, true);
        }
    }

    public override void OnClick()
    {
        if (!PubnubManager.IsSubscribed) {
            base.OnClick();
        }
    }

    private void HandlePvpMatchingCancelled()
    {
        // Ignored once the battle transition has begun or while an earlier cancel is still
        // pending.
        if (!isBeginTransitionToBattleScene && !PlayerRequestedCancel)
        {
            PlayerRequestedCancel = true;
            // Both success and failure clear the flag and unsubscribe. Only success hides and
            // forgets the matching popup; failure goes to PvpCancelBadRequestHandler instead.
            StartCoroutine(BBRequest.Post<SupernovaResponseData<GamerSyncResponse>>("/pvp/cancel", null, delegate(SupernovaResponseData<GamerSyncResponse> response) {
                this.PlayerRequestedCancel = false;

                ThreadPool.QueueUserWorkItem(new WaitCallback(delegate(object state) {
                    PubnubManager.Unsubscribe();
                }));

                if (pvpMatchingPopupDataModel != null) {
                    PopupManager.Hide(pvpMatchingPopupDataModel);
                    pvpMatchingPopupDataModel = null;
                }
            },
                delegate(SupernovaError error, Action<MonoBehaviour> retry) {

                ThreadPool.QueueUserWorkItem(new WaitCallback(delegate(object state) {
                    PubnubManager.Unsubscribe();
                }));

                this.PlayerRequestedCancel = false;
                PvpCancelBadRequestHandler(error, retry);
            }));
        }
    }

    public void OnFightClick()
    {
        if (!PubnubManager.IsSubscribed)
        {
            StartCoroutine(SaveDeckStartEnergyBattle());
        }
    }

    private void ReceivedResponse()
    {
        // Reads the shared Pubnub state and resets it to Empty before acting, so each message is
        // handled once even if this callback runs again.
        switch (PubnubManager.pubnubState) {
            case PubnubManager.PubnubState.AckPresence:
                PubnubManager.pubnubState = PubnubManager.PubnubState.Empty;
                AckPresence();
                break;
            case PubnubManager.PubnubState.CancelMatch:
                PubnubManager.pubnubState = PubnubManager.PubnubState.Empty;
                // A cancel message that follows the player's own cancel request shows no popup.
                if(!PlayerRequestedCancel)
                {
                    ShowUnableToFindMatchPopup();
                }
                break;
            case PubnubManager.PubnubState.StartGame:
                PubnubManager.pubnubState = PubnubManager.PubnubState.Empty;
                StartCoroutine(GoToPvpBattle());
                break;
            default:
                break;
        }
	}

    private void SetPvpInfo()
    {
        Gamer gamer = ModelManager.Instance.Get<Gamer>();
        GamerPvp pvpData = gamer.Pvp;

        int battlesWon = pvpData.TotalBattlesWon;
        int battles = pvpData.TotalBattles;
        int winSteak = pvpData.ConsecutiveBattlesWon;

        int point = pvpData.Lp;
        PvpLeague league = BBUtils.GetLeagueByLP(point);
        // Progress is measured within the current league. For example, a league spanning LP 100 to
        // 199 with 150 LP gives 50/100 and a half-full bar.
        int pointProgress = point - league.StartLP;
        int pointRequired = league.EndLP + 1 - league.StartLP;

        double multiplier = BBUtils.GetWinStreakLPMultiplier(winSteak);

        battleWonLabel.text = battlesWon.ToString();
        battleLostLabel.text = (battles - battlesWon).ToString();
        winSteakLabel.text = winSteak.ToString();
        multiplierLabel.text = "x "+ multiplier.ToString();
        pointRequiredLabel.text = "League Points: " + pointProgress.ToString() + "/" + pointRequired.ToString();
        progressBar.SetValue((float)pointProgress / (float)pointRequired);

        // The LP just past this league's end finds the next league. Its entry reward is shown only
        // when that league starts higher and above zero; otherwise the reward panel is hidden.
        PvpLeague pvpLeague = BBUtils.GetLeagueByLP(league.EndLP + 1);
        var result = pvpLeague.StartLP > league.StartLP && pvpLeague.StartLP > 0;
        if (result)
        {
            SetReward(pvpLeague.EntryReward);
        }
        else {
            rewards.SetActive(false);
        }
    }

    private void SetReward(int rewardId) {
        GamerReward reward = new GamerReward(rewardId);
        // Only the first item of the reward is displayed.
        GamerReward.RewardItem rewardItem = reward.GetRewardItemList()[0];
        rewardName.text = rewardItem.Name + " x " + rewardItem.Quantiy.ToString();
        rewardIcon.LoadThumbnail((Const.ProductType)rewardItem.Type, rewardItem.Id);
    }

    private IEnumerator GoToPvpBattle()
    {
        BattleManager.battleMode = BattleManager.BattleMode.Pvp;

        BattleManager.InitPvpBattle(PubnubManager.battleState);
        // Read before the cutin, which is told whether the opponent is a live player.
        bool isLivePlayer = PubnubManager.battleState.isLivePlayer();

        // If initialization from the Pubnub battle state failed, the scene stays and shows a
        // connection-lost message.
        if(BattleManager.BattleInitialized())
        {
            // Set before the cutin so a cancel pressed during it is ignored.
            isBeginTransitionToBattleScene = true;

			Gamer gamer = ModelManager.Instance.Get<Gamer> ();

			int playerLeader = BattleManager.GetBattleCharacterAt (Const.Team.Player, 0).characterId;
			int opponentLeader = BattleManager.GetBattleCharacterAt (Const.Team.Enemy, 0).characterId;
			int playerLeague = gamer.Pvp.CurrentLeague;
			int opponentLeague = BattleManager.GetOpponentPvpLeague ();
			string playerName = gamer.Nickname;
			string opponentName = BattleManager.GetOpponentNickname ();

			yield return StartCoroutine (EventCutinManager.ShowPvpOpponentFoundCutin (playerLeader, opponentLeader, playerLeague, opponentLeague, playerName, opponentName, isLivePlayer));

            // Cleared right before the push so OnDestroy keeps the subscription for the battle
            // scene.
            this.unsubscribeOnDestroy = false;

            SceneTransitionManager.PushToScene(SceneRegistry.Scene.BattleScene, null, false);
        }
        else
        {
            label.text = "Connection Lost!\n Try Again!";
        }
        yield return null;
    }

    private IEnumerator SaveDeckStartEnergyBattle()
    {
        bool deckSynced = true;
        // These lambdas read energy, required energy and refill cost only when StartEnergyBattle
        // calls them, not when they are created.
        Func<int> getEnergyRemaining = () => ModelManager.Instance.Get<Gamer>().BattleEnergy;
        Func<int> getEnergyRequired = () => int.Parse(KeyValue.GetValue("pvp_battle_energy"));
        Func<int> getRefillCost = () => ModelManager.Instance.Get<MasterData>().Purchase[2].AscCost;
        Action start = () => LookForMatch();
        Action abort = () => { };

        // Only an edited deck is saved first. The pre-transition hook is then replaced with a fresh
        // one so later edits are still saved on leaving.
        if (model.HasChanged)
        {
            deckSynced = false;

            this.model.ShiftDecksLeft();

            yield return StartCoroutine(SaveDeck(Const.DeckType.Pvp));
            SceneTransitionManager.UnregisterPreTransitionHook(hook);
            hook = SaveDeck(Const.DeckType.Pvp);
            SceneTransitionManager.RegisterPreTransitionHook(hook);

            this.model.ResyncDecks();

            deckSynced = true;
        }

        // Stays true when nothing was edited, so the energy check runs straight away. After an
        // edit it runs only once the save coroutine has finished.
        if (deckSynced)
        {
            var startEnergyBattle =
                new StartEnergyBattle(start, "/purchase/pvpEnergy", getEnergyRequired, getEnergyRemaining, getRefillCost, abort);

            startEnergyBattle.Begin(this);
        }
    }

    public void OnDebug()
    {
        var model = new PvpResultsPopupModel(pvpResult);
        PopupManager.Show(model);
    }

    /// <summary>
    /// Response of /pvp/start: client_id names the Pubnub channel to subscribe to, and pvpBattle
    /// reports any battle still unresolved.
    /// </summary>
    private class PvpRegisterResponse : GamerSyncResponse
    {
        [JsonName("client_id")]
        public string channel { get; set; }

        [JsonName("pvpBattle")]
        public PvpBattle pvpBattle { get; set; }
    }

    private void LookForMatch()
    {
        if (!PubnubManager.IsSubscribed)
        {
            PvpStartAndSubscribe();
        }
    }

    private void PvpStartAndSubscribe()
    {
        StartCoroutine(BBRequest.Post<SupernovaResponseData<PvpRegisterResponse>>("/pvp/start", null, 
            delegate(SupernovaResponseData<PvpRegisterResponse> response) {
                // A non-empty CurrentBattle means an earlier battle is still being resolved, so no
                // matchmaking starts. An empty channel starts nothing and shows nothing.
                if (string.IsNullOrEmpty(response.Result.pvpBattle.CurrentBattle))
                {
                    if (!string.IsNullOrEmpty(response.Result.channel))
                    {
                        PubnubManager.PvpSubscribe(response.Result.channel);
                        ShowPvpMatchingPopup();
                    }
                }
                else {
                    ShowGamerAlreadyInBattlePopup();
                }
            }, 
            delegate(SupernovaError error, Action<MonoBehaviour> mono) {
                // Any request error is shown as a failed match, without a retry.
                ShowUnableToFindMatchPopup();
            }));
    }

    private void AckPresence()
    {
        // Tells the server the player is still present; the response is ignored.
        StartCoroutine(BBRequest.Post<SupernovaResponseData<GamerSyncResponse>>("/pvp/present", null, delegate(SupernovaResponseData<GamerSyncResponse> response) {
        }));
    }

    private void UpdateLeaderSkill(SquadSceneModel model)
    { // update leader skill texts
        // Every label is cleared first, then only the first label shows the skill name of deck 0's
        // first character. An empty leader slot (id 0) or a leader without a found skill leaves
        // all labels blank.
        if (leaderSkill.Length > 0)
        {
            foreach (UILabel label in leaderSkill)
            {
                label.text = string.Empty;
            }

            if (model.Decks.Length > 0 && model.Decks[0].CharacterIds[0] != 0)
            {
                Character leader = ModelManager.Instance.Get<MasterData>().Character[model.Decks[0].CharacterIds[0]];
                // This local shadows the leaderSkill label array, which is why the array is
                // reached through this.leaderSkill below.
                LeaderSkill leaderSkill;
                if (leader.LeaderSkillId != 0 && ModelManager.Instance.Get<MasterData>().LeaderSkill.TryGetValue(leader.LeaderSkillId, out leaderSkill))
                {
                    this.leaderSkill[0].text = leaderSkill.Name;
                }
            }
        }
    }

    /// <summary>
    /// Kept so a successful cancel can hide the same popup; null when no matching popup is showing.
    /// </summary>
    private StandardPopupDataModel pvpMatchingPopupDataModel;

    private void ShowPvpMatchingPopup()
    {
        // HandlePvpMatchingCancelled and ReceivedResponse are handed to the popup as callbacks;
        // this is the only place ReceivedResponse is wired up.
        pvpMatchingPopupDataModel = StandardPopupDataModel.Full(null, null, null, HandlePvpMatchingCancelled, null, ReceivedResponse, false);
        pvpMatchingPopupDataModel.scene = SceneRegistry.Scene.PvpMatchingPopupScene;
        PopupManager.Show (pvpMatchingPopupDataModel);
    }

    private void ShowGamerAlreadyInBattlePopup()
    {
        PopupManager.Show(StandardPopupDataModel.Ok("One moment", "Your previous battle is being resolved. Try again in a few minutes."));
    }

    private void ShowUnableToFindMatchPopup()
    {
        PopupManager.Show(StandardPopupDataModel.Ok("Try Again", "We were not able to find a match for you at this time. Please try again."));
    }

    private void PvpCancelBadRequestHandler(SupernovaError error, Action<MonoBehaviour> retry)
    {
        // Errors meeting this condition are dropped with no popup; all others go to the default
        // handler together with the retry action.
        if ((int)error.StatusCode == 400 && error.StatusCode.Equals(GamerAlreadyInBattleErrorName))
        {
        }
        else {
            SupernovaRequest.DefaultCoroutineErrorHandler(error, retry);
        }
    }
}
}
