using System.Collections.Generic;
using BridaFen;
using BridaFen.Common;
using BridaFen.Supernova.Client;

using ThriftMasterData;
using UnityEngine;


/// <summary>
/// Scene model for a raid boss battle: no race boosts, and maps raid-specific end reasons to a
/// result.
/// </summary>
public class RaidBossSceneModel : ContinuousPvESceneModel
{
	public SupernovaResponseData<RaidBossServerModels.RaidBossBattleInitResponse> raidBossBattleInitResponse;

	public RaidBossBattleEndReportingInfo rbReporting;
	public RaidBossInfo RaidBossInstanceInfo;

	/// <summary>
	/// Always empty, so raid battles apply no race match boost.
	/// </summary>
	private readonly Dictionary<int, float> battleRaceBoost = new Dictionary<int, float>();

	#region overrides
	public override Dictionary<int, float> GetRaceMatchBoosts()
	{
		//raidboss battle no have race boost
		return battleRaceBoost;
	}

	public override bool IsBossBattle { get { return true; } }
	
	public override BattleBaseModel.BattleProgress GetBattleProgress()
	{
		// Normal PVE / PVP Battle endings are ok/will be handled by base class...
		if (battleActionResponse != null && battleActionResponse.IsBattleEnd())
		{
			// We need to handle: Raid boss being killed by other players; raid boss battle expiring (time based)
			switch (battleActionResponse.endReason)
			{
			case "defeated_by_other_player": // Raid Boss killed by another player
			case "defeated_by_us": // Raid Boss killed by us
				return BattleProgress.PlayerWin;

			// Escaped, timed out, out of turns and forfeit all count as a player loss.
			case "escaped":
			case "expired": // There is a limit on the amount of time you have to kill the RB
			case "out_of_turns": // You have now run out of turns for the summon
			case "forfeit":
				return BattleProgress.OpponentWin;

				// Any other ending is handled by the base class
			}
		}

		return base.GetBattleProgress();
	}
	#endregion

	#region helper objects
	public class RaidBossInfo
	{

		public string RaidBossInstanceId;
		public int EnergyUsed;

		public int RaidBossId { get { return RaidInfo.Id; } }
		public RaidBoss RaidInfo { get; private set; }
		public RaidBossAssetDefinition AssetInfo { get; private set;}

		/// <summary>
		/// Throws if the id or its asset definition id is missing from master data, as the lookups
		/// are not null-checked.
		/// </summary>
		public RaidBossInfo(int raidBossId)
		{
			RaidInfo = SuperNovaModelManager.Instance.Get<MasterData>().RaidBoss.TryGetValue(raidBossId);
			AssetInfo = SuperNovaModelManager.Instance.Get<MasterData>().RaidBossAssetDefinition.TryGetValue(RaidInfo.RbAssetDefId);
		}
	}
	#endregion
}
