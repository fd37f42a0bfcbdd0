// Stand-in for the SELLEVAN SDK's web channel (SELLEVAN.Internal.Web): SDKWebUtil.Execute and the
// SDKWebCallbackHandler callback interface. Requests go to the server that BaseUrl names (the host
// points it at the client's server setting); replies reach the handler on the main thread, in a
// later frame.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine;

namespace SELLEVAN.Internal.Web
{
	/// <summary>Receives the reply of one SDK web request.</summary>
	public interface SDKWebCallbackHandler
	{
		void onSuccess(string message);

		void onFailure(string message);
	}

	public static class SDKWebUtil
	{
		/// <summary>The SDK's server: the local server stand-in, as the host's setting gives it.</summary>
		public static Func<string> BaseUrl = () => "http://localhost:8090";

		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		/// <summary>Sends method path?query with body as JSON; handler (may be null) gets the reply text.</summary>
		public static void Execute(string method, string path, Dictionary<string, string> query, Dictionary<string, object> body, SDKWebCallbackHandler handler)
		{
			var request = Request(method, path, query, body);
			var dispatcher = handler != null ? SDKWebDispatcher.Get() : null;
			Task.Run(async () =>
			{
				var reply = await Send(request).ConfigureAwait(false);
				if (dispatcher != null)
				{
					dispatcher.Post(() => Answer(handler, reply));
				}
			});
		}

		/// <summary>
		/// The same request, answered before it returns: the billing stand-in's wallet and purchase
		/// answer their callers at once, as the SDK's cached wallet does.
		/// </summary>
		internal static void ExecuteNow(string method, string path, Dictionary<string, object> body, SDKWebCallbackHandler handler)
		{
			Answer(handler, Send(Request(method, path, null, body)).GetAwaiter().GetResult());
		}

		static HttpRequestMessage Request(string method, string path, Dictionary<string, string> query, Dictionary<string, object> body)
		{
			var url = BaseUrl().TrimEnd('/') + path;
			if (query != null && query.Count > 0)
			{
				url += "?" + string.Join("&", query.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? string.Empty)));
			}
			var request = new HttpRequestMessage(new HttpMethod(method), url);
			var token = LCDSDK.GetAccessToken();
			if (!string.IsNullOrEmpty(token))
			{
				request.Headers.TryAddWithoutValidation("sellevan-token", token);
			}
			if (body != null)
			{
				request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
			}
			return request;
		}

		/// <summary>Whether the server took the request, and its reply text (or why it failed).</summary>
		static async Task<KeyValuePair<bool, string>> Send(HttpRequestMessage request)
		{
			try
			{
				using (var response = await client.SendAsync(request).ConfigureAwait(false))
				{
					string text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
					bool ok = response.IsSuccessStatusCode;
					if (!ok && string.IsNullOrEmpty(text))
					{
						text = ((int)response.StatusCode).ToString() + " " + response.ReasonPhrase;
					}
					return new KeyValuePair<bool, string>(ok, text);
				}
			}
			catch (Exception e)
			{
				return new KeyValuePair<bool, string>(false, e.Message);
			}
			finally
			{
				request.Dispose();
			}
		}

		static void Answer(SDKWebCallbackHandler handler, KeyValuePair<bool, string> reply)
		{
			if (reply.Key)
			{
				handler.onSuccess(reply.Value);
			}
			else
			{
				handler.onFailure(reply.Value);
			}
		}
	}

	/// <summary>Runs the SDK's callbacks on the main thread, in its Update.</summary>
	internal class SDKWebDispatcher : MonoBehaviour
	{
		static SDKWebDispatcher instance;
		readonly ConcurrentQueue<Action> pending = new ConcurrentQueue<Action>();

		internal static SDKWebDispatcher Get()
		{
			if (!instance)
			{
				var go = new GameObject("SELLEVANSDK");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<SDKWebDispatcher>();
			}
			return instance;
		}

		internal void Post(Action action)
		{
			pending.Enqueue(action);
		}

		void Update()
		{
			Action action;
			while (pending.TryDequeue(out action))
			{
				action();
			}
		}
	}
}
