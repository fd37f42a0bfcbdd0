/*
 * Walks entries from newest to oldest and keeps each one while the running size total stays under
 * maxSize, expiring any that would not fit.
 */
#region

using System;
using System.Linq;

#endregion

namespace BridaFen.EZBundles {
	internal class MRUCacheSizeExpiration<T> : MRUCache<T> where T : class {
		private long maxSize;

		public MRUCacheSizeExpiration (long maxSize) {
			this.maxSize = maxSize;
		}

		public override void ExpireItems () {
			MRUCache<T>.CacheEntry<T>[] array = this.cacheEntries.Values.ToArray ();
			Array.Sort<MRUCache<T>.CacheEntry<T>> (array);
			long totalSize = 0L;
			for (int i = 0; i < array.Length; i++) {
				MRUCache<T>.CacheEntry<T> cacheEntry = array[i];
				// The test is strictly less, and scanning continues after a miss: with maxSize 100
				// and sizes 60, 50, 30 in recency order, 60 stays, 50 expires (110), and 30 stays
				// (90).
				if (totalSize + cacheEntry.Size < this.maxSize) {
					totalSize += cacheEntry.Size;
				} else {
					this.ExpireItem (cacheEntry.Path);
				}
			}
		}
	}
}
