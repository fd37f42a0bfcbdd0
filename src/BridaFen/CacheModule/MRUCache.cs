/*
 * Fixes the internal expiring reference-counted cache to its default entry type, leaving callers
 * only the name and resource types.
 */
using BridaFen.CacheModule.Internal;

namespace BridaFen.CacheModule
{
    public class MRUCache<N, R> : MRUCache<N, R, MRUCacheEntry<N, R>>
    {
        public MRUCache(int capacity = 0, float expirationTreshold = 0.0f, int springThreshold = 0, float springStiffness = 0.0f)
            : base(capacity, expirationTreshold, springThreshold, springStiffness)
        {
        }
    }
}
