namespace BridaFen.TournamentModule.Model
{
	/// <summary>
	/// A round's bracket: the match tree (its top is the final) and the match for third place.
	/// </summary>
	public class TournamentBracket
	{
		public TournamentBracket(string id, TournamentMatch matchTree, TournamentMatch consolationMatch)
		{
			this.id = id;
			this.matchTree = matchTree;
			this.consolationMatch = consolationMatch;
		}

		public string id { get; private set; }
		public TournamentMatch matchTree { get; private set; }
		public TournamentMatch consolationMatch { get; private set; }
	}
}
