using Pathfinding.Serialization.JsonFx;
using System.Text;

namespace BattleScene {
	public class BattleAction
	{
		[JsonName("actorTeam")]
		public string actorTeam;

		[JsonName("index")]
		public int index;
		
		[JsonName("action")]
		public string action;

		[JsonName("skillId")]
		public int skillId;
	
		/// <summary>
		/// JSON key args fills effects, an array of effect groups that ToString flattens in order.
		/// </summary>
		[JsonName("args")]
		public BattleActionEffect[][] effects;
		
		
		public override string ToString() {
			StringBuilder s = new StringBuilder("BattleAction(\n");
			// A null effects array or a null group throws here.
			foreach (var groupEffects in effects) {
				foreach (var effect in groupEffects) {
					s.Append(effect.ToString() + "\n");
				}
			}
			s.Append(")");
			return s.ToString();
		}
	}
}
