using ThriftMasterData;

public static partial class BBUtils
{
	/// <summary>
	/// Seconds a tournament match stays open after its scheduled start (master data
	/// "tournament_matchup_window", 60 by default).
	/// </summary>
	public static int GetTournamentMatchWindow()
	{
		return KeyValue.GetIntValue("tournament_matchup_window", 60);
	}
}
