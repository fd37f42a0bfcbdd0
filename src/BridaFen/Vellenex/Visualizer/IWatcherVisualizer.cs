/*
 * Contract for components that display a watcher's state, with an Enable switch and destroy
 * notifications.
 */
using System;

namespace BridaFen.Vellenex.Visualizer
{
    /// <summary>
    /// Watcherの状態を視覚化するコンポーネント用インターフェース
    /// </summary>
    public interface IWatcherVisualizer
    {
        bool Enable { get; set; }
        void SubscribeOnDestroy(Action<IWatcherVisualizer> action);
        void UnsubscribeOnDestroy(Action<IWatcherVisualizer> action);   
    }
}
