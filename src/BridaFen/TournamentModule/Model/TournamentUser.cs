namespace BridaFen.TournamentModule.Model
{
	/// <summary>
	/// A player in a bracket; userData is the game's own JSON about them (TournamentUserData).
	/// </summary>
	public class TournamentUser
	{
		public TournamentUser(long userId, string userName, string userData)
		{
			this.userId = userId;
			this.userName = userName;
			this.userData = userData;
		}

		public long userId { get; private set; }
		public string userName { get; private set; }
		public string userData { get; private set; }
	}
}
