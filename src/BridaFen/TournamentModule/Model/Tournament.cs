/*
 * The tournament as the getTournament reply deserializes it: id, registration window and zones.
 */
using System;
using System.Collections.Generic;

namespace BridaFen.TournamentModule.Model
{
	public class Tournament
	{
		public string id { get; set; }
		public DateTime registrationStartTime { get; set; }
		public DateTime registrationEndTime { get; set; }
		public List<TournamentZone> zones { get; set; }
	}
}
