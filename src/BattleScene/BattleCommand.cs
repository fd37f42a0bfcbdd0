/*
 * One command from the battle input list; IsSkillUsed is true only when skillCmd equals 1.
 */
using Pathfinding.Serialization.JsonFx;

namespace BattleScene {
	public class BattleCommand
	{
		const int SkillUsedCmd = 1;
		
		[JsonName("cmd")]
		public int cmd { get; set; }
		
		[JsonName("skillCmd")]
		public int skillCmd { get; set; }

		[JsonName("animationRound")]
		public bool animationRound { get; set; }

		public bool IsSkillUsed {
			get { return skillCmd == SkillUsedCmd; }
		}
	}
}
