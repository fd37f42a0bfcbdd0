/*
 * Holds the server's reply to a battle action, read from JSON through the JsonName keys, and hands
 * its parts out through getters. The action queue sits one level down, under battleData's "turns"
 * key. Unit updates are keyed by team name, and GetUnitUpdate picks the player or opponent name
 * from BattleManager before scanning that team's list for a matching character id.
 */
using System.Collections.Generic;

using Pathfinding.Serialization.JsonFx;

namespace BattleScene
{
	public class BattleActionResponse : GamerSyncResponse
	{
		[JsonName("battleData")]
		public BattleData battleData;
		[JsonName("battleEnd")]
		public bool battleEnd;
		[JsonName("captured")]
		public BattleCapture[] captured;
		[JsonName("continueBattle")]
		public bool continueBattle;
		[JsonName("endResult")]
		public string endResult;
		[JsonName("updatedUnits")]
		public Dictionary<string, BattleDeckUpdate> unitsUpdate;
		[JsonName("postBattleEffects")]
		public BattlePostBattleEffect[] postBattleEffects;
		[JsonName("events")]
		public StageEvent[] events;

		public class BattleData
		{
			[JsonName("turns")]
			public BattleAction[] actionQueue;
		}

		public class BattleDeckUpdate
		{
			[JsonName("characters")]
			public BattleCharacterUpdate[] characters;
		}

		/// <summary>
		/// Returns null when the response carried no battleData, so callers must check before
		/// iterating.
		/// </summary>
		public BattleAction[] GetActionQueue()
		{
			if (battleData == null) {
				return null;
			}
			
			return battleData.actionQueue;
		}

		public BattlePostBattleEffect[] GetPostBattleEffects()
		{
			return postBattleEffects;
		}

		public bool IsBattleEnd()
		{
			return battleEnd;
		}
		
		public string EndResult()
		{
			return endResult;
		}

		public bool HasMoreBattle()
		{
			return continueBattle;
		}

		public BattleCharacterUpdate[] GetUpdatedUnits(string teamName)
		{
			if (unitsUpdate == null) {
				return null;
			}
			
			return unitsUpdate[teamName].characters;
		}
		
		/// <summary>
		/// Any team value other than Enemy maps to the player team name. Returns the first update
		/// whose id matches, or null when there is no update list or no match.
		/// </summary>
		public BattleCharacterUpdate GetUnitUpdate(Const.Team team, int id)
		{
			string teamName = BattleManager.playerTeamName;
			if (team == Const.Team.Enemy) {
				teamName = BattleManager.opponentTeamName;
			}			

			BattleCharacterUpdate[] updatedChars = GetUpdatedUnits(teamName);
			if (updatedChars != null) {
				foreach (BattleCharacterUpdate charUpdate in updatedChars) {
					if (charUpdate.id == id) {
						return charUpdate;
					}
				}
			}

			return null;
		}


		public StageEvent[] GetEvents()
		{
			return events;
		}

		public BattleCapture[] GetCaptured()
		{
			return captured;
		}
	}
}
