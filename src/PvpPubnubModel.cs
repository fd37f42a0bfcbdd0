/*
 * Tracks a PvP match over one Pubnub channel. Each incoming battle message is logged as a
 * breadcrumb and checked against an inactivity timeout. It is then mapped by its event name to a
 * State, or to an emotion or selection event, and sent to subscribers. SetState keeps the latest
 * battle and game state and drops any game state whose turn is not newer than the last one
 * accepted. Each SetState call resets lastMessageTime. Update and every incoming message compare
 * server time against it, and once the gap exceeds timeoutDuraiton they unsubscribe and raise
 * TimeOut.
 */
using System.Collections.Generic;
using System.Diagnostics;
using BridaFen.Supernova.Client;

public class PvpPubnubModel
{
  /// <summary>
  /// Starts at -1 so the first game state with turn 0 or higher is accepted.
  /// </summary>
  private int lastReceivedTurn = -1;
  private string Channel;
  /// <summary>
  /// Default inactivity limit, compared against a difference of server Unix times; replaced by the
  /// pvp_timeout master-data value when that parses as an integer.
  /// </summary>
  private int timeoutDuraiton = 90;
  private int lastMessageTime;
  private bool isSubscribing = false;

  public PvpPubnubModel()
  {
    int result = 0;
    // A missing or non-numeric value leaves the default of 90 in place.
    if (int.TryParse(ThriftMasterData.KeyValue.GetValue("pvp_timeout"), out result))
    {
      timeoutDuraiton = result;
    }
    // The clock starts at construction, so a subscribed model that never receives a state still
    // times out.
    lastMessageTime = ServerTime.CurrentServerUnixTime;
  }
    
    public PvpPubnubModel.State CurrentState { get; private set; }
    
    public event System.Action<PvpPubnubModel.State> StateUpdate;
    public event System.Action<int> PlayerEmotionChange;
    public event System.Action<int> OpponentEmotionChange;

    public event System.Action OpponentCommanderSelected;

    public event System.Action TimeOut;

    public PubnubBattleState BattleState { get; private set; }
    
    public PubnubGameState GameState { get; private set; }
    
    public bool IsEarlyEndGame => BattleState != null && !BattleState.animationRound && GameState.IsEndPhase;
    
    public bool IsAbandonedGame => BattleState != null && !BattleState.animationRound && GameState.IsAbandonPhase;
    
    public bool HasCommands => BattleState.commands != null && BattleState.commands.Count > 0;
    
    public void Subscribe(string channel)
    {
      Trace.TraceWarning("Try to subscribe to a channel " + Channel);
      // Only one channel at a time; further calls are ignored until Unsubscribe clears Channel.
      if(Channel != null)
      {
        Trace.TraceWarning("Trying to subscribe more than once!! " + Channel);
        return;
      }
      
      Channel = channel;
      
      // HandleMessage receives every message on the channel as a PubnubBattleMessage.
      PubnubManager.Subscribe<PubnubBattleMessage>(this.Channel, PubnubManager.LogSource.TRACKER, new System.Action<string, PubnubBattleMessage>(this.HandleMessage), null);
    }

    public void Unsubscribe()
    {
      Trace.TraceWarning("Try to Unsubscribe from a channel " + Channel);
      if (Channel == null)
      {
        Trace.TraceWarning("Trying to unsubscribe null channnel");
      }
      else
      {
        PubnubManager.Unsubscribe(Channel, PubnubManager.LogSource.TRACKER);
      }
        
      // Cleared in both branches, which makes HandleMessage drop later messages and stops Update's
      // timeout checks.
      Channel = null;
    }

    public void SetState(
      PvpPubnubModel.State currentState,
      PubnubBattleState battleState,
      PubnubGameState gameState)
    {
      // Refreshed before the turn check, so even a rejected duplicate counts as activity for the
      // timeout.
      this.lastMessageTime = ServerTime.CurrentServerUnixTime;
      if(gameState != null) {
        Trace.TraceWarning("Turn={0} ", gameState.turn);
        // Example: after turn 3 is accepted, a later turn 3 or turn 2 is dropped without changing
        // state or notifying. A null gameState skips this check entirely.
        if(gameState.turn <= lastReceivedTurn) {
          Trace.TraceWarning("Received multiple messages from the same turn! gameState.turn={0} lastReceivedTurn={1}", 
          gameState.turn, lastReceivedTurn);
          return;
        }
        lastReceivedTurn = gameState.turn;
      }
      Trace.TraceWarning("SetState");
      this.CurrentState = currentState;
      this.BattleState = battleState;
      this.GameState = gameState;
      // The delegate is copied before invoking so the null check and the call see the same handler
      // list.
      System.Action<PvpPubnubModel.State> stateUpdate = this.StateUpdate;
      if (stateUpdate == null)
        return;
      stateUpdate(currentState);
    }

