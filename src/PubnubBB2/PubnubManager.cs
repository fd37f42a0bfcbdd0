using BattleScene;
using BridaFen.Supernova.Client;
using Pathfinding.Serialization.JsonFx;
using PubNubMessaging.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PubnubBB2
{
    /// <summary>
    /// Static wrapper around one Pubnub client and one channel at a time; the latest battle and
    /// game state are kept in static fields that incoming messages overwrite.
    /// </summary>
    public class PubnubManager : Singleton<PubnubManager>
    {
        public enum PubnubState
        {
            Empty = 0,

            NextRound = 1,
            StartGame = 2,
            AckPresence = 3,
            CancelMatch = 4,
            Abandon = 5,
            EndGame = 6,
        }

        public delegate void PubnubClientErrorHandler(PubnubClientError result);

        /// <summary>
        /// Key under which fallback error handlers are stored; used only when no handler list
        /// exists for an error's own status code.
        /// </summary>
        private const int DefaultStatusCode = -1;
        private static Pubnub pubnub;

        public static PubnubBattleState battleState;
        public static PubnubGameState gameState;

        static string channel = string.Empty;
        static bool ssl = true;
        static bool resumeOnReconnect = true;
        static string cipherKey = string.Empty;
        static int subscribeTimeoutInSeconds = 40;
        static int operationTimeoutInSeconds = 10;
        static int networkMaxRetries = 20;
        static int networkRetryIntervalInSeconds = 5;
        static int heartbeatIntervalInSeconds = 10;
        /// <summary>
        /// A new session id is made once per process, so every subscribe in the same run shares it.
        /// </summary>
        static string uuid = Guid.NewGuid().ToString();
        static bool showErrorMessageSegments = true;
        static Dictionary<int, List<PubnubClientErrorHandler>> _pubnubClientErrorHandlers
            = new Dictionary<int, List<PubnubClientErrorHandler>>();
        public static PubnubState pubnubState;

        /// <summary>
        /// Set to true by animated rounds; this class never clears it, so the consumer must reset
        /// it.
        /// </summary>
        public static bool animationRound = false;

        public static bool IsEarlyEndGame
        {
            get
            {
                // gameState is not null-checked; it relies on messages that set battleState also
                // setting gameState.
                return battleState != null && !battleState.animationRound && gameState.IsEndPhase;
            }
        }

        public static bool IsAbandonedGame
        {
            get
            {
                return battleState != null && !battleState.animationRound && gameState.IsAbandonPhase;
            }
        }

        /// <summary>
        /// Subscription is tracked only by a non-empty channel name, not by any confirmation from
        /// the server.
        /// </summary>
        public static bool IsSubscribed
        {
            get
            {
                return !string.IsNullOrEmpty(channel);
            }
        }

        public static bool HasCommands
        {
            get
            {
                // Returns false when battleState is null, for example after an ack-presence or
                // cancel-match message.
                return battleState != null && battleState.commands != null && battleState.commands.Count > 0;
            }
        }

        /// <summary>
        /// Creates the client only once; later calls with different keys are ignored.
        /// </summary>
        public static void InstantiatePubnub(string publishKey, string subscribeKey, string secretKey)
        {
            if (pubnub == null)
            {
                pubnub = new Pubnub(publishKey, subscribeKey, secretKey, cipherKey, ssl);
                pubnub.SessionUUID = uuid;
                pubnub.SubscribeTimeout = subscribeTimeoutInSeconds;
                pubnub.NonSubscribeTimeout = operationTimeoutInSeconds;
                pubnub.NetworkCheckMaxRetries = networkMaxRetries;
                pubnub.NetworkCheckRetryInterval = networkRetryIntervalInSeconds;
                pubnub.LocalClientHeartbeatInterval = heartbeatIntervalInSeconds;
                pubnub.EnableResumeOnReconnect = resumeOnReconnect;
            }
        }

        /// <summary>
        /// Requires InstantiatePubnub first. The channel is stored before subscribing, so Publish
        /// and Unsubscribe use it even if the subscribe later fails.
        /// </summary>
        public static void PvpSubscribe(string subscribeChannel)
        {
            channel = subscribeChannel;
            pubnub.Subscribe<string>(channel,
                                     HandlePvpReturnMessage<string>,
                                     DisplayConnectStatusMessage<string>,
                                     DisplayErrorMessage);
        }

        public static void PvpSubscribe<T>(string subscribeChannel, Action<T> connectCallback)
        {
            channel = subscribeChannel;
            pubnub.Subscribe<T>(channel,
                                HandlePvpReturnMessage<T>,
                                connectCallback,
                                DisplayErrorMessage);
        }

        /// <summary>
        /// Publishes to the current channel; with no subscribe, the channel is empty.
        /// </summary>
        public static void Publish<T>(object message, Action<T> userCallback)
        {
            pubnub.Publish<T>(channel, message, userCallback, DisplayErrorMessage);
        }

        public static void Unsubscribe<T>(Action<T> userCallback)
        {
            if (pubnub != null)
            {
                pubnub.Unsubscribe<T>(channel,
                                      userCallback,
                                      DisplayConnectStatusMessage<T>,
                                      DisplayDisconnectStatusMessage<T>,
                                      DisplayErrorMessage);
            }
        }

        /// <summary>
        /// Only unsubscribes when a channel is set, but always clears it, so IsSubscribed becomes
        /// false afterwards.
        /// </summary>
        public static void Unsubscribe()
        {
            if (!string.IsNullOrEmpty(channel))
            {
                Unsubscribe<string>(DisplayReturnMessage<string>);
            }
            channel = string.Empty;
        }

        /// <summary>
        /// Applies one incoming message to the static state. Unparsable messages are dropped after
        /// logging, leaving the previous state unchanged.
        /// </summary>
        static void HandlePvpReturnMessage<T>(T result)
        {
            PubnubBattleMessage message = ParsePubnubMessage<PubnubBattleMessage>(result.ToString());
            if (message != null)
            {
                switch (message.eventName)
                {
                    // Presence acknowledgement and cancellation both discard any earlier match
                    // state.
                    case "ack-presence":
                        battleState = null;
                        gameState = null;

                        pubnubState = PubnubState.AckPresence;
                        break;
                    case "cancel-match":
                        battleState = null;
                        gameState = null;

                        pubnubState = PubnubState.CancelMatch;
                        break;
                    case "start-game":
                        battleState = message.battleState;
                        gameState = message.gameState;
                        pubnubState = PubnubState.StartGame;
                        break;
                    case "next-round":
                        battleState = message.battleState;
                        // The battle action data is only handed to BattleManager when the round is
                        // an animation round.
                        if (battleState.animationRound == true)
                        {
                            BattleManager.SetBattleActionResponse(battleState.battleData);
                            animationRound = true;
                        }
                        // gameState is set after battleState, so readers between the two may see a
                        // mixed pair.
                        gameState = message.gameState;
                        pubnubState = PubnubState.NextRound;
                        break;
                    case "end-game":
                        battleState = message.battleState;
                        if (battleState.animationRound == true)
                        {
                            BattleManager.SetBattleActionResponse(battleState.battleData);
                            animationRound = true;
                        }
                        gameState = message.gameState;

                        pubnubState = PubnubState.EndGame;
                        break;
                    // Unlike next-round and end-game, abandon always forwards battleData, even
                    // when the round is not animated.
                    case "abandon-game":
                        battleState = message.battleState;
                        gameState = message.gameState;

                        pubnubState = PubnubState.Abandon;
                        BattleManager.SetBattleActionResponse(battleState.battleData);
                        break;
                    default:
                        Debug.LogWarning(string.Format("PubnubManager: Unhandled Pubnub message: {0}", message.eventName));
                        break;
                }
            }
        }

        static void DisplayReturnMessage<T>(T result)
        {
            Debug.LogWarning(string.Format("REGULAR CALLBACK LOG: {0}", result.ToString()));
        }

        static void DisplayConnectStatusMessage<T>(T result)
        {
            Debug.LogWarning(string.Format("CONNECT CALLBACK LOG: {0}", result.ToString()));
        }

        static void DisplayDisconnectStatusMessage<T>(T result)
        {
            Debug.LogWarning(string.Format("DISCONNECT CALLBACK LOG: {0}", result.ToString()));
        }

        /// <summary>
        /// Every error is reported as a breadcrumb first. Handlers for the exact status code run;
        /// otherwise the default handlers run, never both.
        /// </summary>
        static void CallPubnubClientErrorHandlers(PubnubClientError result)
        {
            Reporting.ReportBreadcrumb(result.ToString());
            if (result.IsDotNetException)
            {
                Reporting.ReportHandledException(result.DetailedDotNetException);
            }

            List<PubnubClientErrorHandler> pubnubClientErrors;
            if (_pubnubClientErrorHandlers.TryGetValue(result.StatusCode, out pubnubClientErrors))
            {
                foreach (PubnubClientErrorHandler handler in pubnubClientErrors)
                {
                    // Null entries are allowed in a list and are skipped.
                    if (handler != null) handler(result);
                }
            }
            else if (_pubnubClientErrorHandlers.TryGetValue(DefaultStatusCode, out pubnubClientErrors))
            {
                foreach (PubnubClientErrorHandler handler in pubnubClientErrors)
                {
                    if (handler != null) handler(result);
                }
            }
        }

        public static bool SubscribeDefaultErrorHandler(PubnubClientErrorHandler handler)
        {
            return SubscribeErrorHandler(DefaultStatusCode, handler);
        }

        public static bool UnsubscribeDefaultErrorHandler(PubnubClientErrorHandler handler)
        {
            return UnsubscribeErrorHandler(DefaultStatusCode, handler);
        }

        /// <summary>
        /// Returns false when the handler is already registered for this code, so each handler is
        /// called at most once per error.
        /// </summary>
        public static bool SubscribeErrorHandler(int statusCode, PubnubClientErrorHandler handler)
        {
            List<PubnubClientErrorHandler> pubnubClientErrors;
            if (_pubnubClientErrorHandlers.TryGetValue(statusCode, out pubnubClientErrors))
            {
                if (!pubnubClientErrors.Contains(handler))
                {
                    pubnubClientErrors.Add(handler);
                    return true;
                }
            }
            else
            {
                // A new code gets a fresh list; registering null is accepted.
                _pubnubClientErrorHandlers.Add(statusCode, new List<PubnubClientErrorHandler> { handler });
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false when the code or handler is unknown. Empty lists remain, so a code with no
        /// handlers still blocks the default handlers.
        /// </summary>
        public static bool UnsubscribeErrorHandler(int statusCode, PubnubClientErrorHandler handler)
        {
            List<PubnubClientErrorHandler> pubnubClientErrors;
            if (_pubnubClientErrorHandlers.TryGetValue(statusCode, out pubnubClientErrors) &&
                pubnubClientErrors.Contains(handler))
            {
                pubnubClientErrors.Remove(handler);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Every client error is logged and dispatched to handlers before the status-code switch,
        /// which takes no further action for any code.
        /// </summary>
        static void DisplayErrorMessage(PubnubClientError result)
        {
            Debug.LogWarning(result.Description);

            CallPubnubClientErrorHandlers(result);

            switch (result.StatusCode)
            {
                case 103: // CommandTimeOut
                    // Message: The command timed out...
                    break;
                case 104: // CouldNotConnectToFunctionTcpListener
                    // Message: A function (not a subscribe from the sdk) failed to connect to the socket server
                    // Notes: Internally, the native socket stream is flagged as closed and will resume once a function has successfully connected.
                    break;
                case 106: // SafeGuardSubscribeListenerNotConnected
                    // Message: A function (not a subscribe from the sdk) failed to listen to the socket server connection
                    // Notes: Disconnect the network and see if this exception occurs.  Reconnect the network and see if the connection resumes
                    break;
                case 108: // UnknownTcpReadException
                    // Message: The client sent a command and received an expected or unexpected exception from the socket server
                    break;
                case 109: // HeartbeatFailedTcpAppGoneOrUnresponsive
                    // Message: The configured heartbeat failed.  The server failed to respond in a timely manner to the client
                    // Notes: All subscribers are stopped. It may be necessary to re-subscribe
                    break;
                case 110: // NoSocketConnectionRequestTimedOut
                    // Message: Client failed to connect within the established connect or reconnect timeout interval
                    // Notes: The network is down or the client is unable to connect due to unknown reasons
                    break;
                case 111: // CouldNotInitializeDotNetUnityTcpListener
                    // Message: The client failed to listen to the server socket connection
                    break;
                case 112: // SubscribeListenerNotConnected
                    // Message: The client failed to listen to the subscribe socket connection properly.
                    break;
                case 113: // SubscribeChannelOrChannelGroupMissing
                    // Message: Either the channel name and/or channel group is missing in the client subscribe request
                    break;
                case 114: // DNSLookupFailed
                    // Notes: DNSLookupFailed.  The client could not resovle the origin server name.
                    break;
                case 115: // SourceSocketNetworkStreamDataWaitTimeoutOccurred
                    // Message: The client expected to read data from the origin native socket network stream but timed out.
                    break;
                case 116: // BackupOriginSocketNetworkStreamDataWaitTimeoutOccurred
                    // Message: The client expected to read data from the first backup origin native socket network stream but timed out.
                    break;
                case 117: // BackupOriginSocketNetworkStreamAlsoTimedOutOnRead
                    // Message: The client expected to read data from the second backup origin native socket network stream but timed out.
                    break;
                case 118: // CouldNotGetStreamFromTcpSocketConnectionAfterHostNameResolveWasSuccessful
                    // Message: The client expected to read data from the native socket network stream but timed out.
                    break;
                case 119: // ConnectionMaxRetriesReached
                    // Message: If the Network Connection Retry is used, means network problem happened in initial connect scenario or reconnect case.
                    break;
                case 120: // ErrorWaitingPresenceHeartbeat
                    // Message: Application versions prior to v3.4.8 will encounter this issue
                    // Notes: Update to v3.4.8 or later
                    break;
                case 121: // RetryCountExceededSubscribeCannotConnect
                    // Message: Application versions prior to v3.4.8 will encounter this issue.
                    // Notes: Update to v3.4.8 or later
                    break;
                case 122: // PubNubServerNotResponding
                    // Message: PubNub is down or the client cannot reach PubNub
                    break;
                case 123: // CouldNotConnectAfterRetries
                    // Message: The client failed to connect to the server after retries
                    break;
                case 124: // OperationAbortedDueToNetworkTimeoutOrDisconnect
                    // Message: (typically for .NET) PubNub is down or the client cannot reach PubNub
                    break;
                case 125: // MessageTooLarge
                    // Message: The message to be published by the client exceeds size limit
                    break;
                case 126: // TransportEncounteredConnectFailure
                    // Message: The client's connection attempt failed to connect
                    break;
                case 127: // DNSLookupForPublishFailed
                    // Message: The client failed to resolve to the PAM server host
                    break;
                case 128: // RequestInfoMissing
                    // Message: Any one or more attributes are missing in the RequestState object
                    break;
                #region Server ResponseCode
                case 4000: // ServerErrorBadRequest
                    // Message: Used to indicate that the request can not be completed by the API handler. This is a generic value. The detailed description indicates the specific problem with the request.
                    break;
                case 4001: // ServerInvalidJson
                    // Message: Used to indicate that invalid JSON has been sent in the post body, for api calls that required JSON
                    break;
                case 4002: // ServerErrorBadJson
                    // Message: Used to indicate that invalid JSON format on 'state' query param has been sent with presence API calls
                    break;
                case 4010: // ServerInvalidPublishKey
                    // Message: Used to indicate that the publish key is not provided properly in the request
                    break;
                case 4020: // ServerInvalidSubscribeKey
                    // Message: Used to indicate that the subscribe key is not provided or invalid
                    break;
                case 4030: // ServerInvalidChannelName
                    // Message: Invalid channel is passed on the parameter
                    break;
                case 4031: // MessageMissing
                    // Message: Publish call is missing the 'message' parameter in the request
                    break;
                case 4140: // ServerInvalidSignature
                    // Message: This response occurs if the request's signature does not match. Check your keys and/or the method signing
                    break;
                #endregion
                case 5000: // ErrorServerOrProxyProblem
                    // Message: Used to indicate that the server has encountered an unexpected error. This is indicative of a failure in the API backend or a failure in communication between the API front end and back end.
                    // Notes: May take up to 10 seconds and then channel is usually available after 2 or 30 minutes
                    break;
                case 5020: // DnsProblem
                    break;
                case 5030: // ProxyTunnelProblem
                    break;
                case 5040: // FreeTrialPeriodOver
                    // Message: Server might be sending security key for free trial that has been taken over
                    break;

                case 0: // UNKNOWN_ERROR
                default:
                    break; // Uncaught Exception
            }
        }

        /// <summary>
        /// Logs each field of an error on its own line; the request and response parts are skipped
        /// when absent.
        /// </summary>
        static void DisplayErrorMessageSegments(PubnubClientError pubnubError)
        {
            Debug.LogWarning(string.Format("<STATUS CODE>: {0}", pubnubError.StatusCode));
            Debug.LogWarning(string.Format("<MESSAGE>: {0}", pubnubError.Message));
            Debug.LogWarning(string.Format("<SEVERITY>: {0}", pubnubError.Severity));
            if (pubnubError.DetailedDotNetException != null)
                Debug.LogWarning(string.Format("<DETAILED DOT.NET EXCEPTION>: {0}", pubnubError.DetailedDotNetException.ToString()));
            Debug.LogWarning(string.Format("<MESSAGE SOURCE>: {0}", pubnubError.MessageSource));
            if (pubnubError.PubnubWebRequest != null)
            {
                Debug.LogWarning(string.Format("<HTTP WEB REQUEST>: {0}", pubnubError.PubnubWebRequest.RequestUri.ToString()));
                Debug.LogWarning(string.Format("<HTTP WEB REQUEST - HEADERS>: {0}", pubnubError.PubnubWebRequest.Headers.ToString()));
            }
            if (pubnubError.PubnubWebResponse != null)
                Debug.LogWarning(string.Format("<HTTP WEB RESPONSE - HEADERS>: {0}", pubnubError.PubnubWebResponse.Headers.ToString()));
            Debug.LogWarning(string.Format("<DESCRIPTION>: {0}", pubnubError.Description));
            Debug.LogWarning(string.Format("<CHANNEL>: {0}", pubnubError.Channel));
            Debug.LogWarning(string.Format("<DATETIME>: {0}", pubnubError.ErrorDateTimeGMT));
        }

        /// <summary>
        /// The payload is a JSON array; only its first element is the message. It is serialized
        /// back to text so it can be read with the UpdateHandler converter.
        /// </summary>
        static T ParsePubnubMessage<T>(string pubnubMessage) where T : class
        {
            try
            {
                var parsedResponse = JsonReader.Deserialize<object[]>(pubnubMessage);
                var readerSettings = new JsonReaderSettings();
                readerSettings.AddTypeConverter(new UpdateHandler());
                // An empty array or malformed text throws here and is caught below, returning
                // null.
                var reader = new JsonReader(JsonWriter.Serialize(parsedResponse[0]), readerSettings);
                T deserializedMessage = reader.Read(typeof(T), false) as T;
                return deserializedMessage;
            }
            catch (Exception ex)
            {
                // Parse failures are logged, not rethrown, so callers see null.
                Debug.LogException(ex);
            }
            return null;
        }
    }
}
