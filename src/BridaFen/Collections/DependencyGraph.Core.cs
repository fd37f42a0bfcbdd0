using System;
using System.Collections.Generic;
using System.Linq;
using BridaFen.CycleDetection;

namespace BridaFen.Collections
{
    /// <summary>
    /// Nodes keyed by TKey, each carrying a payload and the keys it depends on. Cycles are found
    /// with the StronglyConnectedComponentFinder.
    /// </summary>
    public class DependencyGraph<TKey, TPayload>
    {
        private readonly Dictionary<TKey, Vertex<TKey>> _vertices = new Dictionary<TKey, Vertex<TKey>>();
        private readonly Dictionary<TKey, TPayload> _payloads = new Dictionary<TKey, TPayload>();

        public int Count { get { return _vertices.Count; } }

        public IEnumerable<TKey> Keys { get { return _vertices.Keys; } }

        /// <summary>
        /// Adding a key again replaces its payload and keeps its dependencies.
        /// </summary>
        public void Add(TKey key, TPayload payload)
        {
            GetVertex(key);
            _payloads[key] = payload;
        }

        public bool Contains(TKey key)
        {
            return _payloads.ContainsKey(key);
        }

        public TPayload this[TKey key]
        {
            get { return _payloads[key]; }
        }

        /// <summary>
        /// key depends on dependency. A dependency not added yet is kept as a node without payload
        /// until it is added.
        /// </summary>
        public void AddDependency(TKey key, TKey dependency)
        {
            var vertex = GetVertex(key);
            var target = GetVertex(dependency);
            if (!vertex.Dependencies.Contains(target))
            {
                vertex.Dependencies.Add(target);
            }
        }

        public IEnumerable<TKey> GetDependencies(TKey key)
        {
            return _vertices[key].Dependencies.Select(v => v.Value);
        }

        /// <summary>
        /// Each returned list holds the keys of one group of mutually dependent nodes.
        /// </summary>
        public List<List<TKey>> DetectCycles()
        {
            return FindComponents().Cycles().Select(c => c.Select(v => v.Value).ToList()).ToList();
        }

        /// <summary>
        /// Keys ordered so that every key comes after the keys it depends on. A cycle, or a
        /// dependency that was never added, throws.
        /// </summary>
        public List<TKey> TopologicalOrder()
        {
            var components = FindComponents();
            var cycle = components.Cycles().FirstOrDefault();
            if (cycle != null)
            {
                throw new InvalidOperationException("Dependency cycle: " + string.Join(", ", cycle.Select(v => v.Value.ToString()).ToArray()));
            }

            var missing = _vertices.Keys.Where(k => !_payloads.ContainsKey(k)).ToList();
            if (missing.Count > 0)
            {
                throw new InvalidOperationException("Missing dependency: " + missing[0]);
            }

            return components.Select(c => c.First().Value).ToList();
        }

        private StronglyConnectedComponentList<TKey> FindComponents()
        {
            // The finder only visits vertices with a negative Index, so every run starts fresh.
            foreach (var vertex in _vertices.Values)
            {
                vertex.Index = -1;
            }
            return new StronglyConnectedComponentFinder<TKey>().DetectCycle(_vertices.Values);
        }

        private Vertex<TKey> GetVertex(TKey key)
        {
            Vertex<TKey> vertex;
            if (!_vertices.TryGetValue(key, out vertex))
            {
                vertex = new Vertex<TKey>(key);
                _vertices.Add(key, vertex);
            }
            return vertex;
        }
    }
}
