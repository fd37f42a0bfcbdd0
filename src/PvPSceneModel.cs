/*
 * Sits between a PubNub battle channel and the battle view: HandlePubnubMessage filters incoming
 * messages and queues them, and the update loop drains them one at a time through
 * CheckMessageQueue. That method swaps in the message's battle and game state, builds a
 * BattleActionResponse and raises PvpMessage with the mapped message type. CheckTimeout, also
 * polled, injects a synthetic client-timeout message once no message has arrived for
 * timeoutDuration seconds after StartPvp. End-game, abandon-game and client-timeout messages stamp
 * the end time, unsubscribe and destroy the tracker and empty the queue, so later messages are not
 * processed. Emotion messages bypass the queue and go straight to the opponent emotion event.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using BridaFen.Common;
using BridaFen.Supernova.Client;
using BattleCommand = BattleScene.BattleCommand;

/// <summary>
/// PVPのシーン内におけるModelの処理を行います。<br>
/// 主にPUBNUBのイベント処理と、通信処理の中間を担う。
/// </summary>
public partial class PvPSceneModel : BattleBaseModel
{
    /// <summary>
    /// PVPの通信メッセージタイプ
    /// </summary>
    public enum PvPMessageType
    {
        /// <summary>
        /// Sent to the view when a dequeued message's event name matches no case in
        /// CheckMessageQueue.
        /// </summary>
        Invalid = 0,    
        NextRound,      //! ターン進行メッセージ送信
        Abandon,        //! 放棄終了
        NormalEnd,      //! バトル終了通常
        ClientTimeOut,  //! クライアントのタイムアウト
        NextBattle,     //! バトル進行
        TimeoutEnd,     //! バトル終了タイムアウト
        Cheat,          //! バトル終了不正
		Forfeit,        //! バトル終了切断による敵勝利
    }

    /// <summary>
    /// Changed only through SetPvpState: Running records the start time once, while Ended and
    /// TimeOut record the end time and tear down the tracker.
    /// </summary>
    private enum PvPState
    {
        NotStarted,     //! 始まっていない
        Running,        //! PVP進行中
        Ended,          //! PVP終了
        TimeOut,        //! タイムアウト
    }

    /// <summary>
    /// Returned by GetPlayerWin; Unknown when battleResult has an entry for neither team name.
    /// </summary>
    public enum PvPWin
    {
        Player,
        Opponent,
        Unknown,
    }

    /// <summary>
    /// ターンが進んだ事をViewに知らせるデリゲート
    /// </summary>
    public Action<PvPMessageType> PvpMessage;

    /// <summary>
    /// 感情エモーション再生（プレイヤ）
    /// </summary>
    public event Action<int> PlayerEmotionChange;

    /// <summary>
    /// 感情エモーション再生（対戦相手）
    /// </summary>
    public event Action<int> OpponentEmotionChange;

    /// <summary>
    /// PVPバトルターン数
    /// </summary>
    private const int TURN_MARKER_BATTLE_MULTIPLIER = 1000;

    /// <summary>
    /// Public and assigned by other classes; inside this class only ShouldCallPVPReady reads it,
    /// comparing it against 1.
    /// </summary>
    public int BattleNumber;
    /// <summary>
    /// Seconds of silence allowed since the last received message before IsTimeout reports true; 90
    /// is the fallback passed to the master-data lookup of pvp_timeout in the constructor.
    /// </summary>
    private int timeoutDuration = 90;

    /// <summary>
    /// Stays false until StartPvp, and CheckTimeout clears it after injecting its timeout message,
    /// so at most one timeout message is injected per start.
    /// </summary>
    private bool timeoutCheckEnabled = false;
    private PvPState pvpState = PvPState.NotStarted;
    /// <summary>
    /// -1 means not yet recorded; SetPvpState writes each timestamp at most once, and MatchLength
    /// returns -1 while either is unset.
    /// </summary>
    private int battleStartTimestamp = -1;
    private int battleEndTimestamp = -1;
    /// <summary>
    /// Highest battle and turn pair accepted so far; HandlePubnubMessage drops any message whose
    /// TurnMarker is not strictly greater, and SetBattleRoundData resets the turn to 0 for a new
    /// battle.
    /// </summary>
    private int lastProcessedBattle = 0;
    private int lastProcessedTurn = 0;
    /// <summary>
    /// Server Unix time of the most recent received message; it is also set at construction, so the
    /// timeout window is counted from then until the first message arrives.
    /// </summary>
    private int lastMessageTime = 0;
    private PubnubDetectDelay pubnubDetectDelay = new PubnubDetectDelay("BATTLE");
    /// <summary>
    /// Filled by HandlePubnubMessage and CheckTimeout, drained one message per CheckMessageQueue
    /// call, and emptied whenever an end state is set.
    /// </summary>
    private Queue<PubnubBattleMessage> messageQueue = new Queue<PubnubBattleMessage>();
    #region 初期化
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="tracker">通信トラッカー</param>
    /// <param name="battleState">バトル情報</param>
    /// <param name="gameState">ゲーム進行情報</param>
    /// <param name="matchupType">PVPのタイプ</param>
    /// <param name="battleType">バトルの仕様</param>
    /// <param name="rankType">バトルのランク仕様</param>
    public PvPSceneModel(PubnubTracker<PubnubBattleMessage> tracker, PubnubBattleState battleState, PubnubGameState gameState, int pvpTier, Const.PvpMatchupType matchupType, Const.PvpBattleType battleType, Const.PvpRankType rankType, EventStatus.Event evt)
    {
        this.pubnubTracker = tracker;
        // DestroyPubnubTracker removes this subscription when the battle ends.
        this.pubnubTracker.OnMessage += this.HandlePubnubMessage;

        this.pubnubDetectDelay.SetChannel(pubnubTracker.GetChannel());
        this.BattleState = battleState;
        this.GameState = gameState;
        // Snapshots the initial states as JSON before any dequeued message replaces BattleState
        // and GameState.
        this.OriginalBattleStateJSON = JsonConvert.SerializeObject(this.BattleState);
        this.OriginalGameStateJSON = JsonConvert.SerializeObject(this.GameState);
        this.PvpTier = pvpTier;
        this.PvpMatchupType = matchupType;
        this.PvpBattleType = battleType;
        this.PvpRankType = rankType;
        this.CurrentEvent = evt;

        this.timeoutDuration = ThriftMasterData.KeyValue.GetIntValue("pvp_timeout", this.timeoutDuration);

        lastMessageTime = ServerTime.CurrentServerUnixTime;
    }
    #endregion

    #region プロパティ
    public int PvpTier { get; private set; }

    public Const.PvpMatchupType PvpMatchupType { get; private set; }

    public Const.PvpBattleType PvpBattleType { get; private set; }

    public Const.PvpRankType PvpRankType { get; private set; }

    public PubnubBattleState BattleState { get; private set; }

    public PubnubGameState GameState { get; private set; }

    public string OriginalBattleStateJSON { get; private set; }

    public string OriginalGameStateJSON { get; private set; }

    public bool IsEarlyEndGame
    {
        get
        {
            // True for every end reason other than complete, so it also covers timeout, forfeit
            // and cheat; false before any response exists.
            return this.battleActionResponse != null && this.battleActionResponse.endReason != "complete";
        }
    }

    public bool IsTimeoutEndGame
    {
        get
        {
            return this.battleActionResponse != null && this.battleActionResponse.endReason == "timeout";
        }
    }

    /// <summary>
    /// 投了でゲームが終了したかどうか
    /// </summary>
    public bool IsForfeitEndGame
    {
        get
        {
            return this.battleActionResponse != null && this.battleActionResponse.endReason == "forfeit";
        }
    }

    public bool IsCheatEndGame
    {
        get
        {
            return this.battleActionResponse != null && this.battleActionResponse.endReason == "cheat";
        }
    }

    /// <summary>
    /// ゲームが放棄終了したかどうか
    /// </summary>
    public bool IsAbandonedGame
    {
        get
        {
            return this.BattleState != null && this.GameState.IsAbandonPhase;
        }
    }

    /// <summary>
    /// コマンドが存在するか。
    /// </summary>
    public bool HasCommands
    {
        get
        {
            return this.BattleState.commands != null && this.BattleState.commands.Count > 0;
        }
    }

    /// <summary>
    /// メッセージキューが存在するかどうか
    /// </summary>
    public bool IsMessageQueued
    {
        get
        {
            return this.messageQueue.Count > 0;
        }
    }

    public EventStatus.Event CurrentEvent { get; private set; }

    public PubnubTracker<PubnubBattleMessage> pubnubTracker { get; private set; }

    #endregion

    #region ラウンドシステム処理

    /// <summary>
    /// 次のラウンドをセットします
    /// </summary>
    /// <param name="battle"></param>
    /// <param name="previousBattleWinners"></param>
    public void SetBattleRoundData(int battle, List<string> previousBattleWinners)
    {
        // Starting a battle resets the turn to 0, so the next message only has to beat battle *
        // 1000; for battle 2 the marker becomes 2000, and battle 2 turn 1 (2001) is accepted.
        this.lastProcessedBattle = battle;
        this.lastProcessedTurn = 0;
        //現在バトルをセット
        this.GameState.battle = battle;
        this.BattleState.state.battleWinners = previousBattleWinners;

        foreach (var deck in this.BattleState.state.decks.Values)
        {
            // Each deck receives battle - 1, so battle 2 passes 1; what that argument selects is
            // decided inside SwapDecks.
            deck.SwapDecks(battle - 1);
        }
    }
    #endregion


    /// <summary>
    /// Currently timed out
    /// </summary>
    private bool IsTimeout
    {
        get
        {
            // Check time since last pubnub message
            int elapsed = ServerTime.CurrentServerUnixTime - this.lastMessageTime;
            // Measures only the time since the last received message, not since the start; with
            // the default 90, a gap of 91 seconds counts as timed out and exactly 90 does not.
            return elapsed > this.timeoutDuration;
        }
    }

    /// <summary>
    /// バトル進行中かどうか
    /// </summary>
    public bool IsPvpRunning
    {
        get
        {
            return this.pubnubTracker != null && this.pvpState == PvPState.Running;
        }
    }

    /// <summary>
    /// バトルが終了したかどうか
    /// </summary>
    public bool IsPvpEnded
    {
        get
        {
            return this.pvpState == PvPState.Ended || this.pvpState == PvPState.TimeOut;
        }
    }

    /// <summary>
    /// バトル開始時間を取得
    /// </summary>
    public int BattleStartTime
    {
        get
        {
            return this.battleStartTimestamp;
        }
    }

    /// <summary>
    /// バトル終了時間を取得
    /// </summary>
    public int BattleEndTime
    {
        get
        {
            return this.battleEndTimestamp;
        }
    }

    /// <summary>
    /// カットイン戦計測計算
    /// </summary>
    public int MatchLength
    {
        get
        {
            // Stays -1 until both timestamps exist; for example, a start of 1000 and an end of
            // 1450 give 450 seconds.
            if (this.BattleStartTime == -1 || this.BattleEndTime == -1)
            {
                return -1;
            }

            return this.BattleEndTime - this.BattleStartTime;
        }
    }

    /// <summary>
    /// PVP_READYを呼ぶべきかどうか
    /// </summary>
    public bool ShouldCallPVPReady
    {
        get
        {
            // Never do the call on battle 1
            return this.BattleNumber > 1;
        }
    }

    /// <summary>
    /// PVPを開始します
    /// </summary>
    public void StartPvp()
    {
        // The start time is set only on the first switch to Running, because SetPvpState writes it
        // only while it is still -1.
        this.SetPvpState(PvPState.Running);
        this.timeoutCheckEnabled = true;
    }

    public override Dictionary<int, float> GetRaceMatchBoosts()
    {
        // イベントV2
        ThriftMasterData.EventPvpBoost evtBoost = this.GetEventPvpBoosts();

        // Stays empty when there is no current event or no boost entry for it, so callers then get
        // no race boosts.
        Dictionary<int, float> dic = new Dictionary<int, float>();

        if (evtBoost != null)
        {
            List<RaceMatchBonus> bonusList = evtBoost.GetBonuses();

            foreach (RaceMatchBonus raceMatchBonus in bonusList)
            {
                // Dictionary.Add throws if two bonuses name the same race.
                dic.Add(raceMatchBonus.Race, (float)raceMatchBonus.Bonus);
            }
        }

        return dic;
    }

    public override List<int> GetMatchingRaces()
    {
        // イベントV2
        ThriftMasterData.EventPvpBoost evtBoost = this.GetEventPvpBoosts();

        List<int> list = new List<int>();
        if (evtBoost != null)
        {
            List<RaceMatchBonus> bonusList = evtBoost.GetBonuses();

            foreach (RaceMatchBonus raceMatchBonus in bonusList)
            {
                list.Add(raceMatchBonus.Race);
            }
        }

        return list;
    }

    /// <summary>
    /// イベント官僚ボーナスを取得します
    /// </summary>
    /// <returns></returns>
    private ThriftMasterData.EventPvpBoost GetEventPvpBoosts()
    {
        ThriftMasterData.EventPvpBoost evtBoost = null;

        if (this.CurrentEvent != null)
        {
            // The boost is looked up by event id and this model's tier; evtBoost stays null when
            // no event is set.
            evtBoost = ThriftMasterData.EventPvpBoost.GetBoost(this.CurrentEvent.Id, this.PvpTier);
        }

        return evtBoost;
    }

    /// <summary>
    /// アニメーションしないコマンドだけ数える.
    /// コマンドが 有限状態機械 で出来ていて、 end-round でそれぞれが end-round の num を返す
    /// というつもりで構築していたが、串刺しで先読みできる構造ではなかったため、
    /// 数えあげられるところを数えあげるアプローチにした.
    /// </summary>
    public static int NumberOfNonAnimationTurnsThisRound(List<BattleCommand> commands)
    {
        // Returns the trailing run of non-animation commands. The counter resets at the first
        // command and on each command that follows an animation command. For example, flags
        // [false, true, false, false] give 2, and [false, false, true] also give 2 because the
        // reset comes only on the command after an animation; an empty list gives 0.
        var round = 0;
        BattleCommand last = null;
        foreach (var cmd in commands)
        {
            if (last == null || last.animationRound)
            {
                round = 0;
            }
            if (!cmd.animationRound)
            {
                round++;
            }
            last = cmd;
        }
        return round;
    }

    public void SetPlayerEmotion(int emotion)
    {
        // Raises the event only when a handler is subscribed; PvpEmotionController subscribes to
        // it and calls this after posting the player's choice.
        if (this.PlayerEmotionChange != null)
        {
            this.PlayerEmotionChange(emotion);
        }
    }

    public void SetOpponentEmotion(int emotion)
    {
        if (this.OpponentEmotionChange != null)
        {
            this.OpponentEmotionChange(emotion);
        }
    }

    /// <summary>
    /// PubNubメッセージ受信
    /// エンキュー処理
    /// </summary>
    /// <param name="channel"></param>
    /// <param name="message"></param>
    private void HandlePubnubMessage(String channel, PubnubBattleMessage message)
    {
        // Refreshed before any other check, so even messages dropped below, with unknown event
        // names or stale turns, reset the timeout window.
        this.lastMessageTime = ServerTime.CurrentServerUnixTime;

        // Turn number?
        var turn = message.gameState == null ? -1 : message.gameState.turn;
        // -1 fills battle and turn in the log when the message carries no game state.
        var battle = message.gameState == null ? -1 : message.gameState.battle;

        // Jira Api-51 Monitoring how many times pubnub receives broadcast msg
        Log.Info("[Pvp] Received Message: {0} battle: {1} turn: {2}", message.eventName, battle, turn);

        // delay計測
        this.pubnubDetectDelay.DetectDelay();

        if (this.IsTimeout)
        {
            Log.Warning("Timed out already!");
            return;
        }

        var breadcrumbData = new Dictionary<string, object>
        {
            { "name", message.eventName },
            { "channel", channel }
        };
        if (message.battleState != null)
        {
            breadcrumbData.Add("isLivePlayer", message.battleState.isLivePlayer());
            breadcrumbData.Add("isFirstAttacker", message.battleState.isFirstAttacker());
            breadcrumbData.Add("opponentId", message.battleState.OpponentId);
            breadcrumbData.Add("turn", message.gameState.turn);
        }
        Reporting.ReportPvpBreadcrumb("PubnubReceive", breadcrumbData);

        // Only these event names go further; anything else is logged and dropped before the turn
        // check.
        var eventNames = new[] { "next-round", "next-battle", "end-game", "abandon-game", "client-timeout", "emotion" };
        if (!eventNames.ContainsItem(message.eventName))
        {
            Log.Info("[Pvp] Cannot handle this message. eventName={0} message={1}", message.eventName, message.ToString());
            return;
        }

        // エモーション
        if (message.eventName == "emotion")
        {
            // Emotion messages skip the turn check and the queue, and leave lastProcessedBattle
            // and lastProcessedTurn unchanged.
            SetOpponentEmotion(message.emotion);
            return;
        }

        // Drops replayed and out-of-order messages. With battle 2 turn 5 already accepted (2005),
        // a message for battle 2 turn 5 or for battle 1 turn 9 (1009) is ignored, while battle 3
        // turn 0 (3000) is accepted.
        if (TurnMarker(message.gameState.battle, message.gameState.turn) <= TurnMarker(this.lastProcessedBattle, this.lastProcessedTurn))
        {
            Log.Warning("[Pvp] Invalid turn, ignoring. battle={0} turn={1} eventName={2} message={3}", message.gameState.battle, message.gameState.turn, message.eventName, message.ToString());
            return;
        }

        this.lastProcessedBattle = message.gameState.battle;
        this.lastProcessedTurn = message.gameState.turn;

        this.messageQueue.Enqueue(message);
    }


    private static int TurnMarker(int battle, int turn)
    {
        // Packs battle and turn into one ordered number, for example battle 3 turn 12 gives 3012;
        // the order holds only while turns stay below 1000.
        return battle * TURN_MARKER_BATTLE_MULTIPLIER + turn;
    }

    /// <summary>
    /// Call this regularly on update loops to check if we have timed out.
    /// If so, send out the timeout message.
    /// </summary>
    public void CheckTimeout()
    {
        // Does nothing before StartPvp or after a timeout message has already been injected.
        if (!this.timeoutCheckEnabled)
        {
            return;
        }

        if (this.IsTimeout)
        {
            Log.Warning("Client Timeout!");
            this.timeoutCheckEnabled = false;

            // Fake a pubnub message with event "client-timeout"
            var message = new PubnubBattleMessage();
            // The synthetic message carries the current states, so CheckMessageQueue, which copies
            // states from each message, leaves BattleState and GameState as they were.
            message.eventName = "client-timeout";
            message.battleState = this.BattleState;
            message.gameState = this.GameState;

            // Clear the message queue to force a timeout no matter what (in case random garbage is waiting to process
            this.messageQueue.Clear();
            // Clearing first makes this timeout the next message dequeued, ahead of anything that
            // was waiting.
            this.messageQueue.Enqueue(message);
        }
    }

    /// <summary>
    /// Call this regularly on update loops to check if we have messages we can process.
    /// If so, process it, fire up the onMessage callbacks etc.
    /// </summary>
    public void CheckMessageQueue()
    {
        if (this.messageQueue.Count == 0)
        {
            return;
        }

        // Takes one message per call, so a backlog drains over several update ticks.
        PubnubBattleMessage message = this.messageQueue.Dequeue();

        // Replace battle states and actions
        this.BattleState = message.battleState;
        this.GameState = message.gameState;

        // jira api-65のためのログ
        Log.Info("[Pvp]: TurnProgressed {0}", message.eventName);

        var dic = new Dictionary<string, object>();
        dic.Add("eventName", message.eventName);
        dic.Add("turn", message.gameState.turn);
        if (this.BattleState.battleData != null)
        {
            dic.Add("unitsUpdate", BattleState.battleData.unitsUpdate);
        }
        Reporting.ReportPvpBreadcrumb("PvpMessage",dic);

        // The response is rebuilt from the new battleData before the switch, because the end-game
        // case reads its end reason through IsTimeoutEndGame, IsCheatEndGame and IsForfeitEndGame.
        this.SetBattleActionResponse(new BattleActionResponse(this.BattleState.battleData));

        // Defaults to invalid event type
        var msgType = PvPMessageType.Invalid;

        // Match event type
        switch (message.eventName)
        {
            case "next-round":
                msgType = PvPMessageType.NextRound;
                break;
            case "next-battle":
                msgType = PvPMessageType.NextBattle;
                break;
            case "end-game":
                // Checked in the order timeout, cheat, forfeit; any other end reason, including
                // complete, maps to NormalEnd.
                if (this.IsTimeoutEndGame)
                {
                    msgType = PvPMessageType.TimeoutEnd;
                }
                else if (this.IsCheatEndGame)
                {
                    msgType = PvPMessageType.Cheat;
                }
                else if (this.IsForfeitEndGame)
                {
                    msgType = PvPMessageType.Forfeit;
                }
                else
                {
                    msgType = PvPMessageType.NormalEnd;
                }
                // SetPvpState clears the queue and destroys the tracker here, so nothing after
                // this message is processed.
                this.SetPvpState(PvPState.Ended);
                break;
            case "abandon-game":
                msgType = PvPMessageType.Abandon;
                this.SetPvpState(PvPState.Ended);
                break;
            case "client-timeout":
                msgType = PvPMessageType.ClientTimeOut;
                this.SetPvpState(PvPState.TimeOut);
                break;
            default:
                Reporting.ReportAnalytics("PVP", "UNKNOWNEVENTNAME", dic);
                Log.Error("[Pvp] Invalid EventName is passed {0}", message.eventName);
                break;
        }

        // Raised for every dequeued message, Invalid included, and after the state change, so
        // handlers already see IsPvpEnded updated.
        this.PvpMessage(msgType);
    }

    // Sets the pvp running state
    private void SetPvpState(PvPState state)
    {
        this.pvpState = state;

        if (this.pvpState == PvPState.Running)
        {
            // The start is recorded only once, and the end is reset to -1 together with it.
            if (this.battleStartTimestamp == -1)
            {
                this.battleStartTimestamp = ServerTime.CurrentServerUnixTime;
                this.battleEndTimestamp = -1;
            }
        }
        else if (this.pvpState == PvPState.Ended || this.pvpState == PvPState.TimeOut)
        {
            // The first end state keeps its time; a later Ended or TimeOut does not overwrite it.
            if (this.battleEndTimestamp == -1)
            {
                this.battleEndTimestamp = ServerTime.CurrentServerUnixTime;
            }

            this.DestroyPubnubTracker();
            this.messageQueue.Clear();
        }
    }

    // Clean up PubnubTracker
    private void DestroyPubnubTracker()
    {
        // Flushes the delay measurement even when the tracker is already gone, so every end state
        // still reaches the flush.
        this.pubnubDetectDelay.Flush();
        if (this.pubnubTracker == null)
        {
            return;
        }

        this.pubnubTracker.OnMessage -= this.HandlePubnubMessage;
        this.pubnubTracker.Destroy();
        // A null tracker makes IsPvpRunning false whatever the state.
        this.pubnubTracker = null;
    }

    /// <summary>
    /// Determine victor by comparing player and enemy team name with battle result team name
    /// </summary>
    public override BattleProgress GetBattleProgress()
    {
        // Uses the recorded winner only when a single battle has ended but the whole match has
        // not; otherwise the base class decides.
        if (this.battleActionResponse != null && this.battleActionResponse.IsBattleEnd() && !this.battleActionResponse.IsMatchEnd())
        {
            // バトルが両方のプレイヤがその勝敗を決めるため、その勝者に自分がいるかどうかで、勝ち負けを決める。
            // ただしゲームの場合は、生存条件を見たいため、敵のデッキにいるユニットが倒された時も行動を続けます。
            var winner = this.BattleState.state.LastBattleWinner;
            var myGamer = SuperNovaModelManager.Instance.Get<Gamer>();
            // The winner string is compared with the current gamer's id as text.
            return (winner == myGamer.Id.ToString()) ? BattleProgress.WIN : BattleProgress.LOSE;
        }

        // Battle没数or勝敗がついていない場合はraceMatchesで判定する
        return base.GetBattleProgress();
    }

    public PvPWin GetPlayerWin()
    {
        PvpResult battleResult;
        // The player's entry decides first; if it is absent, the opponent's entry is read
        // inversely, so an opponent entry with win false yields Player.
        if (this.BattleState.battleResult.TryGetValue(this.playerTeamName, out battleResult))
        {
            if (battleResult.win)
            {
                return PvPWin.Player;
            }
            return PvPWin.Opponent;
        }
        else if (this.BattleState.battleResult.TryGetValue(this.opponentTeamName, out battleResult))
        {
            if (battleResult.win)
            {
                return PvPWin.Opponent;
            }
            return PvPWin.Player;
        }
        return PvPWin.Unknown;
    }
}
