/// <summary>
/// The leaderboard list scene's model: the event whose ranking is shown, solo or guild.
/// </summary>
public class LeaderboardListModel
{
	public EventStatus.Event Event { get; private set; }
	public EventPointTypeModel EPTModel { get; private set; }

	public LeaderboardListModel(EventStatus.Event evt, EventPointTypeModel eptModel)
	{
		Event = evt;
		EPTModel = eptModel;
	}
}
