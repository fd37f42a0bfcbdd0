using System;
using System.Collections.Generic;

namespace BridaFen.TournamentModule.Model
{
	/// <summary>
	/// One match of a bracket tree. Its two slots hold the users placed in it, or else the
	/// winners of the two matches that feed it (previousMatches). It has ended once it has a
	/// winner.
	/// </summary>
	public class TournamentMatch
	{
		public TournamentMatch(string id, DateTime scheduledStartTime, DateTime scheduledEndTime, long? winnerId = null, long? loserId = null,
			List<TournamentUser> users = null, DateTime? startedAt = null, DateTime? endedAt = null, List<TournamentMatch> previousMatches = null)
		{
			this.id = id;
			this.scheduledStartTime = scheduledStartTime;
			this.scheduledEndTime = scheduledEndTime;
			this.winnerId = winnerId;
			this.loserId = loserId;
			this.users = users ?? new List<TournamentUser>();
			this.startedAt = startedAt;
			this.endedAt = endedAt;
			this.previousMatches = previousMatches ?? new List<TournamentMatch>();
		}

		public string id { get; private set; }
		public DateTime scheduledStartTime { get; private set; }
		public DateTime scheduledEndTime { get; private set; }
		public long? winnerId { get; private set; }
		public long? loserId { get; private set; }
		public List<TournamentUser> users { get; private set; }
		public DateTime? startedAt { get; private set; }
		public DateTime? endedAt { get; private set; }
		public List<TournamentMatch> previousMatches { get; private set; }

		public TournamentMatch GetPreviousMatch(int index)
		{
			return index < previousMatches.Count ? previousMatches[index] : null;
		}

		/// <summary>
		/// The user in slot index (0 or 1), or null while the match feeding it has not ended.
		/// </summary>
		public TournamentUser GetUser(int index)
		{
			if (index < users.Count)
			{
				return users[index];
			}
			var previous = GetPreviousMatch(index);
			return previous != null ? previous.GetUserByResult(true) : null;
		}

		public bool HasAnyUsers()
		{
			return GetUser(0) != null || GetUser(1) != null;
		}

		public bool HasEnded()
		{
			return winnerId.HasValue;
		}

		public bool IsUserWinner(TournamentUser user)
		{
			return user != null && winnerId.HasValue && winnerId.Value == user.userId;
		}

		/// <summary>
		/// The winner (true) or loser (false) once the match has ended, else null.
		/// </summary>
		public TournamentUser GetUserByResult(bool winner)
		{
			if (!HasEnded())
			{
				return null;
			}
			for (int i = 0; i < 2; i++)
			{
				var user = GetUser(i);
				if (user != null && IsUserWinner(user) == winner)
				{
					return user;
				}
			}
			return null;
		}
	}
}
