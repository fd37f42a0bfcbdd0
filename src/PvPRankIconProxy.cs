/*
 * Shows a PvP rank badge with stars. Setting League derives a badge asset path from the league's
 * tier and hands it to ChangeAsset. The load callback set in the constructor then replaces any
 * previous badge with an instance of the loaded prefab and parents it under this object. It lights
 * one star per league within the tier, tinted with the badge's star color.
 */
using UnityEngine;
using BridaFen.Supernova.Client;

using ThriftMasterData;


public class PvPRankIconProxy : InstanceProxy<GameObject> {
	public UISprite[] Stars;
	
	private GameObject currentBadge;
	private PvpRankStarColor rankStarColor;
	private ThriftMasterData.PvpLeague league;
	private string badgePath;
	
	public PvPRankIconProxy():base()
	{
		OnLoad = delegate(GameObject badgePrefab) 
		{
			// The old badge is destroyed and all star masks switched off before the new one is
			// placed, so a null prefab leaves no badge and no lit stars.
			if (currentBadge!=null)
			{
				GameObject.Destroy(currentBadge);
				currentBadge=null;
				LightUpStars(0);
			}
			
			if (badgePrefab!=null) 
			{
				var badgeObject = (GameObject) GameObject.Instantiate(badgePrefab);
				currentBadge = badgeObject;
				rankStarColor = currentBadge.GetComponent<PvpRankStarColor>();
				currentBadge.transform.parent = this.gameObject.transform;
				currentBadge.transform.localPosition=Vector3.zero;
				currentBadge.transform.localScale=Vector3.one;
				BBUtils.ChangeChildrenLayer(currentBadge);
				currentBadge.SetActive(true);

				LightUpStars(GetStarCount(league));
			}
		};
	}

	public ThriftMasterData.PvpLeague League { 
		get{
			return league; 
		}
		set{
			// league is stored before BadgePath so the load callback counts stars for the new
			// league.
			league = value;
			BadgePath = AssetPath.GetLeagueIconPath(league.GetTier());
		}
	}

	public string BadgePath { 
		get{
			return badgePath;
		}
		set {
			ChangeAsset(value);
			badgePath = value;
		}
	}
	
	public Color StarColor { 
		get{
			if (rankStarColor!=null)
			{
				return rankStarColor.StarColor;
			}
			// Falls back to yellow when no badge has loaded or the badge has no PvpRankStarColor
			// component.
			return Color.yellow;
		}
	}
	
	public void LightUpStars(int starCount)
	{
		for(int index=0;index<Stars.Length;index++)
		{
			// Each star's first child is its fill mask, enabled for the first starCount stars and
			// disabled for the rest; every star and mask gets the current star color.
			UISprite starMask = Stars[index].transform.GetChild(0).GetComponent<UISprite>();
			
			starMask.color = this.StarColor; 
			Stars[index].color = this.StarColor; 
			
			if (index < starCount)
				starMask.enabled = true;
			else
				starMask.enabled = false;
		}
	}
	
    public static int GetStarCount(ThriftMasterData.PvpLeague league)
	{
		// Gives the league's position within its tier, counting from 1. With three leagues per
		// tier, Id 5 gives (4 % 3) + 1 = 2.
		return ((league.Id - 1) % ThriftMasterData.PvpLeague.LeaguesPerTier) + 1;
	}
}
