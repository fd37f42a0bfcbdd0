/*
 * RedirectParams bundles a redirect type, destination and ids, filled by hand or from a banner or
 * chat announcement record. RedirectTo passes its serialized instance to
 * SceneRouter.RedirectToScene when OnClick is called.
 */
using UnityEngine;

[System.Serializable]
public class RedirectParams
{
    public Const.RedirectType RedirectType;
    public string Destination;
    public int GachaId, RegionId, BundleId, CharacterId, newsId;

    public RedirectParams(Const.RedirectType type, string dest, int gachaId = 0, int regionId = 0, int bundleId = -1, int newsId = -1)
    {
        this.RedirectType = type;
        this.Destination = dest;
        this.GachaId = gachaId;
        this.RegionId = regionId;
        this.BundleId = bundleId;
        this.newsId = newsId;
    }

    public RedirectParams(ThriftMasterData.Banner banner)
    {
        // Fields not copied here keep the type default, so newsId and CharacterId stay 0 rather
        // than the -1 the first constructor uses for newsId.
        this.RedirectType = (Const.RedirectType)banner.Type;
        this.Destination = banner.Destination;
        this.GachaId = banner.GachaId;
        this.RegionId = banner.RegionId;
        this.BundleId = banner.BundleId;
    }

    public RedirectParams(ThriftMasterData.ChatAnnouncement announcement)
    {
        // BundleId, CharacterId and newsId are left at 0 here.
        this.RedirectType = (Const.RedirectType)announcement.Type;
        this.Destination = announcement.Destination;
        this.GachaId = announcement.GachaId;
        this.RegionId = announcement.RegionId;
    }
}

public class RedirectTo : MonoBehaviour
{
    public RedirectParams redirectParams;

    public void OnClick()
    {
        SceneRouter.RedirectToScene(redirectParams);
    }
}
