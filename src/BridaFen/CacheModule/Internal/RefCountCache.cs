/*
 * Adds reference counting to the cache base: every registration adds one to an entry's count,
 * every unregistration takes one away, and the entry is returned once the count falls to zero.
 */
using System.Diagnostics;

namespace BridaFen.CacheModule.Internal
{
    public abstract class RefCountCache<N, R, E> : CacheBase<N, R, E>
        where E : RefCountCacheEntry<N, R>, new()
    {
        public RefCountCache(int capacity = 0)
            : base(capacity)
        {
        }

        /// <summary>
        /// Every entry starts with no references; AddResource then registers it once.
        /// </summary>
        protected override void SetupEntry(E entry)
        {
            entry.refCount = 0;
        }

        /// <summary>
        /// Entries still referenced are refused with false.
        /// </summary>
        protected override bool TryRemoveEntry(E entry)
        {
            if (entry.refCount > 0)
            {
                return false;
            }

            Return(entry);
            return true;
        }

        public int GetRefCount(R resource)
        {
            E entry;
            if ((entry = GetEntry(resource)) == null)
            {
                // A resource not in the cache reports 0 references.
                return 0;
            }
            return entry.refCount;
        }

        protected override void RegisterEntry(E entry)
        {
            entry.refCount++;
        }

        protected override void UnregisterEntry(E entry)
        {
            // Unregistering an entry already at 0 throws from the setter, which rejects negative
            // counts.
            int refCount = --entry.refCount;
            if (refCount > 0)
            {
                return;
            }

            Return(entry);
        }
    }

    public class RefCountCacheEntry<N, R> : CacheBaseEntry<N, R>
    {
        int _refCount;

        public RefCountCacheEntry()
        {
        }

        internal int refCount
        {
            get { return _refCount; }
            set
            {
                if (value < 0)
                {
                    throw new System.ArgumentOutOfRangeException("value");
                }

                _refCount = value;
                Trace.WriteLineIf(verbose, string.Format("Entry {0} refCount = {1}", name, _refCount), "CacheModule");
            }
        }

        public override string ToString()
        {
            // E.g. two references to "hero" print as "[2] hero".
            return string.Format("[{0}] {1}", _refCount, base.ToString());
        }
    }
}
