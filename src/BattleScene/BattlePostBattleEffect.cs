/*
 * Holds one post-battle effect entry, a target, an index and its effects, mapped from JSON field
 * names.
 */
using UnityEngine;
using Pathfinding.Serialization.JsonFx;
using BridaFen.Supernova.Client;

    public class BattlePostBattleEffect {
        
        [JsonName("target")]
        public string target;

        [JsonName("index")]
        public int index;
        
        [JsonName("effects")]
        public BattleActionEffect[] effects;

    }
