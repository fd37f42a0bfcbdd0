/*
 * Defines two fog-of-war modes, three reveal states (Hidden is 0) and a rectangle of tiles given
 * by minimum and maximum X and Y.
 */
using UnityEngine;

namespace BB2.FogOfWar
{
	public enum FogOfWarType
	{
		ShowOnly,
		Persistant
	};
	
	public enum RevealedStatus
	{
		Hidden   = 0x0,
		Revealed = 0x1,
		Visible	 = 0x2,
	}
	
	public struct ZoneLocation
	{
		public int minXTile;
		public int minYTile;
		public int maxXTile;
		public int maxYTile;
	}
}
