using System.Collections.Generic;
using BridaFen.Common;
using ThriftMasterData;

public static partial class BBUtils
{
	public static PvpLeague GetLeagueByLP(int lp)
	{
		return PvpLeague.GetLeagueByLP(lp);
	}

	/// <summary>
	/// The LP multiplier of a win streak: the WinStreak row of the longest streak reached
	/// (rows keyed by streak length); 1 below the first row.
	/// </summary>
	public static double GetWinStreakLPMultiplier(int winStreak)
	{
		double multiplier = 1.0;
		int reached = -1;
		Dictionary<int, WinStreak> table = SuperNovaModelManager.Instance.Get<MasterData>().WinStreak;
		if (table == null) {
			return multiplier;
		}
		foreach (KeyValuePair<int, WinStreak> row in table) {
			if (row.Key <= winStreak && row.Key > reached) {
				reached = row.Key;
				multiplier = row.Value.Multiplier;
			}
		}
		return multiplier;
	}
}
