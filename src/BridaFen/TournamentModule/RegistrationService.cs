using System.Collections.Generic;
using BridaFen.Supernova.Client;
using BridaFen.TournamentModule.Model;

namespace BridaFen.TournamentModule {
	public class RegistrationService {

		/// <summary>
		/// Enters the player in a zone of a tournament, with the game's JSON about the player
		/// (shown to opponents); the callback gets null on success, else the error.
		/// </summary>
		public static void register(IHttpRequestProxy proxy, string tournamentId, string zoneId, string userData, RegisterCallback callback) {
			var paramsDictionary = new Dictionary<string, string>();
			paramsDictionary.Add("tournamentId", tournamentId);
			paramsDictionary.Add("zoneId", zoneId);

			proxy.Post("/tournament/user/register", paramsDictionary, userData, delegate(int statusCode, string json) {
				if (callback == null) return;

				if (statusCode == 0 || statusCode >= 400 || json == null) {
					callback(new TournamentError(statusCode, json));
					return;
				}

				var responseObj = Newtonsoft.Json.JsonConvert.DeserializeObject<SupernovaResponse>(json);
				callback(responseObj.Success ? null : new TournamentError(responseObj.ErrorCode, responseObj.Reason));
			});
		}

		public delegate void RegisterCallback(TournamentError error);
	}
}
