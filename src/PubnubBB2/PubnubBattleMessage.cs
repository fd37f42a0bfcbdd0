/*
 * Shapes the JSON payload of a PubNub battle message: an event name plus game and battle state
 * sections, deserialized by JsonFx through JsonName keys. PubnubManager reads eventName to decide
 * which sections to keep. PubnubBattleState also answers two questions about the local player from
 * its nested state.
 */
using BattleScene;
using Pathfinding.Serialization.JsonFx;
using UnityEngine;
using System.Collections.Generic;
using BridaFen.Supernova.Client;

namespace PubnubBB2
{
    public class PubnubBattleMessage
    {
        [JsonName("event_name")]
        public string eventName { get; set; }
        [JsonName("game")]
        public PubnubGameState gameState { get; set; }
        [JsonName("state")]
        public PubnubBattleState battleState { get; set; }
    }

    public class PubnubBattleState
    {
        public class BattleState
        {
            [JsonName("decks")]
            public Dictionary<string, BattleDeck> decks { get; set; }
            [JsonName("firstAttacker")]
            public string firstAttacker { get; set; }
            [JsonName("isLivePlayer")]
            public bool isLivePlayer { get; set; }
        }

        [JsonName("state")]
        public BattleState state { get; set; }
        /// <summary>
        /// Keyed by string; PubnubManager.HasCommands treats a non-empty dictionary as commands
        /// being present.
        /// </summary>
        [JsonName("commands")]
        public Dictionary<string, BattleCommandList> commands { get; set; }
        [JsonName("animationRound")]
        public bool animationRound { get; set; }
        [JsonName("battleData")]
        public BattleActionResponse battleData { get; set; }

        [JsonName("battleResult")]
        public Dictionary<string, PvpResult> battleResult { get; set; }

        /// <summary>
        /// Needs state set and a Gamer loaded in ModelManager; the numeric id is turned into a
        /// string because firstAttacker arrives as a string.
        /// </summary>
        public bool isFirstAttacker()
        {
            var gamer = ModelManager.Instance.Get<Gamer>();
            return gamer.Id.ToString() == state.firstAttacker;
        }

        public bool isLivePlayer()
        {
            return state.isLivePlayer;
        }
    }
}
