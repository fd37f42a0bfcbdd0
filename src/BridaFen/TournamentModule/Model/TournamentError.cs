namespace BridaFen.TournamentModule.Model
{
	/// <summary>
	/// A failed tournament request: the server's error code (or the HTTP status, 0 with no
	/// connection) and its message.
	/// </summary>
	public class TournamentError
	{
		public TournamentError(int errorCode, string message)
		{
			this.errorCode = errorCode;
			this.message = message;
		}

		public int errorCode { get; private set; }
		public string message { get; private set; }
	}
}
