/*
 * Holds the battle command list parsed from the "inputs" JSON key.
 */
using BattleScene;
using System.Collections.Generic;
using Newtonsoft.Json;

public class BattleCommandList
{
    [JsonProperty("inputs")]
    public List<BattleCommand> commandList {get;set;}

    /// <summary>
    /// Returns the final command only if it is not an animation round. An empty list or an
    /// animation last entry gives null.
    /// </summary>
    public BattleCommand GetLastNonAnimationCommand()
    {
        if (commandList.Count > 0 && !commandList[commandList.Count - 1].animationRound)
            return commandList[commandList.Count - 1];
        return null;
    }
}
