/*
 * Shows a PvP league badge together with a row of star sprites. Setting League derives a badge
 * path. Setting BadgePath starts an asset change through the InstanceProxy base. The OnLoad
 * callback, set in the constructor, then replaces the previous badge instance with a new child,
 * reads its star colour, and lights as many stars as the league's position within its tier.
 */
using UnityEngine;

public class LegacyPvPRankIconProxy : InstanceProxy<GameObject>
{
    private GameObject currentBadge;
    private PvpRankStarColor rankStarColor;

    private ThriftMasterData.PvpLeague league;
    private string badgePath;

    public UISprite[] Stars;

    public ThriftMasterData.PvpLeague League
    {
        get { return league; }
        set 
        { 
            league = value;
            // league is stored before BadgePath is assigned because the load callback reads League
            // to count the stars.
            BadgePath = AssetPath.GetLegacyLeagueIconPath(league);
        }
    }

    public string BadgePath
    {
        get { return badgePath; }
        set { ChangeAsset(value); badgePath = value; }
    }

    public Color StarColor
    {
        get
        {
            if (rankStarColor != null)
                return this.rankStarColor.StarColor;

            // Yellow is the fallback colour until a loaded badge supplies a PvpRankStarColor.
            return Color.yellow;
        }
    }

    public LegacyPvPRankIconProxy()
    {
        OnLoad = delegate(GameObject badgePrefab)
        {
            if (currentBadge != null)
            {
                GameObject.Destroy(currentBadge);
                currentBadge = null;
                // Stars are switched off along with the old badge, so none stay lit when the new
                // prefab is null.
                LightUpStars(0);
            }

            if (badgePrefab != null)
            {
                GameObject instance = (GameObject)GameObject.Instantiate(badgePrefab);
                currentBadge = instance;
                rankStarColor = currentBadge.GetComponent<PvpRankStarColor>();
                currentBadge.transform.parent = this.transform;
                currentBadge.transform.localPosition = Vector3.zero;
                currentBadge.transform.localScale = Vector3.one;
                // Parenting, zero offset and unit scale place the badge at this proxy's origin
                // before its children's layers are adjusted and it is shown.
                BBUtils.ChangeChildrenLayer(currentBadge);
                currentBadge.SetActive(true);
                LightUpStars(GetStarCount(this.League));
            }
        };
    }

    public void LightUpStars(int starCount)
    {
        for (int i = 0; i < Stars.Length; ++i)
        {
            // Each star sprite must have its inner UISprite as its first child. The outline and
            // the inner sprite both take StarColor, and only inner sprites with an index below
            // starCount are enabled.
            UISprite inner = Stars[i].transform.GetChild(0).GetComponent<UISprite>();
            inner.color = StarColor;
            Stars[i].color = StarColor;

            if (i < starCount)
            {
                inner.enabled = true;
            }
            else
            {
                inner.enabled = false;
            }            
        }
    }

    public static int GetStarCount(ThriftMasterData.PvpLeague league)
    {
        // League ids start at 1, so with L leagues per tier, ids 1 to L give 1 to L stars and id
        // L+1 starts again at one star.
        return (league.Id - 1) % ThriftMasterData.PvpLeague.LeaguesPerTier + 1;
    }
}
