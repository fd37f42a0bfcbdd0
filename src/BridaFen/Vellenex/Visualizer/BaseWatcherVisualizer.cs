/*
 * Base for components that draw debug overlays for a watcher on the same GameObject. Awake looks
 * up the watcher of type T, subclasses implement Visualize to draw from it, and OnDestroy passes
 * this visualizer to every subscriber.
 */
using UnityEngine;
using System;
using BridaFen.Vellenex.Watcher;

namespace BridaFen.Vellenex.Visualizer
{
	public abstract class BaseWatcherVisualizer<T>: MonoBehaviour, IWatcherVisualizer where T:Component, IWatcher {
		protected T watcher;
		/// <summary>
		/// Never assigned here, so it holds the default all-zero Rect that subclasses compare
		/// visible rects against.
		/// </summary>
		protected Rect rectZero;
		protected bool enableView;
		protected abstract void Visualize ();

		protected event Action<IWatcherVisualizer> onDestroyEvent;

		protected virtual void Awake () {
			enableView = true;
			watcher = GetComponent<T> ();
		}

		public bool Enable {
			get { return enableView; }
			set { enableView = value; }
		}

		//=========================
		// DestroyEvent
		//=========================
		protected virtual void OnDestroy () {
			if (onDestroyEvent != null) {
				onDestroyEvent (this);
			}
		}

		public void SubscribeOnDestroy (Action<IWatcherVisualizer> action) {
			onDestroyEvent += action;
		}

		public void UnsubscribeOnDestroy (Action<IWatcherVisualizer> action) {
			onDestroyEvent -= action;
		}
	}
}
