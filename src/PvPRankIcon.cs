/*
 * Shows the player's PvP rank: the league number divided by the star sprite count picks the
 * symbol, and the remainder is how many stars take that symbol's color, the rest turning white
 * when starAutoSetup is on.
 */
using UnityEngine;
using BridaFen.Supernova.Client;

public class PvPRankIcon : MonoBehaviour
{
	[System.Serializable]
	public struct SymbolDesc
	{
		public Texture symbolTexture;
		public Color starColor;
	}

	public SymbolDesc[] symbolDescs;

	public UITexture symbolTexture;
	public UISprite[] starSprites;

	public bool starAutoSetup;
	
	// Use this for initialization
	public void Start ()
	{
		GamerPvp pvp = ModelManager.Instance.Get<Gamer>().Pvp;
		int currLeague = pvp.CurrentLeague;
		int symbolIdx = Mathf.FloorToInt(currLeague/starSprites.Length);
		// With 3 star sprites, league 7 gives symbol 2 and 1 colored star.
		int starNum = currLeague%starSprites.Length;
		symbolTexture.mainTexture = symbolDescs[symbolIdx].symbolTexture;

		if (starAutoSetup)
		{
			for( int i=0; i<starSprites.Length; ++i )
			{
				if( i < starNum )
				{
					starSprites[i].color = symbolDescs[symbolIdx].starColor;
				}
				else
				{
					starSprites[i].color = new Color(1f, 1f, 1f);
				}
			}
		}
	}
}
