using Pathfinding.Serialization.JsonFx;
using System.Text;
using Newtonsoft.Json;

	public class BattleAction
	{
		/// <summary>
		/// Values of action; they are compared by name.
		/// </summary>
		public enum BattleActionType
		{
			atk,
			skill,
			disable,
		}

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
		[JsonProperty("args")]
		public BattleActionEffect[][] effects;

		/// <summary>
		/// One of Const.BattleActionSkillType.
		/// </summary>
		public string skillType;

		/// <summary>
		/// Only an active skill shows the skill cut-in; passive skills and the raid boss attack do not.
		/// </summary>
		public bool SkillNeedsCutin {
			get { return skillType == null || skillType == Const.BattleActionSkillType.ACTIVE; }
		}
		
		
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
