/// <summary>
/// The event rewards list scene's model: the event, the player's and the guild's points, and the
/// tab to open on.
/// </summary>
public class EventRewardsListModel
{
	public enum TabCategory
	{
		Ep
	}

	public int EventId { get; private set; }
	public long SoloScore { get; private set; }
	public long GuildScore { get; private set; }
	public TabCategory Tab { get; set; }
	public EventPointTypeModel EPTModel { get; private set; }

	public EventRewardsListModel(int eventId, long soloScore, long guildScore, TabCategory tab, EventPointTypeModel eptModel)
	{
		EventId = eventId;
		SoloScore = soloScore;
		GuildScore = guildScore;
		Tab = tab;
		EPTModel = eptModel;
	}
}
