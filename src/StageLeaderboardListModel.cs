/// <summary>
/// The leaderboard list of one stage of an event (ShowStageLb).
/// </summary>
public class StageLeaderboardListModel : LeaderboardListModel
{
	public ThriftMasterData.Stage Stage { get; private set; }

	public StageLeaderboardListModel(EventStatus.Event evt, ThriftMasterData.Stage stage, EventPointTypeModel eptModel) : base(evt, eptModel)
	{
		Stage = stage;
	}
}
