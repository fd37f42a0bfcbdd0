using Newtonsoft.Json;

/// <summary>
/// Response of /stage/complete: the raid boss the stage turned up (if any) and the characters
/// the player may try to persuade.
/// </summary>
public class CompleteResponse : SyncResponse
{
    /// <summary>A defeated enemy commander and how persuading it went.</summary>
    public class Character
    {
        [JsonProperty("characterId")]
        public int CharacterId { get; set; }

        /// <summary>Percent; 100 - Hostility is where the capture bar starts.</summary>
        [JsonProperty("hostility")]
        public int Hostility { get; set; }

        [JsonProperty("progressBefore")]
        public int ProgressBefore { get; set; }

        [JsonProperty("progressAfter")]
        public int ProgressAfter { get; set; }

        [JsonProperty("success")]
        public bool Success { get; set; }

        /// <summary>Set when Success: the character added to the roster.</summary>
        [JsonProperty("addCharacterResult")]
        public AddCharacterResponse AddCharacterResult { get; set; }
    }

    [JsonProperty("raidBoss")]
    public RaidBossInstance RaidBoss { get; set; }

    [JsonProperty("characters")]
    public Character[] Characters { get; set; } = new Character[0];
}
