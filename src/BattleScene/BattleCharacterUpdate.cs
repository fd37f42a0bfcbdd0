/*
 * Server snapshot of one battle character, using the same JSON keys as BattleCharacter;
 * BattleCharacter copies only the cooldown and buff list from it.
 */
using Pathfinding.Serialization.JsonFx;
using System.Collections.Generic;

namespace BattleScene {
	public class BattleCharacterUpdate
	{	
		[JsonName("id")]
		public int id { get; set; }
		[JsonName("uuid")]
		public string uuid { get; set; }
		[JsonName("charId")]
		public int characterId { get; set; }
		/// <summary>
		/// Key "hp" is the maximum; the current HP comes under "curHP".
		/// </summary>
		[JsonName("hp")]
		public int hpMax { get; set; }
		[JsonName("curHP")]
		public int hpCurrent { get; set; }
		[JsonName("atk")]
		public int attack { get; set; }
		[JsonName("def")]
		public int defense { get; set; }
		[JsonName("wis")]
		public int wisdom { get; set; }
		[JsonName("cooldn")]
		public int skillCooldown { get; set; }
		[JsonName("battleBuffs")]
		public List<BattleBuff> battleBuffs { get; set; }
	}
}
