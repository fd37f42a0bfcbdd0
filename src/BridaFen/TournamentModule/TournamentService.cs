/*
 * Fetches one tournament through the given HTTP proxy and hands the callback either the tournament
 * or an error.
 */
using System.Collections.Generic;
using BridaFen.Supernova.Client;
using BridaFen.TournamentModule.Model;

namespace BridaFen.TournamentModule {
	public class TournamentService {

		/// <summary>
		/// Requests a tournament with its zones; the callback gets it or an error, as
		/// BracketService's calls do.
		/// </summary>
		public static void GetTournament(IHttpRequestProxy proxy, string tournamentId, GetTournamentCallback callback) {
			var paramsDictionary = new Dictionary<string, string>();
			paramsDictionary.Add("tournamentId", tournamentId);

			proxy.Get("/tournament/getTournament", paramsDictionary, delegate(int statusCode, string json) {
				// Without a callback the reply is dropped without even being parsed.
				if (callback == null) return;

				// Status 0, any status of 400 or above, or a null body counts as a transport
				// failure, and the raw body goes into the error.
				if (statusCode == 0 || statusCode >= 400 || json == null) {
					callback(null, new TournamentError(statusCode, json));
					return;
				}

				var responseObj = Newtonsoft.Json.JsonConvert.DeserializeObject<SupernovaResponseData<Tournament>>(json);
				// A status below 400 can still carry Success false; the envelope's error code and
				// reason are then passed on.
				if (!responseObj.Success) {
					callback(null, new TournamentError(responseObj.ErrorCode, responseObj.Reason));
					return;
				}
				callback(responseObj.Result, null);
			});
		}

		public delegate void GetTournamentCallback(Tournament tournament, TournamentError error);
	}
}
