/*
 * Extends the reference-counted cache so that an entry whose count reaches zero is kept in a limbo
 * set instead of being returned at once, until it has been idle long enough. Time advances only
 * through Tick, and each entry records the time of its creation or its last register or
 * unregister. Free returns expired limbo entries, or all of them when forced, and Tick calls it
 * after each step; registering a limbo entry again takes it back out.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;

using BridaFen.TimeModule;

namespace BridaFen.CacheModule.Internal
{
    public abstract class MRUCache<N, R, E> : RefCountCache<N, R, E>, ITickable
        where E : MRUCacheEntry<N, R>, new()
    {
        // Cache expires after the time elapsed since last access exceeds the expirationThreshold
        readonly float _expirationTreshold;

        // Hardness of the expiration spring, the expiration threshold will be decreased by stiffness proportional
        // to the amount of weight over the springThreshold for every weight unit of current cache weight.
        readonly int _springThreshold;
        readonly float _springStiffness;

        /// <summary>
        /// Entries with no references that are still held because they have not yet expired.
        /// </summary>
        HashSet<E> _limbo;

        public MRUCache(int capacity = 0, float expirationTreshold = 0.0f, int springThreshold = 0, float springStiffness = 0.0f)
            : base(capacity)
        {
            if (springThreshold < 0)
            {
                throw new ArgumentOutOfRangeException("springThreshold");
            }

            if (springStiffness < 0)
            {
                throw new ArgumentOutOfRangeException("springStiffness");
            }

            _expirationTreshold = expirationTreshold;

            _springThreshold = springThreshold;
            _springStiffness = springStiffness;

            _limbo = new HashSet<E>();

            Time = 0.0f;
            enabled = true;
        }

        protected float ExpirationThreshold
        {
            // Shrinks with weight above the spring threshold, e.g. threshold 10, spring threshold
            // 4, stiffness 0.5 and total weight 8 give 10 - 0.5 * 4 = 8; it may fall to zero or
            // below.
            get { return _expirationTreshold - _springStiffness * Math.Max(0, TotalWeight - _springThreshold); }
        }

        protected float Time { get; private set; }

        public bool enabled { get; set; }

        protected override void SetupEntry(E entry)
        {
            base.SetupEntry(entry);
            entry.lastAccess = Time;
        }

        protected override bool TryRemoveEntry(E entry)
        {
            if (_limbo.Remove(entry))
            {
                Return(entry);
                return true;
            }
            return base.TryRemoveEntry(entry);
        }

        protected override void RegisterEntry(E entry)
        {
            // Checked before the base increments the count, since afterwards a limbo entry no
            // longer has zero references.
            bool wasDanglingOnLimbo = entry.refCount == 0 && _limbo.Contains(entry);

            base.RegisterEntry(entry);

            entry.lastAccess = Time;

            // Remove from limbo
            if (entry.refCount > 0 && wasDanglingOnLimbo)
            {
                Trace.WriteLineIf(verbose, string.Format("Entry {0} saved from limbo.", entry.name), "CacheModule:d");

                _limbo.Remove(entry);
            }
        }

        protected override void UnregisterEntry(E entry)
        {
            entry.lastAccess = Time;
            entry.refCount--;

            if (entry.refCount > 0)
            {
                return;
            }

            // With the default threshold of 0 the idle time here is 0, which already counts as
            // expired, so the entry is returned at once as in the plain reference-counted cache.
            if (CheckEntryExpired(entry))
            {
                Return(entry);
            }
            else
            {
                _limbo.Add(entry);
            }
        }

        public override void Free(int weight = 0, bool force = false)
        {
            int freedWeight = 0;

            while (_limbo.Count > 0 && (weight == 0 || freedWeight < weight))
            {
                var assets = _limbo.ToArray();

                // Forced mode returns every limbo entry in one pass, expired or not, so a capacity
                // shortfall in AddResource empties the whole limbo.
                if (force)
                {
                    foreach (E a in assets)
                    {
                        Trace.WriteLineIf(verbose, string.Format("Entry {0} has expired (forced)!", a.name), "CacheModule:d");
                        Return(a);
                        freedWeight += a.weight;
                    }

                    _limbo.ExceptWith(assets);
                }
                else
                {
                    var expired = assets.Where(CheckEntryExpired);
                    if (expired.Count() < 1)
                    {
                        break;
                    }

                    var killed = new LinkedList<E>();
                    foreach (E a in expired)
                    {
                        Trace.WriteLineIf(verbose, string.Format("Entry {0} has expired!", a.name), "CacheModule:d");

                        Return(a);
                        freedWeight += a.weight;
                        killed.AddLast(a);

                        // With weight 0 this breaks after each entry, and the outer loop then
                        // looks again until no expired entry remains.
                        if (weight == 0 || freedWeight > weight)
                        {
                            break;
                        }
                    }

                    _limbo.ExceptWith(killed);
                }
            }
        }

        private bool CheckEntryExpired(E entry)
        {
            return (Time - entry.lastAccess) >= ExpirationThreshold;
        }

        /// <summary>
        /// Cache time is the sum of these deltas, in whatever unit the caller ticks with.
        /// </summary>
        public void Tick(float deltaTime)
        {
            Time += deltaTime;
            Free(1);
        }
    }

    public class MRUCacheEntry<N, R> : RefCountCacheEntry<N, R>
    {
        float _lastAccess;

        public MRUCacheEntry()
        {
        }

        internal float lastAccess
        {
            get { return _lastAccess; }
            set
            {
                _lastAccess = value;
                Trace.WriteLineIf(verbose, string.Format("Entry {0} lastAccess = {1}", name, _lastAccess), "CacheModule");
            }
        }
    }
}
