/*
 * Carries one battle character's state as parsed from JSON, with short keys such as "cooldn" bound
 * to readable property names.
 */
using BattleScene;
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class BattleCharacterUpdate
{
    [JsonProperty("id")]
    public int id {get;set;}
    
    [JsonProperty("uuid")]
    public string uuid {get;set;}
    
    [JsonProperty("charId")]
    public int characterId {get;set;}
    
    /// <summary>
    /// The "hp" key fills the maximum HP, while "curHP" fills the current value.
    /// </summary>
    [JsonProperty("hp")]
    public int hpMax {get;set;}

    [JsonProperty("curHP")]
    public int hpCurrent {get;set;}
    
    [JsonProperty("atk")]    
    public float attack {get;set;}
    
    [JsonProperty("def")]
    public float defense {get;set;}
    
    [JsonProperty("wis")]
    public float wisdom {get;set;}
    
    [JsonProperty("cooldn")]
    public int skillCooldown {get;set;}

    [JsonProperty("battleBuffs")]
    public List<BattleBuff> battleBuffs { get; set; }
}
