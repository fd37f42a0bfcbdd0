/*
 * Expires every entry whose last access is longer ago than expirationTime.
 */
#region

using System;
using System.Collections.Generic;

#endregion

namespace BridaFen.EZBundles {
	internal class MRUCacheTimeExpiration<T> : MRUCache<T> where T : class {
		private TimeSpan expirationTime;

		public MRUCacheTimeExpiration (TimeSpan expirationTime) {
			this.expirationTime = expirationTime;
		}

		public override void ExpireItems () {
			// Keys are collected first and removed after the loop, since ExpireItem changes the
			// dictionary being enumerated.
			var list = new List<string> ();
			foreach (KeyValuePair<string, MRUCache<T>.CacheEntry<T>> current in this.cacheEntries) {
				if (current.Value.IsExpired (this.expirationTime)) {
					list.Add (current.Key);
				}
			}
			foreach (string current2 in list) {
				this.ExpireItem (current2);
			}
		}
	}
}
