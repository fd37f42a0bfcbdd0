/*
 * JSON-mapped records for one effect of a battle action on one target: damage, advantage, buff
 * effect name, an optional new buff and an HP change. HpChange holds the HP before and after, both
 * as float values and as absolute integers.
 */
using Pathfinding.Serialization.JsonFx;
using System.Text;

namespace BattleScene {
	public class HpChange
	{
		[JsonName("from")]
		public float from { get; set; }
		[JsonName("to")]
		public float to { get; set; }
		[JsonName("fromAbs")]
		public int fromAbs { get; set; }
		[JsonName("toAbs")]
		public int toAbs { get; set; }
	}

	public class BattleActionEffect
	{
		/// <summary>
		/// Gets or sets the target.
		/// </summary>
		[JsonName("target")]
		public string target;

		[JsonName("index")]
		public int index;

		[JsonName("damage")]
		public int damage;

		[JsonName("advantage")]
		public string advantage;

		[JsonName("buffEffect")]
		public string buffEffect;

		[JsonName("skipAnimation")]
		public bool skipAnimation;

		[JsonName("buff")]
		public BattleBuff newBuff;

		[JsonName("hp")]
		public HpChange hpChange;

		/// <summary>
		/// Only target and damage are logged; the other fields are left out.
		/// </summary>
		public override string ToString() {
			StringBuilder s = new StringBuilder("BattleActionEffect(");
			s.Append("Target: ");
			s.Append(target);
			s.Append(" Damage: ");
			s.Append(damage);
			s.Append(")");
			return s.ToString();
		}
	}
}
