/*
 * Computes local positions for a formation of soldiers from a size index of 0 to 2, which are the
 * only valid indexes into the tables below. Each row is centred on x = 0, and rows step along z,
 * positive for the player and negative for the opponent.
 */
using BridaFen.Supernova.Client;
using System.Collections.Generic;
using UnityEngine;

namespace BattleScene
{
	public class BattleSoldierFormation : Singleton<BattleSoldierFormation>
	{
    	/// <summary>
    	/// Soldiers per row for each size index: index 0 gives 11 soldiers in rows of 4, 3 and 4;
    	/// index 1 gives 6; index 2 gives 3.
    	/// </summary>
    	private static int[][] formation = new int[][] {
        	new int[] {4, 3, 4},
            new int[] {3, 2, 1},
            new int[] {2, 1}
	    };
    
	    private static Vector3[] opponentOffsets = new Vector3[] {
	        new Vector3(16, 0, -50),
	        new Vector3(24, 0, -50),
	        new Vector3(32, 0, -75)
	    };
	    
	    private static Vector3[] playerOffsets = new Vector3[] {
	        new Vector3(16, 0, 50),
	        new Vector3(24, 0, 50),
	        new Vector3(32, 0, 75)
	    };

    	public static List<Vector3> GetFormation(Const.Team team, int size)
    	{
	        Vector3 offsets = GetOffsets(team, size);
	        List<Vector3> positions = new List<Vector3>();
	
	        int[] rows = GetSoldiersPerRow(size);
	
	        for (int i = 0; i < rows.Length; i ++)
	        {
	            int numSoldiers = rows[i];
	            // Example for the player at size 0 (x offset 16): row 0 has 4 soldiers, startPoint
	            // is 2, and the row starts at -32, which moves to -24 because the count is even,
	            // giving x values of -24, -8, 8 and 24 at z 0. Row 1 has 3 soldiers, startPoint is
	            // 1, the row starts at -16, and its x values are -16, 0 and 16 at z 50.
	            int startPoint = numSoldiers / 2;
	
	            Vector3 row = new Vector3(offsets.x * -startPoint, offsets.y, 0);
	
	            if (startPoint * 2 == numSoldiers)
	            {
	                row.x += offsets.x / 2;
	            }
	
	            for (int j = 0; j < numSoldiers; j ++)
	            {
	                Vector3 p = row + new Vector3(offsets.x * j, offsets.y, offsets.z * i);
	                positions.Add(p);
	            }
	        }

	        return positions;
	    }

	    private static Vector3 GetOffsets(Const.Team team, int size)
	    {
	        if (team == Const.Team.Player)
	        {
	            return playerOffsets[size];
	        }
	        else
	        {
	            return opponentOffsets[size];
	        }
	    }

	    private static int[] GetSoldiersPerRow(int size)
	    {
	        return formation[size];
	    }
	}
}
