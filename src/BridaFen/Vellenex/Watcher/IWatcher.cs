/*
 * Proxy contract that watchers expose over a wrapped component: identity strings, the target
 * object and its interactable state, on-screen geometry, a state refresh, and subscription to
 * watcher events.
 */
using System;
using UnityEngine;

namespace BridaFen.Vellenex.Watcher
{
    /// <summary>
    /// Watcherシステムで用いるコンポーネントの代理インターフェース
    /// </summary>
    public interface IWatcher
    {
        string ID { get; }    // 一意のID
        string Path { get; } // 親を含む検索用パス
        string NameTag { get; } // 名前をユニークにするためのタグ
        string ComponentName { get; } // 実際に扱うコンポーネント名

        object Target { get; }
        bool IsInteractable { get; }

        Vector2 ScreenPosition { get; }
        Vector2 ScreenSize { get; }
        Rect ScreenRect { get; }
        Rect VisibleRect { get; }

        void RefreshState();

        void Subscribe(Action<WatcherEvent> action);
        void Unsubscribe(Action<WatcherEvent> action);
    }
}
