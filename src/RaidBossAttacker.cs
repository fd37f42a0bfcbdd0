/*
 * One player's entry on a raid boss; RaidBossInstance ranks MVPs by Damage and breaks ties with
 * the smaller UpdatedAt.
 */
using Newtonsoft.Json;

public class RaidBossAttacker
{
    [JsonProperty(PropertyName = "_id")]
    public long Id { get; set; }

    [JsonProperty(PropertyName = "nickname")]
    public string Nickname { get; set; }

    [JsonProperty(PropertyName = "damage")]
    public int Damage { get; set; }

    [JsonProperty(PropertyName = "portraitCommanderId")]
    public int PortraitCommanderId { get; set; }

    [JsonProperty(PropertyName = "timesAttacked")]
    public int TimesAttacked { get; set; }

    /// <summary>
    /// An earlier value wins a damage tie.
    /// </summary>
    [JsonProperty(PropertyName = "updatedAt")]
    public long UpdatedAt { get; set; }
}
