namespace BridaFen.TournamentModule.Model
{
	/// <summary>
	/// A zone (tier of play) of a tournament, with its entry fee.
	/// </summary>
	public class TournamentZone
	{
		public string id { get; set; }
		public string name { get; set; }
		public int? currentRoundIndex { get; set; }
		public string registrationFeeItemType { get; set; }
		public int registrationFee { get; set; }
	}
}
