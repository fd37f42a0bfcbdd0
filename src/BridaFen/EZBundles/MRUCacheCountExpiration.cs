/*
 * Keeps only the maxItems most recently accessed entries and expires the rest; with maxItems 3 and
 * five entries, the two oldest expire.
 */
#region

using System;
using System.Linq;

#endregion

namespace BridaFen.EZBundles {
	internal class MRUCacheCountExpiration<T> : MRUCache<T> where T : class {
		private int maxItems;

		public MRUCacheCountExpiration (int maxItems) {
			this.maxItems = maxItems;
		}

		public override void ExpireItems () {
			MRUCache<T>.CacheEntry<T>[] array = this.cacheEntries.Values.ToArray ();
			Array.Sort<MRUCache<T>.CacheEntry<T>> (array);
			for (int i = this.maxItems; i < array.Length; i++) {
				this.ExpireItem (array[i].Path);
			}
		}
	}
}
