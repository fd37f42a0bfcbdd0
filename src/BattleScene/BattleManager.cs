/*
 * Holds the state of one battle in static fields and exposes it to the battle scene. InitBattle or
 * InitPvpBattle fills the init response that names the teams and lists their characters.
 * GetBattleData stores each action response, and the query and update methods read those two
 * responses, returning defaults while either is null. Stage events from responses are added to one
 * shared queue and run one at a time by HandleEvents, which waits for each cutin dialog to finish.
 * The PvP send methods only post to the server and discard the result, and Reset clears both
 * responses and the queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BridaFen.Supernova.Client;
using PubnubBB2;
using Pathfinding.Serialization.JsonFx;
using BattleScene;

namespace BattleScene
{
    public class BattleManager : Singleton<BattleManager>
    {
        public enum BattleMode
        {
            Normal,
            Pvp
        }
        public enum BattleProgress
        {
            Ongoing,
            PlayerWin,
            OpponentWin
        }
        public enum CaptureState
        {
            None,	// Didn't capture
            Success,    // Capture success
            Fail     	// Capture failed
        }

        /// <summary>
        /// Set from the init response and compared with the action response's end result in
        /// GetBattleProgress to decide who won.
        /// </summary>
        public static string playerTeamName; // The team name of the player
        public static string opponentTeamName; // The team name of the opponent	(enemy)

        /// <summary>
        /// Null until InitBattle's response arrives or InitPvpBattle runs; most getters below
        /// return an empty or default value while it is null.
        /// </summary>
        private static BattleInitResponse battleInitResponse;
        /// <summary>
        /// Replaced by each GetBattleData response or SetBattleActionResponse; the per-turn queries
        /// read only the latest one.
        /// </summary>
        private static BattleActionResponse battleActionResponse;

        public static int MAX_CHARACTER_SIZE = 5;

        /// <summary>
        /// Starts as Pvp, and InitPvpBattle is the only method here that assigns it.
        /// </summary>
        public static BattleMode battleMode = BattleMode.Pvp;

        /// <summary>
        /// Shared by HandleEvents, QueueEvents and the cutin handler, which receives the queue
        /// itself; a LinkedList removes from the front in constant time.
        /// </summary>
        private static LinkedList<StageEvent> eventQueue = new LinkedList<StageEvent>();

        /// <summary>
        /// Protected so instances come only through the Singleton base; that instance serves here
        /// as the host for StartCoroutine.
        /// </summary>
        protected BattleManager() { }

        public static IEnumerator InitBattle(){
            string url = "/battle/startBattle";
            // Waits for the POST, which has no body; the team names are read from the result
            // before any event is started.
            yield return Singleton<BattleManager>.Instance.StartCoroutine(BBRequest.Post<SupernovaResponseData<BattleInitResponse>>(url, null, response =>
            {
                battleInitResponse = response.Result;
                playerTeamName = battleInitResponse.GetTeamName (Const.Team.Player);
                opponentTeamName = battleInitResponse.GetTeamName (Const.Team.Enemy);
                if (battleInitResponse.events != null)
                {
                    // Started without yielding, so InitBattle can finish while events are still
                    // playing.
                    Singleton<BattleManager>.Instance.StartCoroutine(HandleEvents(battleInitResponse.events));
                }
            }));
        }

        public static void InitPvpBattle(PubnubBattleState pubnubBattleState){
            Gamer gamer = ModelManager.Instance.Get<Gamer>();
            long gamerId = gamer.Id;
            battleMode = BattleMode.Pvp;
            BattleInitResponse result = new BattleInitResponse();
            // Decks are keyed by gamer id as a string: the key equal to the local gamer's id
            // becomes the player deck and any other key becomes the enemy, the last one iterated
            // winning if there are several.
            foreach (KeyValuePair<string, BattleDeck> pair in pubnubBattleState.state.decks) {
                if(pair.Key == gamerId.ToString()){
                    result.player = pair.Value;
                }else{
                    result.enemy = pair.Value;
                }
            }
            // Unlike InitBattle, no events are queued here, and the response has only its two
            // decks set.
            battleInitResponse = result;
            playerTeamName = battleInitResponse.GetTeamName (Const.Team.Player);
            opponentTeamName = battleInitResponse.GetTeamName (Const.Team.Enemy);
        }

        public static IEnumerator SendPvpReadyMessage( Action<SupernovaError, Action<MonoBehaviour>> onError = null){
            string url = "/pvp/ready";
            // The response is ignored; onError is passed through to the request.
            yield return Singleton<BattleManager>.Instance.StartCoroutine(BBRequest.Post<SupernovaResponseData<GamerSyncResponse>>(url, null, response =>
            {
                // Nothing to do
            }, onError));
        }

        public static String GetOpponentNickname(){
            if (battleInitResponse != null) {
                return battleInitResponse.enemy.nickname;
            } else {
                return null;
            }
        }

        public static int GetOpponentPvpLeague(){
            if (battleInitResponse != null) {
                return battleInitResponse.enemy.league;
            } else {
                // League 1 is the fallback before any battle is initialized.
                return 1;
            }
        }


        /// <summary>
        /// Polling and handle "events" attribute of BattleInitResponse/BattleActionResponse.
        /// </summary>
        public static IEnumerator HandleEvents(StageEvent[] stageEvents)
        {
            // New events go to the back, so events already waiting in the queue run before these.
            QueueEvents (stageEvents);

            // Loops until the queue is empty, so events added while one is running are also
            // processed by this same loop.
            while (eventQueue.Count > 0)
            {
                StageEvent stageEvent = eventQueue.First.Value;
                // Removed before executing, so the handler never sees the running event in the
                // queue.
                eventQueue.RemoveFirst();
                // Each event finishes before the next one is dequeued.
                yield return Singleton<BattleManager>.Instance.StartCoroutine(ExecuteEvent(stageEvent));
            }

            yield return 0;
        }

        public static void QueueEvents(StageEvent[] stageEvents){
            if (stageEvents != null)
            {
                for (int i = 0; i < stageEvents.Length; i++)
                {
                    eventQueue.AddLast(stageEvents[i]);
                }
            }
        }

        public static IEnumerator ExecuteEvent(StageEvent stageEvent)
        {
            // Only CutinEvent has handling; any other type just waits one frame.
            StageEvent.EventType type = (StageEvent.EventType) stageEvent.Type;

            switch (type)
            {
            case StageEvent.EventType.CutinEvent:
                bool dialogDone = false;	// NPCとのダイアログ終わったらtrue
                // The callback sets dialogDone, and the loop below checks it once per frame.
                DialogCutinManager.HandleCutinEvent(stageEvent, eventQueue, ()=>{dialogDone = true;});
                // NPCとのダイアログ終わるまで待つ
                while (!dialogDone)
                {
                    yield return 0;
                }
                yield break;
            }

            yield return 0;
        }

        public static void Reset ()
        {
            // Clearing the queue also drops events a running HandleEvents has not reached yet,
            // which ends its loop.
            battleInitResponse = null;
            battleActionResponse = null;
            eventQueue.Clear ();
        }

        public static bool BattleInitialized ()
        {
            return battleInitResponse != null;
        }

        public static void SetBattleActionResponse (BattleActionResponse response)
        {
            battleActionResponse = response;
        }

        public static BattleActionResponse GetBattleActionResponse ()
        {
            return battleActionResponse;
        }

        public static IEnumerator GetBattleData (string battleCommand, string skillCommand, Action<BattleActionResponse> next)
        {
            // Builds the JSON body by hand with the command strings inserted as given, e.g.
            // "attack" and "" give {"battle_cmd" : "attack", "battle_skill_cmd" : ""}.
            var paramStr = string.Format("{{\"battle_cmd\" : \"{0}\", \"battle_skill_cmd\" : \"{1}\"}}", battleCommand, skillCommand);

            yield return Singleton<BattleManager>.Instance.StartCoroutine(BBRequest.Post<SupernovaResponseData<BattleActionResponse>>
                ("/battle/battleCmd", paramStr, response => {
                    // Stored before next is called, so next can already use GetBattleProgress and
                    // the other queries.
                    battleActionResponse = response.Result;
                    next(battleActionResponse);
                }));
        }


        public static IEnumerator SendPvpAction (int turn, int battleCommand, int skillCommand, bool animationRound,  Action<SupernovaError, Action<MonoBehaviour>> onError = null) {
            BattleCommand cmd = new BattleCommand();
            cmd.cmd = battleCommand;
            cmd.skillCmd = skillCommand;
            cmd.animationRound = animationRound;
            // Unlike GetBattleData, the body is a dictionary holding the command object and the
            // turn number.
            var dict = new Dictionary<string, object>(){
                {"action", cmd},
                {"turn", turn}
            };

            yield return Singleton<BattleManager>.Instance.StartCoroutine(BBRequest.Post<SupernovaResponseData<GamerSyncResponse>>
                ("/pvp/act", dict, response => {
                }, onError));
        }

        public static IEnumerator SendPvpIdle (int turn, Action<SupernovaError, Action<MonoBehaviour>> onError = null) {
            // Reports an idle turn, carrying only the turn number.
            var dict = new Dictionary<string, int>(){
                {"turn", turn}
            };

            yield return Singleton<BattleManager>.Instance.StartCoroutine(BBRequest.Post<SupernovaResponseData<GamerSyncResponse>>
                ("/pvp/idle", dict, response => {
                }, onError));
        }

        public static BattleCharacter[] GetBattleCharacters (Const.Team team)
        {
            if (battleInitResponse == null)
            {
                // An empty array lets callers loop without a null check before initialization.
                return new BattleCharacter[0];
            }

            return battleInitResponse.GetCharactersByTeam (team);
        }

        public static BattleCharacter GetBattleCharacterAt (Const.Team team, int index)
        {
            if (battleInitResponse == null)
            {
                return null;
            }

            return battleInitResponse.GetCharacter (team, index);
        }

        /// <summary>
        /// Returns Ongoing until an action response reports the battle ended; then the result is
        /// PlayerWin only when the end result equals playerTeamName, and any other result,
        /// including null, counts as OpponentWin.
        /// </summary>
        public static BattleProgress GetBattleProgress ()
        {
            if (battleActionResponse == null)
            {
                return BattleProgress.Ongoing;
            }
            if (!battleActionResponse.IsBattleEnd ())
            {
                return BattleProgress.Ongoing;
            }
            else if (battleActionResponse.EndResult () == playerTeamName)
            {
                return BattleProgress.PlayerWin;
            }
            else
            {
                return BattleProgress.OpponentWin;
            }
        }

        public static int GetNumberOfAliveCharacters (Const.Team team)
        {
            BattleCharacter[] allies = GetBattleCharacters (team);
            int aliveAlliesCount = 0;
            foreach (BattleCharacter b in allies)
            {
                // Null slots are skipped, so a team with 3 living characters and 2 empty slots
                // gives 3.
                if (b != null && !b.IsDead())
                {
                    aliveAlliesCount++;
                }
            }

            return aliveAlliesCount;
        }

        public static BattleCharacterUpdate GetUnitUpdate (Const.Team team, int id)
        {
            if (battleActionResponse != null)
            {
                return battleActionResponse.GetUnitUpdate (team, id);
            }
            else
            {
                return null;
            }
        }

        public static int GetBattleCharacterIndex (Const.Team team, BattleCharacter character)
        {
            BattleCharacter[] characters = GetBattleCharacters (team);
            for (int i = 0; i < characters.Length; i++)
            {
                // Compares references, so a character equal in value but held as a different
                // object gives -1.
                if (characters [i] == character)
                {
                    return i;
                }
            }

            return -1;
        }

        public static void UpdateSkillCoolDown ()
        {
            BattleCharacter[] playerCharacters = GetBattleCharacters (Const.Team.Player);
            BattleCharacter[] enemyCharacters = GetBattleCharacters (Const.Team.Enemy);

            for (int i = 0; i < playerCharacters.Length; i++)
            {
                // GetUnitUpdate returns null when no action response exists, and each character's
                // UpdateCoolDown receives that value as is.
                playerCharacters [i].UpdateCoolDown (GetUnitUpdate(Const.Team.Player, playerCharacters [i].id));
            }

            for (int i = 0; i < enemyCharacters.Length; i++)
            {
                enemyCharacters [i].UpdateCoolDown (GetUnitUpdate(Const.Team.Enemy, enemyCharacters [i].id));
            }

        }

        public static void UpdataBuffs ()
        {
            BattleCharacter[] playerCharacters = GetBattleCharacters (Const.Team.Player);
            BattleCharacter[] enemyCharacters = GetBattleCharacters (Const.Team.Enemy);
            for (int i = 0; i < playerCharacters.Length; i++) {
                // Same pairing by team and id as UpdateSkillCoolDown, applied to buffs.
                playerCharacters [i].UpdateBattleBuffs (GetUnitUpdate (Const.Team.Player, playerCharacters [i].id));
            }
            for (int i = 0; i < enemyCharacters.Length; i++) {
                enemyCharacters [i].UpdateBattleBuffs (GetUnitUpdate (Const.Team.Enemy, enemyCharacters [i].id));
            }


        }

        /// <summary>
        /// A character matches a capture entry only when both its id and characterId agree; the
        /// first match decides Success or Fail, and no match or an empty capture list gives None.
        /// </summary>
        public static CaptureState CheckCapture (BattleCharacter character)
        {
            BattleCapture[] capture =  battleActionResponse.GetCaptured ();
            if (capture != null && capture.Length > 0)
            {
                foreach (BattleCapture c in capture)
                {
                    if (character.id == c.Id && character.characterId == c.CharId)
                    {
                        if (c.Captured)
                        {
                            return CaptureState.Success;
                        }
                        else
                        {
                            return CaptureState.Fail;
                        }
                    }
                }
            }
            return CaptureState.None;

        }

        public static bool HasMoreBattle ()
        {
            // False until an action response exists.
            bool hasMoreBattle = false;
            if (battleActionResponse != null) {
                hasMoreBattle = battleActionResponse.HasMoreBattle ();
            }
            return hasMoreBattle;
        }

        public static BattlePostBattleEffect[] GetPostBattleEffects ()
        {
            if (battleActionResponse == null)
            {
                return new BattlePostBattleEffect[0];
            }

            return battleActionResponse.GetPostBattleEffects ();
        }

        public static string GetTeamName (Const.Team team)
        {
            // Before initialization this returns an empty string, not null as GetOpponentNickname
            // does.
            if (battleInitResponse != null)
            {
                return battleInitResponse.GetTeamName (team);
            }
            else return String.Empty;
        }

        public static void LoadCharacterAnimations (AssetBundleContainer assetBundleContainer)
        {
            BattleCharacter[] playerCharacters = GetBattleCharacters(Const.Team.Player);
            BattleCharacter[] enemyCharacters = GetBattleCharacters(Const.Team.Enemy);

            // concat array
            BattleCharacter[] contactedArray = new BattleCharacter[playerCharacters.Length + enemyCharacters.Length];
            // Player characters fill the front and enemies follow, e.g. 3 and 2 characters take
            // indices 0–2 and 3–4.
            playerCharacters.CopyTo(contactedArray, 0);
            enemyCharacters.CopyTo(contactedArray, playerCharacters.Length);

            // load
            foreach (var c in contactedArray)
            {
                // Registers asset bundles per unit, so a character id shared by several units is
                // registered once for each of them.
                AssetPath.RegisterABForCharacter(assetBundleContainer, c.characterId);
            }
        }
    }
}
