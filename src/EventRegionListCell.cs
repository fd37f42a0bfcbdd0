/*
 * Event-list variant of a region cell. After the base setup, it swaps the status icon according to
 * the player's progress state, and Unlocked and Started share the same open icon.
 */
using ThriftMasterData;
using BridaFen.MVP;

using UnityEngine;
using UnityEngine.UI;

public class EventRegionListCell : RegionListCell
{
  public override void Initialize(Region region, GamerProgress.StatusType status)
  {
    base.Initialize(region, status);
    // A status outside these four cases leaves the sprite untouched, so it keeps whatever the
    // prefab or an earlier Initialize set.
    switch (status) {
      case GamerProgress.StatusType.Locked:
        statusImage.sprite = Singleton<SpriteManager>.Instance.GetSpriteByName("icon_chapterlock");
        break;
      case GamerProgress.StatusType.Unlocked:
        statusImage.sprite = Singleton<SpriteManager>.Instance.GetSpriteByName("icon_stagestatus_open");
        break;
      case GamerProgress.StatusType.Started:
        statusImage.sprite = Singleton<SpriteManager>.Instance.GetSpriteByName("icon_stagestatus_open");
        break;
      case GamerProgress.StatusType.Cleared:
        statusImage.sprite = Singleton<SpriteManager>.Instance.GetSpriteByName("check");
        break;
    }
  }
}
