/*
 * Wraps the JSON "inputs" list of battle commands.
 */
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;

namespace BattleScene
{
    public class BattleCommandList
    {
        [JsonName("inputs")]
        public List<BattleCommand> commandList { set; get; }

        /// <summary>
        /// Only the last command is checked: if it is an animation round, null is returned and
        /// earlier commands are not searched. An empty list also gives null.
        /// </summary>
        public BattleCommand GetLastNonAnimationCommand()
        {
            if (commandList.Count > 0
                && commandList[commandList.Count - 1].animationRound == false)
            {
                return commandList[commandList.Count-1];
            }
            return null;
        }
    }
}