    public void SetPlayerEmotion(int emotion)
    {
      System.Action<int> playerEmotionChange = this.PlayerEmotionChange;
      if (playerEmotionChange == null)
        return;
      playerEmotionChange(emotion);
    }

    public void SetOpponentEmotion(int emotion)
    {
      System.Action<int> opponentEmotionChange = this.OpponentEmotionChange;
      if (opponentEmotionChange == null)
        return;
      opponentEmotionChange(emotion);
    }

    private void HandleMessage(string channel, PubnubBattleMessage message)
    {
      Trace.TraceWarning(string.Format("[PvpPubnubModel] Received Message: {0}", message));
      var data = new Dictionary<string,object> { 
          { "name", message.eventName }, 
          { "channel", Channel }
      };
      if(message.battleState!=null) {
        data.Add("isLivePlayer", message.battleState.isLivePlayer());
        data.Add("isFirstAttacker", message.battleState.isFirstAttacker());
        data.Add("opponentId", message.battleState.OpponentId);
        data.Add("turn", message.gameState.turn);
      }
      // The breadcrumb is reported before the channel and timeout checks, so messages that are
      // then ignored are still recorded.
      Reporting.ReportPvpBreadcrumb("PubnubReceive", data);
      if (Channel == null)
      {
        Reporting.ReportPvpBreadcrumb("NoChannel", null);
        Trace.TraceWarning(string.Format("[PvpPubnubModel] There is no channel active!"));
        return;
      }
      // Checked for each message, so a message arriving after a long silence triggers the timeout
      // instead of being applied.
      if (UpdateTimeout())
      {
        Reporting.ReportPvpBreadcrumb("TimeoutOnHandleMessage", null);
        Trace.TraceWarning(string.Format("[PvpPubnubModel] Already Timeout! We will ignore any event received."));
        return;
      }

      switch (message.eventName)
        {
          // ack-presence and cancel-match carry no state, so BattleState and GameState become null
          // and the turn check is skipped.
          case "ack-presence":
            this.SetState(PvpPubnubModel.State.AckPresence, null, null);
            break;
          case "cancel-match":
            this.SetState(PvpPubnubModel.State.CancelMatch, null, null);
            break;
          case "start-game":
            this.SetState(PvpPubnubModel.State.StartGame, message.battleState, message.gameState);
            break;
          case "next-round":
            this.SetState(PvpPubnubModel.State.NextRound, message.battleState, message.gameState);
            break;
          case "end-game":
            this.SetState(PvpPubnubModel.State.EndGame, message.battleState, message.gameState);
            break;
          case "abandon-game":
            this.SetState(PvpPubnubModel.State.Abandon, message.battleState, message.gameState);
            break;
          // emotion and select only raise events; they don't change CurrentState or reset
          // lastMessageTime.
          case "emotion":
            this.SetOpponentEmotion(message.emotion);
            break;
          case "select":
            if (OpponentCommanderSelected != null)
            {
              OpponentCommanderSelected();
            }
            break;
          default:
            Trace.TraceWarning(string.Format("PubnubManager: Unhandled Pubnub message: {0}", message.eventName));
            break;
        }
    }

    private bool UpdateTimeout()
    {
      var now = ServerTime.CurrentServerUnixTime;
      var delta = now - lastMessageTime;
      // Strictly greater: with the default of 90, a gap of 90 is still within the limit and 91
      // times out.
      if(delta > timeoutDuraiton) 
      {
        // Unsubscribing clears Channel, so Update stops checking after this and any later message
        // is dropped at the null-channel check before reaching here again.
        Unsubscribe();
        if (TimeOut != null)
        {
          TimeOut();
        }
        UnityEngine.Debug.LogWarning("Timeout!!");
        return true;
      }
      return false;
    }

    /// <summary>
    /// Polling this drives the timeout while no messages arrive; without a channel it does nothing.
    /// </summary>
    public void Update() 
    {
      if(Channel == null) {
        return;
      }
      UpdateTimeout();
    }

    /// <summary>
    /// Only NextRound, EndGame and Abandon have names; every other state yields an empty string.
    /// </summary>
    public static string StateToString(PvpPubnubModel.State state) {
      string returnValue = string.Empty;
      switch (state)
      {
        case State.NextRound:
          returnValue = "NextRound";
          break;
        case State.EndGame:
          returnValue = "EndGame";
          break;
        case State.Abandon:
          returnValue = "Abandon";
          break;
        default:
          break;
      }

      return returnValue;
    }

    public enum State
    {
      Empty,
      NextRound,
      StartGame,
      AckPresence,
      CancelMatch,
      Abandon,
      EndGame,
    }
}
