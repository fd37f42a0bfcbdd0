/*
 * A buff on a battle character as read from JSON, whose buffId is mapped through the master data
 * to sprite names.
 */
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;
using BridaFen.Supernova.Client;
using ThriftMasterData;
using UnityEngine;

namespace BattleScene {
	public class BattleBuff
	{
		[JsonName("buffId")]
		public int buffId { get; set; }
		[JsonName("turnsRemaining")]
		public float turnsRemaining { get; set; }
		[JsonName("value")]
		public float value { get; set; }

		/// <summary>
		/// Looks up the buff's effect ids in master data and returns "icn_" plus each effect's Key,
		/// skipping null effects; a null buff gives an empty list.
		/// </summary>
		public List<string> GetIconPaths()
		{
			var returnList = new List<string>();
			ThriftMasterData.BattleBuff buff = ModelManager.Instance.Get<MasterData>().BattleBuff[buffId];
			if (buff != null)
			{
				foreach (var effectId in buff.EffectIds)
				{
					BattleBuffEffect buffEffect = ModelManager.Instance.Get<MasterData>().BattleBuffEffect[effectId];
					if (buffEffect != null)
					{
						returnList.Add("icn_" + buffEffect.Key);
					}
				}
			}
			return returnList;
		}

	}
}
