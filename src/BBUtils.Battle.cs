using System.Collections.Generic;
using BridaFen.Common;
using ThriftMasterData;

public static partial class BBUtils
{
	/// <summary>
	/// The battle backgrounds the stages of the master data use, each once, in stage order.
	/// </summary>
	public static List<string> GetAllBattleBackgroundIds()
	{
		var ids = new List<string>();
		var stages = new List<Stage>(SuperNovaModelManager.Instance.Get<MasterData>().Stage.Values);
		stages.Sort((a, b) => a.Id.CompareTo(b.Id));
		foreach (Stage stage in stages)
		{
			if (!string.IsNullOrEmpty(stage.BattleBgImageId) && !ids.Contains(stage.BattleBgImageId))
			{
				ids.Add(stage.BattleBgImageId);
			}
		}
		return ids;
	}
}
