// Stand-in for the PubNub Unity 3.x client (PubNubMessaging.Core): Pubnub, PubnubClientError and the JSON
// library hook. It is local and has no network: a message published on a channel is delivered to the
// subscribers of that channel in this process (in any Pubnub instance), in a later frame, on the main
// thread, through the component on Pubnub.SetGameObject. Replies have PubNub's array form, e.g. a message
// is [message, timetoken, channel] and a publish answer is [1, "Sent", timetoken].
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace PubNubMessaging.Core
{
	public class Pubnub
	{
		static GameObject gameObject;
		static readonly object busLock = new object();
		static readonly Dictionary<string, List<Subscription>> subscribers = new Dictionary<string, List<Subscription>>();
		static readonly Dictionary<string, List<JToken>> history = new Dictionary<string, List<JToken>>();
		const int HistoryLimit = 100;

		readonly List<Subscription> mine = new List<Subscription>();

		class Subscription
		{
			public Pubnub Owner;
			public string Channel;
			public Action<string> Deliver;
		}

		/// <summary>
		/// secretKey, cipherKey and sslOn are ignored here, so messages are neither encrypted nor
		/// sent, whereas the real client encrypts messages when the cipher key is not empty.
		/// </summary>
		public Pubnub(string publishKey, string subscribeKey, string secretKey, string cipherKey, bool sslOn)
		{
			PublishKey = publishKey;
			SubscribeKey = subscribeKey;
			SessionUUID = Guid.NewGuid().ToString();
			JsonPluggableLibrary = new NewtonsoftJsonLibrary();
		}

		public string PublishKey { get; private set; }
		public string SubscribeKey { get; private set; }
		public string SessionUUID { get; set; }
		/// <summary>
		/// The timeout, retry and heartbeat settings are only stored, and nothing in this stub
		/// reads them, whereas the real client uses them for its network requests.
		/// </summary>
		public int SubscribeTimeout { get; set; }
		public int NonSubscribeTimeout { get; set; }
		public int NetworkCheckMaxRetries { get; set; }
		public int NetworkCheckRetryInterval { get; set; }
		public int LocalClientHeartbeatInterval { get; set; }
		public bool EnableResumeOnReconnect { get; set; }
		public IJsonPluggableLibrary JsonPluggableLibrary { get; set; }

		/// <summary>The game object whose component runs the callbacks (made on first use).</summary>
		public static GameObject SetGameObject
		{
			get
			{
				if (!gameObject)
				{
					gameObject = new GameObject("PubnubUnityStandIn");
					gameObject.AddComponent<PubnubCallbackRunner>();
				}
				return gameObject;
			}
			set
			{
				gameObject = value;
				if (gameObject && !gameObject.GetComponent<PubnubCallbackRunner>())
				{
					gameObject.AddComponent<PubnubCallbackRunner>();
				}
			}
		}

		/// <summary>
		/// The channel is taken as one name, so a comma-separated list becomes a single channel
		/// here, unlike PubNub, which subscribes to each listed channel.
		/// </summary>
		public void Subscribe<T>(string channel, Action<T> userCallback, Action<T> connectCallback, Action<PubnubClientError> errorCallback)
		{
			var runner = Runner();
			var subscription = new Subscription { Owner = this, Channel = channel };
			subscription.Deliver = json => runner.Post(() =>
			{
				if (userCallback != null)
				{
					userCallback(Convert<T>(json));
				}
			});
			lock (busLock)
			{
				List<Subscription> list;
				if (!subscribers.TryGetValue(channel, out list))
				{
					subscribers[channel] = list = new List<Subscription>();
				}
				if (list.Any(s => s.Owner == this))
				{
					var error = new PubnubClientError(112, PubnubErrorSeverity.Info, "Already subscribed", PubnubMessageSource.Client, channel);
					runner.Post(() => errorCallback?.Invoke(error));
					return;
				}
				list.Add(subscription);
				mine.Add(subscription);
			}
			var connected = Envelope(1, "Connected", channel);
			runner.Post(() => connectCallback?.Invoke(Convert<T>(connected)));
		}

		public void Unsubscribe<T>(string channel, Action<T> userCallback, Action<T> connectCallback, Action<T> disconnectCallback, Action<PubnubClientError> errorCallback)
		{
			var runner = Runner();
			bool removed;
			lock (busLock)
			{
				List<Subscription> list;
				removed = subscribers.TryGetValue(channel, out list) && list.RemoveAll(s => s.Owner == this) > 0;
				mine.RemoveAll(s => s.Channel == channel);
			}
			if (!removed)
			{
				var error = new PubnubClientError(112, PubnubErrorSeverity.Info, "Channel not subscribed", PubnubMessageSource.Client, channel);
				runner.Post(() => errorCallback?.Invoke(error));
				return;
			}
			var left = Envelope(1, "Unsubscribed from " + channel, channel);
			runner.Post(() =>
			{
				userCallback?.Invoke(Convert<T>(left));
				disconnectCallback?.Invoke(Convert<T>(left));
			});
		}

		public bool Publish<T>(string channel, object message, Action<T> userCallback, Action<PubnubClientError> errorCallback)
		{
			var runner = Runner();
			JToken token;
			try
			{
				token = message == null ? JValue.CreateNull() : JToken.FromObject(message);
			}
			catch (Exception e)
			{
				var error = new PubnubClientError(0, PubnubErrorSeverity.Critical, e.Message, PubnubMessageSource.Client, channel) { DetailedDotNetException = e, IsDotNetException = true };
				runner.Post(() => errorCallback?.Invoke(error));
				return false;
			}
			var timetoken = TimeToken();
			var delivered = new JArray(token, timetoken, channel).ToString(Formatting.None);
			List<Subscription> targets;
			lock (busLock)
			{
				List<JToken> kept;
				if (!history.TryGetValue(channel, out kept))
				{
					history[channel] = kept = new List<JToken>();
				}
				kept.Add(token);
				if (kept.Count > HistoryLimit)
				{
					kept.RemoveAt(0);
				}
				List<Subscription> list;
				targets = subscribers.TryGetValue(channel, out list) ? list.ToList() : new List<Subscription>();
			}
			foreach (var s in targets)
			{
				s.Deliver(delivered);
			}
			var answer = new JArray(1, "Sent", timetoken.ToString()).ToString(Formatting.None);
			runner.Post(() => userCallback?.Invoke(Convert<T>(answer)));
			return true;
		}

		/// <summary>The last count messages of the channel, oldest first: [[m1, m2, ...], start, end].</summary>
		public bool DetailedHistory<T>(string channel, int count, Action<T> userCallback, Action<PubnubClientError> errorCallback)
		{
			var runner = Runner();
			JArray messages;
			lock (busLock)
			{
				List<JToken> kept;
				var list = history.TryGetValue(channel, out kept) ? kept : new List<JToken>();
				messages = new JArray(list.Skip(Math.Max(0, list.Count - count)).Select(t => t.DeepClone()));
			}
			// Start and end are always 0 here, whereas PubNub answers with the timetokens of the
			// first and last messages returned.
			var answer = new JArray(messages, 0, 0).ToString(Formatting.None);
			runner.Post(() => userCallback?.Invoke(Convert<T>(answer)));
			return true;
		}

		/// <summary>Drops this client's subscriptions.</summary>
		public void CleanUp()
		{
			lock (busLock)
			{
				foreach (var s in mine)
				{
					List<Subscription> list;
					if (subscribers.TryGetValue(s.Channel, out list))
					{
						list.Remove(s);
					}
				}
				mine.Clear();
			}
		}

		static PubnubCallbackRunner Runner()
		{
			lock (busLock)
			{
				return SetGameObject.GetComponent<PubnubCallbackRunner>();
			}
		}

		static long TimeToken()
		{
			return (DateTime.UtcNow - new DateTime(1970, 1, 1)).Ticks;
		}

		static string Envelope(int code, string text, string channel)
		{
			return new JArray(code, text, channel).ToString(Formatting.None);
		}

		static T Convert<T>(string json)
		{
			if (typeof(T) == typeof(string) || typeof(T) == typeof(object))
			{
				return (T)(object)json;
			}
			return JsonConvert.DeserializeObject<T>(json);
		}
	}

	/// <summary>Runs the client's callbacks on the main thread, in its Update.</summary>
	public class PubnubCallbackRunner : MonoBehaviour
	{
		readonly ConcurrentQueue<Action> pending = new ConcurrentQueue<Action>();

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

	/// <summary>The JSON library the client uses; DeserializeToObject gives object[] for arrays.</summary>
	public interface IJsonPluggableLibrary
	{
		string SerializeToJsonString(object objectToSerialize);

		object DeserializeToObject(string jsonString);
	}

	public class NewtonsoftJsonLibrary : IJsonPluggableLibrary
	{
		public string SerializeToJsonString(object objectToSerialize)
		{
			return JsonConvert.SerializeObject(objectToSerialize);
		}

		public object DeserializeToObject(string jsonString)
		{
			using (var reader = new JsonTextReader(new System.IO.StringReader(jsonString)) { DateParseHandling = DateParseHandling.None })
			{
				return Plain(JToken.ReadFrom(reader));
			}
		}

		static object Plain(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Array:
					return token.Select(Plain).ToArray();
				case JTokenType.Object:
					return ((JObject)token).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
				case JTokenType.Null:
					return null;
				default:
					return ((JValue)token).Value;
			}
		}
	}

	public enum PubnubErrorSeverity
	{
		Info = 1,
		Warn = 2,
		Critical = 3,
	}

	public enum PubnubMessageSource
	{
		Server,
		Client,
	}

	public class PubnubClientError
	{
		public PubnubClientError(int statusCode, PubnubErrorSeverity severity, string message, PubnubMessageSource source, string channel)
		{
			StatusCode = statusCode;
			Severity = severity;
			Message = message;
			Description = message;
			MessageSource = source;
			Channel = channel;
			ErrorDateTimeGMT = DateTime.UtcNow;
		}

		public int StatusCode { get; set; }
		public PubnubErrorSeverity Severity { get; set; }
		public string Message { get; set; }
		public string Description { get; set; }
		public PubnubMessageSource MessageSource { get; set; }
		public string Channel { get; set; }
		public DateTime ErrorDateTimeGMT { get; set; }
		public bool IsDotNetException { get; set; }
		public Exception DetailedDotNetException { get; set; }
		public PubnubWebRequest PubnubWebRequest { get; set; }
		public PubnubWebResponse PubnubWebResponse { get; set; }

		public override string ToString()
		{
			return string.Format("StatusCode={0}, Severity={1}, MessageSource={2}, Message={3}, Description={4}, Channel={5}, DateTime={6}",
				StatusCode, Severity, MessageSource, Message, Description, Channel, ErrorDateTimeGMT);
		}
	}

	/// <summary>The HTTP request behind an error (never made here: the client is local).</summary>
	public class PubnubWebRequest
	{
		public Uri RequestUri { get; set; }
		public WebHeaderCollection Headers { get; set; } = new WebHeaderCollection();
	}

	public class PubnubWebResponse
	{
		public WebHeaderCollection Headers { get; set; } = new WebHeaderCollection();
	}
}
