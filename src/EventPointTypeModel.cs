/// <summary>
/// Which event points a list or leaderboard shows: the player's own (Solo) or the guild's.
/// </summary>
public class EventPointTypeModel
{
    public Const.EventPointType Type { get; private set; }

    public EventPointTypeModel(Const.EventPointType type)
    {
        Type = type;
    }
}
