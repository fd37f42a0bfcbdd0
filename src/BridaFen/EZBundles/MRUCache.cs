/*
 * Keeps items keyed by path with a size and last-access time, and leaves the choice of what to
 * evict to subclasses through ExpireItems. Reading through the indexer refreshes the access time,
 * and every removal goes through ExpireItem, which raises OnExpire with the removed item.
 */
#region

using System;
using System.Collections.Generic;

#endregion

namespace BridaFen.EZBundles {
	internal abstract class MRUCache<T> : ICache<T> where T : class {
		private Action<T> td;
		protected Dictionary<string, CacheEntry<T>> cacheEntries = new Dictionary<string, CacheEntry<T>> ();

		protected MRUCache () {
		}

		public event Action<T> OnExpire {
			add  {
				this.td += value;
			}
			remove  {
				this.td -= value;
			}
		}

		public void Add (string path, T item, long size) {
			Add (path, item, size, DateTime.Now);
		}

		public void Add (string path, T item, long size, DateTime lastAccess) {
			// Replaces any entry already stored under the path without raising OnExpire for the
			// old item.
			this.cacheEntries[path] = new CacheEntry<T> {Path = path, Item = item, LastAccess = lastAccess, Size = size};
		}

		public T this [string path] {
			get {
				CacheEntry<T> value;
				if (this.cacheEntries.TryGetValue (path, out value)) {
					value.LastAccess = DateTime.Now;
					return value.Item;
				}
				return default(T);
			}
			set {
				// Items stored through the indexer get size 0, so they add nothing to a size-based
				// total.
				Add (path, value, 0);
			}
		}

		public void ExpireItem (string key) {
			CacheEntry<T> value;
			if (this.cacheEntries.TryGetValue (key, out value)) {
				this.cacheEntries.Remove (key);
				if (this.td != null) {
					this.td (value.Item);
				}
			}
		}

		public abstract void ExpireItems ();

		public void Clear () {
			// Keys are copied first because ExpireItem removes from the dictionary, which must not
			// change while it is being enumerated.
			var keysToRemove = new List<string> ();
			foreach (string current in this.cacheEntries.Keys) {
				keysToRemove.Add (current);
			}
			foreach (string key in keysToRemove) {
				this.ExpireItem (key);
			}
		}

        protected class CacheEntry<T1> : IComparable<CacheEntry<T1>> {
			public CacheEntry () {
			}
			public string Path { get; set; }

			public long Size { get; set; }

			public DateTime LastAccess { get; set; }
			public T1 Item  { get; set; }

			public bool IsExpired (TimeSpan expirationTime) {
				return DateTime.Now - this.LastAccess > expirationTime;
			}

			public int CompareTo (CacheEntry<T1> other) {
				// The comparison is reversed so sorting puts the most recently accessed entries
				// first.
				return other.LastAccess.CompareTo (this.LastAccess);
			}
		}
	}
}
