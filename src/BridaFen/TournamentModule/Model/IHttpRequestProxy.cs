/*
 * Sends HTTP GET and POST requests to a URL path with query parameters; POST also sends a body,
 * and both answer through a callback with the status code and JSON text.
 */
using System.Security.Cryptography.X509Certificates;

using  System.Collections.Generic;

namespace BridaFen.TournamentModule.Model
{
	public delegate void HttpResponseCallback(int statusCode, string json);
	
	public interface IHttpRequestProxy
	{
		void Get(string urlPath, Dictionary<string,string> queryParams, HttpResponseCallback callback);
		
		void Post(string urlPath,
			Dictionary<string,string> queryParams,
			string body,
			HttpResponseCallback callback);
	}
}
