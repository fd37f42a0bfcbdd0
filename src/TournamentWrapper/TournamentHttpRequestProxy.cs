using System;
using System.Collections.Generic;
using System.Linq;
using BridaFen.Supernova.Client;
using BridaFen.TournamentModule.Model;
using Newtonsoft.Json;

/// <summary>
/// The tournament module's HTTP calls, through the game's server connection (session header,
/// versions); the callback gets the status and the raw body, 0 when no reply came.
/// </summary>
public class TournamentHttpRequestProxy : IHttpRequestProxy
{
	public void Get(string urlPath, Dictionary<string, string> queryParams, HttpResponseCallback callback)
	{
		SupernovaRequest.Get<string>(WithQuery(urlPath, queryParams), json => callback(200, json), (error, retry) => OnError(error, callback));
	}

	public void Post(string urlPath, Dictionary<string, string> queryParams, string body, HttpResponseCallback callback)
	{
		SupernovaRequest.Post<string>(WithQuery(urlPath, queryParams), body ?? string.Empty, json => callback(200, json), (error, retry) => OnError(error, callback));
	}

	static void OnError(SupernovaError error, HttpResponseCallback callback)
	{
		callback((int)error.StatusCode, JsonConvert.SerializeObject(error));
	}

	static string WithQuery(string urlPath, Dictionary<string, string> queryParams)
	{
		if (queryParams == null || queryParams.Count == 0)
		{
			return urlPath;
		}
		return urlPath + "?" + string.Join("&", queryParams.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
	}
}
