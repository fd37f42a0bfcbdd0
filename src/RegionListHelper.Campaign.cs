using System;
using System.Collections;

/// <summary>
/// The region and stage list routes of the campaign buttons: they go through SceneRouter when the
/// region can be opened, and hand over to the caller's fallback when it cannot.
/// </summary>
public static partial class RegionListHelper
{
    /// <summary>
    /// Opens the region list; the event list needs the SD event to be live, or the fallback runs
    /// instead (without a fallback, the normal list opens).
    /// </summary>
    public static void GotoRegionListWithEventCheck (bool gotoEvents, Action onEventCheckFailed)
    {
        if (gotoEvents && !IsEventSDExist && onEventCheckFailed != null) {
            onEventCheckFailed ();
            return;
        }
        SceneRouter.ToRegionListScene (gotoEvents);
    }

    /// <summary>
    /// Opens the region's stage list when the region exists and, for an event region, is open to
    /// the player; otherwise the fallback runs.
    /// </summary>
    public static IEnumerator GotoStageListWithEventCheck (StartupManager startupManager, int regionId, Action onEventCheckFailed)
    {
        bool eventRegion = EventStatus.IsEventRegion (regionId);
        if (regionId > 0 && (!eventRegion || (EventStatus.IsEventsEnabledForGamer && EventStatus.IsEventRegionAvailable (regionId)))) {
            SceneRouter.ToStageListScene (regionId);
        } else if (onEventCheckFailed != null) {
            onEventCheckFailed ();
        }
        yield break;
    }
}
