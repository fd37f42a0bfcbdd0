/// <summary>
/// Which regions the region list shows: the campaign's (Normal) or the live events' (Events).
/// </summary>
public class RegionListSceneModel
{
    public enum RegionListState
    {
        Normal,
        Events
    }

    public RegionListState State { get; set; }
}
