/*
 * JSON body of one battle action, carrying a battle command and a skill command under snake_case
 * keys.
 */
using Newtonsoft.Json;

public class BattleActionRequest
{
    [JsonProperty("battle_cmd")]
    public string battleCommand;

    [JsonProperty("battle_skill_cmd")]
    public string skillCommand;
}
