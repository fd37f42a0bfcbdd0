/*
 * Base of a weighted resource cache that finds each entry both by name and by resource through two
 * dictionaries kept in step. Initialize must be called once before any other public member, and it
 * sets the optional callback run when an entry leaves. AddResource frees room when a capacity is
 * set, creates the entry, lets a subclass prepare it through SetupEntry and registers it once;
 * subclasses decide through the abstract hooks when registered and unregistered entries are handed
 * to Return, which removes them and runs the callback.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BridaFen.DiagnosticModule;

namespace BridaFen.CacheModule.Internal
{
    public abstract class CacheBase<N, R, E> : IInspectable, ICache<N, R>
        where E : CacheBaseEntry<N, R>, new()
    {
        /// <summary>
        /// Maximum total weight; 0 means no limit.
        /// </summary>
        readonly int _capacity;

        readonly Dictionary<N, E> _nameIndex;
        readonly Dictionary<R, E> _resourceIndex;

        Action<N, R> _returnAction;

        bool _initialized;

        public bool verbose = false;

        protected CacheBase(int capacity = 0)
        {
            if (capacity < 0)
            {
                throw new ArgumentOutOfRangeException("capacity");
            }

            _capacity = capacity;
            TotalWeight = 0;

            _nameIndex = new Dictionary<N, E>();
            _resourceIndex = new Dictionary<R, E>();

            _returnAction = null;

            _initialized = false;
        }

        public virtual int TotalWeight { get; private set; }

        public virtual void Initialize(Action<N, R> returnAction = null)
        {
            if (_initialized)
            {
                throw new InvalidOperationException("Cache already initialized!");
            }

            _returnAction = returnAction;

            _initialized = true;
        }

        protected void CheckInitialized()
        {
            if (!_initialized)
            {
                throw new InvalidOperationException("Cache not initialized!");
            }
        }

        public void AddResource(N name, R resource, int weight = 1)
        {
            CheckInitialized();

            // The default value counts as missing, so null for reference types and 0 for an int
            // key are rejected.
            if (EqualityComparer<N>.Default.Equals(default(N), name))
            {
                throw new ArgumentNullException("name");
            }
            if (EqualityComparer<R>.Default.Equals(default(R), resource))
            {
                throw new ArgumentNullException("resource");
            }

            // Weight must be at least 1, and with a limit it may not exceed the whole capacity.
            if (weight < 1 || _capacity > 0 && weight > _capacity)
            {
                throw new ArgumentOutOfRangeException("weight");
            }

            // Asks Free for just the excess with force set; e.g. capacity 10, total 8 and weight 5
            // ask for 3, and if that still leaves no room the add fails.
            if (_capacity > 0 && TotalWeight + weight > _capacity)
            {
                Free(TotalWeight + weight - _capacity, true);
                if (TotalWeight + weight > _capacity)
                {
                    throw new Exception("Cache is full!");
                }
            }

            E entry = new E();
            entry.name = name;
            entry.resource = resource;
            entry.weight = weight;
            entry.verbose = verbose;

            SetupEntry(entry);

            _nameIndex[entry.name] = entry;
            _resourceIndex[entry.resource] = entry;

            TotalWeight += entry.weight;

            Trace.WriteLineIf(verbose, string.Format("Add entry {0}", entry.name), "CacheModule:d");

            // Registering here means a freshly added resource already holds one registration.
            RegisterResource(entry.resource);
        }

        protected virtual void SetupEntry(E entry)
        {
        }

        protected E GetEntry(R resource)
        {
            E entry;
            if (!_resourceIndex.TryGetValue(resource, out entry))
            {
                return null;
            }
            return entry;
        }

        protected E GetEntry(N name)
        {
            E entry;
            if (!_nameIndex.TryGetValue(name, out entry))
            {
                return null;
            }
            return entry;
        }

        public bool GetResource(N name, out R resource)
        {
            CheckInitialized();

            E entry;
            if ((entry = GetEntry(name)) == null)
            {
                resource = default(R);
                return false;
            }

            resource = entry.resource;
            return true;
        }

        public bool TryRemoveResource(R resource)
        {
            CheckInitialized();

            E entry;
            if (!_resourceIndex.TryGetValue(resource, out entry))
            {
                // An unknown resource counts as removed.
                return true;
            }
            return TryRemoveEntry(entry);
        }

        protected abstract bool TryRemoveEntry(E entry);

        public void RegisterResource(R resource)
        {
            CheckInitialized();

            // The indexer throws for a resource that is not cached.
            E entry = _resourceIndex[resource];
            RegisterEntry(entry);
        }

        protected abstract void RegisterEntry(E entry);

        public void UnregisterResource(R resource)
        {
            CheckInitialized();
            
            E entry = _resourceIndex[resource];
            UnregisterEntry(entry);
        }

        protected abstract void UnregisterEntry(E entry);

        /// <summary>
        /// The base version only checks initialization; subclasses decide what to evict.
        /// </summary>
        public virtual void Free(int weight = 0, bool force = false)
        {
            CheckInitialized();
        }

        protected void Return(E entry)
        {
            Trace.WriteLineIf(verbose, string.Format("Return entry {0}", entry.name), "CacheModule:d");

            // Removed from both indexes before the callback runs, so the callback sees the entry
            // already gone from the cache, though its weight is subtracted only afterwards.
            _nameIndex.Remove(entry.name);
            _resourceIndex.Remove(entry.resource);

            if (_returnAction != null)
            {
                _returnAction(entry.name, entry.resource);
            }

            TotalWeight -= entry.weight;
        }
    }
}
