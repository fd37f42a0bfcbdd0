/*
 * Contract for a remote messaging channel: it sends client messages, normally or forced, and lets
 * callers subscribe or unsubscribe handlers for received objects.
 */
using System;

namespace BridaFen.Vellenex.Remote
{
    /// <summary>
    /// Remote用通信モジュールのインターフェース
    /// </summary>
    public interface IRemoteChannel
    {
        void SendClientMessage(object data);
        void ForceSendClientMessage(object data);
        void SubscribeOnMessageReceived(Action<object> action);
        void UnsubscribeOnMessageReceived(Action<object> action);   
    }
}
