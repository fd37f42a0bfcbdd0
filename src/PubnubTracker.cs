/*
 * Subscribes to one channel as a TRACKER source when constructed and forwards each parsed message
 * or client error to its events, which PubnubManager invokes from its Update queue; Destroy
 * unsubscribes.
 */
using System;
using PubNubMessaging.Core;

public class PubnubTracker<T> where T : class {
  private string _channel;

  public event Action<string, T> OnMessage;

  public event Action<string, PubnubClientError> OnError;

  public PubnubTracker(string channel) {
    _channel = channel;
    PubnubManager.Subscribe<T>(
      channel,
      PubnubManager.LogSource.TRACKER,
      HandleMessage,
      HandleError
    );
  }

  public void Destroy() {
    PubnubManager.Unsubscribe(_channel, PubnubManager.LogSource.TRACKER);
  }

  public string GetChannel() {
    return _channel;
  }

  /// <summary>
  /// With no subscriber the message is dropped with a warning; events added later never see it.
  /// </summary>
  private void HandleMessage(string channel, T response) {
    if (OnMessage == null) {
      Log.Warning("HandleMessage: Handler not found. channel={0} response={1}", channel, response.ToString());
    } else {
      OnMessage(channel, response);
    }
  }

  private void HandleError(string channel, PubnubClientError error) {
    if (OnError == null) {
      Log.Warning("HandleError: Handler not found. channel={0} error={1}", channel, error.ToString());
    } else {
      OnError(channel, error);
    }
  }
}
