/*
 * Wraps one static PubNub client behind a Unity singleton. InstantiatePubnub must run first; it
 * configures the client from key-value settings, and Subscribe, Unsubscribe, Publish and History
 * then forward to that client. Client callbacks do not call the caller's handlers directly: they
 * enqueue closures on two locked queues, and Update drains those queues, so the handlers run on
 * the thread that runs Update. Calls and callbacks are logged and, depending on key-value
 * switches, sent as PUBNUB analytics events. OnDestroy cleans the client up, so a later
 * InstantiatePubnub builds a fresh one.
 */
using System;
using System.Collections.Generic;
using BridaFen.Common;
using BridaFen.MVP;
using PubNubMessaging.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class PubnubManager : Singleton<PubnubManager> {

  private const string
    cipherKey                          = "";

  private const int DefaultStatusCode = -1;

  /// <summary>
  /// Shared by all the static methods. It is null until InstantiatePubnub runs and null again after
  /// OnDestroy, and the other calls dereference it without a check, so InstantiatePubnub must come
  /// first.
  /// </summary>
  private static Pubnub pubnub;

  private static bool resumeOnReconnect = true;

  /// <summary>
  /// Defaults in seconds, used when the matching key-value is missing or not an integer;
  /// SetDataFromKeyValues may overwrite them before they are copied into the client.
  /// </summary>
  private static int subscribeTimeoutInSeconds = 40;
  private static int operationTimeoutInSeconds = 10;
  private static int networkMaxRetries         = 12;
  private static int networkRetryIntervalInSeconds = 1;
  private static int heartbeatIntervalInSeconds = 10;

  /// <summary>
  /// The member names of LogSource, LogAction and LogTrigger are spliced into key-value names and
  /// analytics fields, so renaming a member changes which switch controls it.
  /// </summary>
  public enum LogSource {
    UNKNOWN,
    CHAT,
    CHAT_JOIN,
    CHAT_REJOIN,
    TRACKER,
  }

  enum LogAction {
    UNSUBSCRIBE,
    SUBSCRIBE,
    PUBLISH,
    PARSE_MESSAGE,
    PARSE_MESSAGE_HISTORY,
    HISTORY,
    UNKNOWN,
  }

  enum LogTrigger {
    CALLED,
    CONNECT,
    DISCONNECT,
    MESSAGE,
    ERROR,
  }

  private delegate void PubnubClientErrorHandler(PubnubClientError result);

  /// <summary>
  /// Two-level gate: first the master switch report_pubnub (default on), then a key built from the
  /// three enum names. For example, TRACKER, SUBSCRIBE, MESSAGE gives
  /// report_pubnub_TRACKER_SUBSCRIBE_MESSAGE.
  /// </summary>
  private static bool ReportEnabled(LogSource source, LogAction action, LogTrigger trigger) {
    if (!ThriftMasterData.KeyValue.GetBoolValue("report_pubnub", true)) return false;
    var key = "report_pubnub_" + source.ToString() + "_" + action.ToString() + "_" + trigger.ToString();
    // report by default, except for tracker and chat join messages
    var isDefaultEnabled = true;
    if (key.Equals("report_pubnub_TRACKER_SUBSCRIBE_MESSAGE")
      || key.Equals("report_pubnub_CHAT_JOIN_SUBSCRIBE_MESSAGE")) {
      isDefaultEnabled = false;
    }
    // An explicit key-value overrides the default either way, so those two combinations can be
    // switched on and any other switched off.
    if (!ThriftMasterData.KeyValue.GetBoolValue(key, defaultValue: isDefaultEnabled)) return false;
    return true;
  }

  private static void ReportAction(
    string channel, LogSource source, LogAction action, LogTrigger trigger
  ) {
    ReportAction(channel, source, action, trigger, result: null, e: null);
  }
  private static void ReportAction(
    string channel, LogSource source, LogAction action, LogTrigger trigger, string result
  ) {
    ReportAction(channel, source, action, trigger, result, e: null);
  }
  private static void ReportAction(
    string channel, LogSource source, LogAction action, LogTrigger trigger,
    Exception e
  ) {
    ReportAction(channel, source, action, trigger, result: null, e: e);
  }
  /// <summary>
  /// Logging happens before the enable check, so disabled reports still reach the log. The result
  /// goes only to the log, never into the analytics attributes, and the analytics event is named
  /// after the action.
  /// </summary>
  private static void ReportAction(
    string channel, LogSource source, LogAction action, LogTrigger trigger,
    string result, Exception e
  ) {
    if (result != null) {
      Log.Info("ReportAction: channel={0}, source={1}, action={2} trigger={3} result={4}",
        channel, source.ToString(), action.ToString(), trigger.ToString(), result);
    } else {
      Log.Info("ReportAction: channel={0}, source={1}, action={2} trigger={3} result=null",
        channel, source.ToString(), action.ToString(), trigger.ToString());
    }
    if (e != null) {
      Log.Info("ReportAction: channel={0}, source={1}, action={2} trigger={3} e={4}",
        channel, source.ToString(), action.ToString(), trigger.ToString(), e.ToString());
    }
    if (!ReportEnabled(source, action, trigger)) return;
    var attributes = new Dictionary<string, object>();
    attributes.Add("channel", channel);
    attributes.Add("source", source.ToString());
    attributes.Add("trigger", trigger.ToString());
    if (e != null) attributes.Add("exception", e.ToString());
    Reporting.ReportAnalytics("PUBNUB", action.ToString(), attributes);
  }

  private static void SetDataFromKeyValues()
  {
    // Only the exact value no disables resume, and because of &= a cleared flag stays cleared.
    resumeOnReconnect &= ThriftMasterData.KeyValue.GetValue("pubnub_resume_on_reconnect") != "no";
    int value;
    // One out variable is reused, and each setting changes only when its value parses. For
    // example, pubnub_subscribe_timeout of 60 sets 60, while abc leaves the default of 40.
    if (int.TryParse(ThriftMasterData.KeyValue.GetValue("pubnub_subscribe_timeout"), out value))
      subscribeTimeoutInSeconds = value;
    if (int.TryParse(ThriftMasterData.KeyValue.GetValue("pubnub_operation_timeout"), out value))
      operationTimeoutInSeconds = value;
    if (int.TryParse(ThriftMasterData.KeyValue.GetValue("pubnub_network_max_retries"), out value))
      networkMaxRetries = value;
    if (int.TryParse(ThriftMasterData.KeyValue.GetValue("pubnub_network_retry_interval"), out value))
      networkRetryIntervalInSeconds = value;
    if (int.TryParse(ThriftMasterData.KeyValue.GetValue("pubnub_heartbeat_interval"), out value))
      heartbeatIntervalInSeconds = value;
  }

  public static void InstantiatePubnub(string publishKey, string subscribeKey, string secretKey, string uuid)
  {
    // Repeat calls are ignored while a client exists, so keys and uuid passed later are dropped
    // until OnDestroy clears the field.
    if (pubnub != null) return;
    pubnub = new Pubnub(publishKey, subscribeKey, secretKey, string.Empty, false);
    pubnub.SessionUUID = uuid;
    SetDataFromKeyValues();
    pubnub.SubscribeTimeout = subscribeTimeoutInSeconds;
    pubnub.NonSubscribeTimeout = operationTimeoutInSeconds;
    pubnub.NetworkCheckMaxRetries = networkMaxRetries;
    pubnub.NetworkCheckRetryInterval = networkRetryIntervalInSeconds;
    pubnub.LocalClientHeartbeatInterval = heartbeatIntervalInSeconds;
    pubnub.EnableResumeOnReconnect = resumeOnReconnect;
    Pubnub.SetGameObject.name = "Pubnub";
    // With the client's GameObject parented under this singleton, Unity destroys it together with
    // the manager's object.
    Pubnub.SetGameObject.transform.SetParent(Instance.transform);
  }

  /// <summary>
  /// Hold deferred handler calls, filled by client callbacks and emptied by Update. Every access is
  /// done under a lock on the queue itself.
  /// </summary>
  private static Queue<Action> errorHandlers = new Queue<Action>();
  private static Queue<Action> messageHandlers = new Queue<Action>();

  /// <summary>
  /// Parsing into T happens inside the deferred closure, during Update, so a parse failure hands
  /// null to messageHandler.
  /// </summary>
  public static void Subscribe<T>(string channel, LogSource source, Action<string, T> messageHandler, Action<string, PubnubClientError> errorHandler = null) where T : class
  {
    ReportAction(channel, source, LogAction.SUBSCRIBE, LogTrigger.CALLED);
    Action<string> connectCallback = (string result) => {
      ReportAction(channel, source, LogAction.SUBSCRIBE, LogTrigger.CONNECT, result);
    };
    Action<string> userCallback = (string s) => {
      ReportAction(channel, source, LogAction.SUBSCRIBE, LogTrigger.MESSAGE, s);
      lock (messageHandlers) messageHandlers.Enqueue(() => {
        messageHandler(channel, ParsePubnubMessage<T>(s));
      });
    };
    Action<PubnubClientError> userErrorCallback = (PubnubClientError err) => {
      ReportPubnubClientError(channel, source, LogAction.SUBSCRIBE, err);
      if (errorHandler == null) {
        Log.Error("errorHandler ({0}) not found. channel={1} err={2}", source, err.Channel, err.ToString());
      } else {
        lock (errorHandlers) errorHandlers.Enqueue(() => {
          errorHandler(channel, err);
        });
      }
    };
    // Without a caller errorHandler the client gets DefaultErrorHandler, which only reports and
    // logs, so no error reaches the caller.
    pubnub.Subscribe<string>(
      channel,
      userCallback,
      connectCallback,
      errorHandler != null ? userErrorCallback : DefaultErrorHandler
    );
  }

  /// <summary>
  /// Every callback here only reports; no caller code runs, and errors go to DefaultErrorHandler.
  /// </summary>
  public static void Unsubscribe(string channel, LogSource source)
  {
    ReportAction(channel, source, LogAction.UNSUBSCRIBE, LogTrigger.CALLED);
    Action<string> connectCallback = (string result) => {
      ReportAction(channel, source, LogAction.UNSUBSCRIBE, LogTrigger.CONNECT, result);
    };
    Action<string> disconnectCallback = (string result) => {
      ReportAction(channel, source, LogAction.UNSUBSCRIBE, LogTrigger.DISCONNECT, result);
    };
    Action<string> userCallback = (string result) => {
      ReportAction(channel, source, LogAction.UNSUBSCRIBE, LogTrigger.MESSAGE, result);
    };
    pubnub.Unsubscribe<string>(
      channel,
      userCallback,
      connectCallback,
      disconnectCallback,
      DefaultErrorHandler
    );
  }

  /// <summary>
  /// messageHandler is optional here. It receives whether the response reads as sent, which
  /// IsPublishSuccess works out when the closure runs in Update.
  /// </summary>
  public static void Publish<T>(string channel, LogSource source, T message, Action<string, bool> messageHandler, Action<string, PubnubClientError> errorHandler = null) where T : class
  {
    ReportAction(channel, source, LogAction.PUBLISH, LogTrigger.CALLED);
    var userCallback = (Action<string>)((string s) => {
      ReportAction(channel, source, LogAction.PUBLISH, LogTrigger.MESSAGE);
      if (messageHandler != null) {
        lock (messageHandlers) messageHandlers.Enqueue(() => {
            messageHandler(channel, IsPublishSuccess(s));
        });
      }
    });
    var userErrorCallback = (Action<PubnubClientError>)((PubnubClientError err) => {
      ReportPubnubClientError(channel, source, LogAction.PUBLISH, err);
      if (errorHandler != null) {
        lock (errorHandlers) errorHandlers.Enqueue(() => {
          errorHandler(channel, err);
        });
      }
    });
    pubnub.Publish<string>(
      channel,
      message,
      userCallback,
      errorHandler != null ? userErrorCallback : DefaultErrorHandler
    );
  }

  /// <summary>
  /// No CALLED report is sent here. messageHandler gets the list in the reverse of the response's
  /// array order, or an empty list if parsing fails.
  /// </summary>
  public static void History<T>(string channel, LogSource source, int count, Action<string, List<T>> messageHandler, Action<string, PubnubClientError> errorHandler = null) where T : class
  {
    Action<string> userCallback = (string s) => {
      lock (messageHandlers) messageHandlers.Enqueue(() => {
        messageHandler(channel, ParsePubnubMessageHistory<T>(s));
      });
    };
    Action<PubnubClientError> userErrorCallback = (PubnubClientError err) => {
      ReportPubnubClientError(channel, source, LogAction.HISTORY, err);
      lock (errorHandlers) errorHandlers.Enqueue(() => {
        errorHandler(channel, err);
      });
    };
    pubnub.DetailedHistory<string>(
      channel,
      count,
      userCallback,
      errorHandler != null ? userErrorCallback : DefaultErrorHandler
    );
  }

  // This is called from unity main thread.
  private void Update()
  {
    // Queue access is locked; handlers run outside the lock. Follows the design of the original code.
    // http://www.pubnub.com/blog/intelligent-event-behavior-in-unity-based-mobile-apps-using-publish-subscribe/
    while (true) {
      Action handler;
      // Errors are drained before messages. Each loop runs until its queue is empty, so closures
      // enqueued during the drain run in the same Update.
      lock (errorHandlers) {
        if (errorHandlers.Count == 0) break;
        handler = errorHandlers.Dequeue();
      }
      handler();
    }
    while (true) {
      Action handler;
      lock (messageHandlers) {
        if (messageHandlers.Count == 0) break;
        handler = messageHandlers.Dequeue();
      }
      handler();
    }
  }

  /// <summary>
  /// Treats data as a JSON array whose first element is the payload; that payload is re-serialized
  /// to text and then turned into T.
  /// </summary>
  private static T ParsePubnubMessage<T>(string data) where T : class {
    try
    {
      object[] pubnubMessage = JsonConvert.DeserializeObject<object[]>(data);
      string contents = JsonConvert.SerializeObject(pubnubMessage[0]);
      // An object payload serializes to text starting with { and skips this branch. A string
      // payload serializes with a leading quote and is taken as base64 of zipped text.
      if (contents[0] == '"')
      {
        // Contents is compressed, decompress the data.
        contents = contents.Replace("\"", string.Empty);
        try
        {
          // Every quote was already removed, so if decoding fails, contents stays quote-stripped
          // and still goes on to the deserialization below.
          var bytes = Convert.FromBase64String(contents);
          contents = BBUtils.UnZipStr(bytes);
        }
        catch (Exception e) {
          Log.Warning("Base64 decode has failed, passed in string is probably uncompressed: {0}", e.ToString());
        }
      }

      T deserializedMsg = JsonConvert.DeserializeObject<T>(contents);
      return deserializedMsg;
    }
    catch (Exception e)
    {
      // Any failure, such as an empty array or a payload that does not fit T, is reported with
      // channel unknown, since no channel is passed in, and yields null.
      ReportAction(
        "unknown", LogSource.UNKNOWN, LogAction.PARSE_MESSAGE, LogTrigger.ERROR, e
      );
      Log.Error(e.ToString());
      return null;
    }
  }

  private static List<T> ParsePubnubMessageHistory<T>(string data) where T : class {
    try
    {
      object[] pubnubMessage = JsonConvert.DeserializeObject<object[]>(data);
      // The first element must be a JSON array of messages; anything else gives an empty list
      // without an error.
      var wrapper = pubnubMessage[0] as JArray;

      var result = new List<T>();
      if (wrapper != null) {
        foreach (var v in wrapper.Values<object>()) {
          // Insert at 0 reverses the order, so [m1, m2, m3] becomes [m3, m2, m1]. An element that
          // is not a JSON container makes the as-cast null, the call throws, and the catch returns
          // an empty list instead.
          result.Insert(0, (v as JContainer).ToObject<T>());
        }
      }
      return result;
    }
    catch (Exception e)
    {
      ReportAction(
        "unknown", LogSource.UNKNOWN, LogAction.PARSE_MESSAGE_HISTORY, LogTrigger.ERROR, e
      );
      Log.Error(e.ToString());
      return new List<T>();
    }
  }

  private static void DisplayErrorMessageSegments (PubnubClientError pubnubError)
  {
    Log.Warning("<STATUS CODE>: {0}", pubnubError.StatusCode);
    Log.Warning("<MESSAGE>: {0}", pubnubError.Message);
    Log.Warning("<SEVERITY>: {0}", pubnubError.Severity);
    if (pubnubError.DetailedDotNetException != null)
    {
      Log.Warning("<DETAILED DOT.NET EXCEPTION>: {0}", pubnubError.DetailedDotNetException.ToString());
    }
    Log.Warning("<MESSAGE SOURCE>: {0}", pubnubError.MessageSource);
    if (pubnubError.PubnubWebRequest != null)
    {
      Log.Warning("<HTTP WEB REQUEST>: {0}", pubnubError.PubnubWebRequest.RequestUri);
      Log.Warning("<HTTP WEB REQUEST - HEADERS>: {0}", pubnubError.PubnubWebRequest.Headers.ToString());
    }
    if (pubnubError.PubnubWebResponse != null)
    {
      Log.Warning("<HTTP WEB RESPONSE - HEADERS>: {0}", pubnubError.PubnubWebResponse.Headers.ToString());
    }
    Log.Warning("<DESCRIPTION>: {0}", pubnubError.Description);
    Log.Warning("<CHANNEL>: {0}", pubnubError.Channel);
    Log.Warning("<DATETIME>: {0}", pubnubError.ErrorDateTimeGMT);
  }

  /// <summary>
  /// The master key is compared as a string, so only the exact value no turns every client-error
  /// report off. SUBSCRIBE, PUBLISH and UNSUBSCRIBE each have their own switch, default on; other
  /// actions depend only on the master key.
  /// </summary>
  private static bool ReportErrorEnabled(LogSource source, LogAction action) {
    if (ThriftMasterData.KeyValue.GetValue("report_pubnub_client_error", "yes") == "no") return false;
    string key = null;
    if (action.Equals(LogAction.SUBSCRIBE)) {
      key = "report_pubnub_subscribe_client_error";
    } else if (action.Equals(LogAction.PUBLISH)) {
      key = "report_pubnub_publish_client_error";
    } else if (action.Equals(LogAction.UNSUBSCRIBE)) {
      key = "report_pubnub_unsubscribe_client_error";
    }
    if (key != null && !ThriftMasterData.KeyValue.GetBoolValue(key, true)) return false;
    return true;
  }

  private static void ReportPubnubClientError(PubnubClientError err) {
    ReportPubnubClientError("unknown", LogSource.UNKNOWN, LogAction.UNKNOWN, err);
  }

  private static void ReportPubnubClientError(
    string channel, LogSource source, LogAction action, PubnubClientError err
  ) {
    if (!ReportErrorEnabled(source, action)) return;
    var attributes = new Dictionary<string, object>();
    attributes.Add("channel", channel);
    attributes.Add("source", source.ToString());
    attributes.Add("action", action.ToString());
    attributes.Add("errChannel", err.Channel);
    attributes.Add("statusCode", err.StatusCode);
    attributes.Add("message", err.Message);
    attributes.Add("description", err.Description);
    attributes.Add("detailedDotNetException", err.DetailedDotNetException);
    attributes.Add("err", err.ToString());
    Reporting.ReportAnalytics("PUBNUB", "PUBNUBCLIENTERROR", attributes);
  }

  /// <summary>
  /// Stands in for a missing caller error handler: the error is reported and logged, and no caller
  /// code runs.
  /// </summary>
  private static void DefaultErrorHandler(PubnubClientError err) {
    ReportPubnubClientError(err);
    Log.Warning(err.Description);
  }

  protected override void OnDestroy() {
    base.OnDestroy();
    // Nulling the field lets a later InstantiatePubnub create a new client instead of returning
    // early.
    if (pubnub != null) {
      pubnub.CleanUp ();
      pubnub = null;
    }
  }

  /// <summary>
  /// Pubnubs the publish result processing: Success or Failure
  /// </summary>
  private static bool IsPublishSuccess(string publishResult)
  {
    // Expects a response array like [1, "Sent", ...]. Success needs status code 1 and a
    // description equal to sent ignoring case, so [0, "Failed", ...], a shorter array or blank
    // text all give false.
    bool publishSuccess = false;
    if (!string.IsNullOrEmpty(publishResult) && !string.IsNullOrEmpty(publishResult.Trim()))
    {
      object[] deserializedPublishResult =  PubnubManager.pubnub.JsonPluggableLibrary.DeserializeToObject(publishResult) as object[];
      if (deserializedPublishResult is object[]
        && deserializedPublishResult.Length > 1) {
        long publishStatusCode = long.Parse (deserializedPublishResult [0].ToString ());
        string description = (string)deserializedPublishResult [1];
        if (publishStatusCode == 1 && description.ToLower().Equals("sent")) {
          publishSuccess = true;
        }
      }
    }
    return publishSuccess;
  }

}
