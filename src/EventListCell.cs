/*
 * Sets up an event region list cell: shows the region name, stores its id in the inherited
 * RegionId, and picks a status icon sprite.
 */
using UnityEngine;
using BridaFen.Supernova.Client;

public class EventListCell : RegionListCell
{
    public UILabel titleLabel;
    public UISprite statusSprite;

    public void Initialize(ThriftMasterData.Region region, GamerProgress.StatusType status)
    {
        titleLabel.text = region.RegionName;
        RegionId = region.Id;

        // Unlocked and Started share the open icon; any other status leaves the sprite unchanged.
        switch (status)
        {
            case GamerProgress.StatusType.Locked:
                statusSprite.spriteName = "chapterselect_icon_lock";
                break;
            case GamerProgress.StatusType.Unlocked:
                statusSprite.spriteName = "icon_stagestatus_open";
                break;
            case GamerProgress.StatusType.Started:
                statusSprite.spriteName = "icon_stagestatus_open";
                break;
            case GamerProgress.StatusType.Cleared:
                statusSprite.spriteName = "check";
                break;

        }
    }
}
