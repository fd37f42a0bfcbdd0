/*
 * Wraps two tournament endpoints. Each sends a GET with query parameters through the proxy and, in
 * the response handler, turns the status code and JSON body into either domain objects or a
 * TournamentError for the callback. Transport failures report the status and the raw body, a
 * parsed response with Success false reports the server's code and reason, and otherwise the
 * result is converted through factories. A null callback means the response is ignored.
 */
using System;
using System.Collections.Generic;
using BridaFen.TournamentModule.Internal.Model;
using BridaFen.TournamentModule.Internal.Factory;
using BridaFen.TournamentModule.Model;
using BridaFen.Supernova.Client;

namespace BridaFen.TournamentModule {
	public class BracketService {

		public static void GetPlayerBrackets(IHttpRequestProxy proxy, string tournamentId, GetPlayerBracketsCallback callback, bool latestBracketOnly=false) {
			var paramsDictionary = new Dictionary<String, String>();
			paramsDictionary.Add("tournamentId", tournamentId);
			// The flag is sent as the string "true" or "false".
			paramsDictionary.Add("latestBracketOnly", latestBracketOnly ? "true" : "false");
            
            proxy.Get("/tournament/user/getBrackets", paramsDictionary, delegate(int statusCode, string json) {
				if (callback == null) return;

				// Status 0, any status of 400 or more, or a missing body counts as a failure. For
				// example, a 404 yields TournamentError(404, body).
				if (statusCode == 0 || statusCode >= 400 || json == null) {
					callback(null, new TournamentError(statusCode, json));
                    return;					
				}

                // The body is a response wrapper whose Success flag decides between the error path
                // and reading Result.
                SupernovaResponseData<SnovaPlayerBrackets> responseObj = Newtonsoft.Json.JsonConvert.DeserializeObject<SupernovaResponseData<SnovaPlayerBrackets>>(json);
                if (!responseObj.Success) {
                    callback(null, new TournamentError(responseObj.ErrorCode, responseObj.Reason));
                    return;
                }

                List<TournamentBracketZone> bracketZones = new List<TournamentBracketZone>();
				// Zones are converted in response order, so the list keeps the server's order.
				foreach(var zone in responseObj.Result.Zones) {
					bracketZones.Add(TournamentBracketZoneFactory.createTournamentBracketZone(zone));
				}
				callback(bracketZones, null);
			});
		}

		public static void GetNextMatch(IHttpRequestProxy proxy, string tournamentId, GetNextMatchCallback callback) {
			Dictionary<string, string> paramsDictionary = new Dictionary<string, string>();
			paramsDictionary.Add ("tournamentId", tournamentId);

			proxy.Get ("/tournament/user/getNextMatch", paramsDictionary, delegate(int statusCode, string json) {
				if (callback == null) return;

				if (statusCode == 0 || statusCode >= 400 || json == null) {
					callback (null, new TournamentError (statusCode, json));
					return;
				}

				var responseObj = Newtonsoft.Json.JsonConvert.DeserializeObject<SupernovaResponseData<SnovaUpcomingMatch>> (json);
				if (!responseObj.Success) {
					callback (null, new TournamentError (responseObj.ErrorCode, responseObj.Reason));
					return;
				}

				var match = UpcomingMatchFactory.createUpcomingMatch (responseObj.Result);
				callback (match, null);
			});

		}

		/// <summary>
		/// On every path the callback receives exactly one non-null argument, either the result or
		/// the error.
		/// </summary>
		public delegate void GetNextMatchCallback(TournamentUpcomingMatch match, TournamentError error);
		public delegate void GetPlayerBracketsCallback(List<TournamentBracketZone> bracketZones, TournamentError error);
	}

}
