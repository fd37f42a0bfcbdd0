/*
 * Collects success and error callbacks per path and fires them when that path finishes loading or
 * fails. Several listeners for one path share a LoadNotification, and the first OnLoad or OnError
 * for that path consumes the whole group.
 */
#region

using System;
using System.Collections.Generic;

#endregion

namespace BridaFen.EZBundles {
	internal class NotificationManager {
        private Dictionary<string, LoadNotification> loadNotifications = new Dictionary<string, LoadNotification>();

        public void AddListener(string path, Action onSuccess, Action<string> onError) {
            LoadNotification loadNotification;
            if (!this.loadNotifications.TryGetValue(path, out loadNotification)) {
                loadNotification = new LoadNotification();
                this.loadNotifications[path] = loadNotification;
            }
            loadNotification.AddListener(onSuccess, onError);
        }
        public void OnLoad(string path) {
            LoadNotification loadNotification;
            if (this.loadNotifications.TryGetValue(path, out loadNotification)) {
                // The entry is removed before the callbacks run, so each listener fires at most
                // once, and a listener added for the same path during a callback starts a fresh
                // group.
                this.loadNotifications.Remove(path);
                loadNotification.OnLoad();
            }
        }
        /// <summary>
        /// Takes the message before the path, unlike the other methods; a path with no listeners is
        /// ignored.
        /// </summary>
        public void OnError(string error, string path) {
            LoadNotification loadNotification;
            if (this.loadNotifications.TryGetValue(path, out loadNotification)) {
                this.loadNotifications.Remove(path);
                loadNotification.OnError(error);
            }
        }

        class LoadNotification {
			private List<Action> onSuccess = new List<Action> ();
			private List<Action<string>> onError = new List<Action<string>> ();

            /// <summary>
            /// Both lists grow together, so each call registers one success and one error callback.
            /// </summary>
            public void AddListener(Action onSuccess, Action<string> onError) {
                this.onSuccess.Add(onSuccess);
                this.onError.Add(onError);
            }

            public void OnLoad() {
                foreach (var a in onSuccess) {
                    a();
                }
            }
            public void OnError(string error) {
                foreach (var a in onError) {
                    a(error);
                }
            }
        }
    }
}
