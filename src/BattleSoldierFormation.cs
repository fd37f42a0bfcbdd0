/*
 * Computes local positions for a squad of soldiers, picked by team and a size index. The size
 * index picks a list of row counts from the formation table and a spacing vector from the team's
 * offset table. GetFormation centres each row on x and places rows one behind another along z.
 * Player offsets have positive z and opponent offsets negative, so the two sides' rows run in
 * opposite directions.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleSoldierFormation
{
	//=========================================================================
	//	Static variable
	//=========================================================================
	#region Static variable

	private static int[][] formation = new int[][]
	{
		new int[]{4, 3, 4},
		new int[]{3, 2, 1},
		new int[]{2, 1},
	};

	private static Vector3[] opponentOffsets = new Vector3[]
	{
		new Vector3(16.0f, 0.0f, -50.0f),
		new Vector3(24.0f, 0.0f, -50.0f),
		new Vector3(32.0f, 0.0f, -75.0f),
	};

	private static Vector3[] playerOffsets = new Vector3[]
	{
		new Vector3(16.0f, 0.0f, 50.0f),
		new Vector3(24.0f, 0.0f, 50.0f),
		new Vector3(32.0f, 0.0f, 75.0f),
	};

	#endregion


	//=========================================================================
	//	Static method
	//=========================================================================
	#region Static method

	public static List<Vector3> GetFormation(Const.Team team, int size)
	{
		Vector3 offsets = GetOffsets(team, size);
		List<Vector3> positions = new List<Vector3>();

		int[] soldiersPerRow = GetSoldiersPerRow(size);
		for(int i = 0; i < soldiersPerRow.Length; ++i)
		{
			int count = soldiersPerRow[i];
			int half = count / 2;
			// A row starts half its count of spacings left of centre, and even rows shift right by
			// half a spacing. With spacing 16, four soldiers sit at -24, -8, 8, 24 and three at
			// -16, 0, 16.
			Vector3 start = new Vector3(offsets.x * -half, offsets.y, 0.0f);
			if(half * 2 == count)
			{
				start.x = start.x + offsets.x / 2.0f;
			}

			// Generate coordinates.
			for(int j = 0; j < count; ++j)
			{
				Vector3 position = start + new Vector3(offsets.x* j, offsets.y, offsets.z * i);
				positions.Add(position);
			}
		}

		return positions;
	}

	/// <summary>
	/// Sums the row counts, giving 11 for size 0, which matches how many positions GetFormation
	/// returns.
	/// </summary>
	public static int GetSoldierCount(int size)
	{
		int[] soldiersPerRow = GetSoldiersPerRow(size);
		int count = 0;
		foreach(int soldiersOnRow in soldiersPerRow)
		{
			count += soldiersOnRow;
		}
		return count;
	}

	private static Vector3 GetOffsets(Const.Team team, int size)
	{
		// Size must be 0 to 2, and any team other than Player uses the opponent offsets.
		return team == Const.Team.Player ? playerOffsets[size] : opponentOffsets[size];
	}

	private static int[] GetSoldiersPerRow(int size)
	{
		return formation[size];
	}

	#endregion
}
