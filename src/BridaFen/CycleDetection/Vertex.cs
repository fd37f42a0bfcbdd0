/*
 * Graph node carrying a value and the vertices it depends on. Index and LowLink are scratch fields
 * that the finder writes during a search, and Index -1 marks a vertex not yet visited.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BridaFen.CycleDetection
{
    public class Vertex<T>
    {
        internal int Index { get; set; }

        internal int LowLink { get; set; }

        public T Value { get; set; }

        public ICollection<Vertex<T>> Dependencies { get; set; }

        public Vertex()
        {
            Index = -1;
            Dependencies = new List<Vertex<T>>();
        }

        public Vertex(T value) : this()
        {
            Value = value;
        }

        public Vertex(IEnumerable<Vertex<T>> dependencies)
        {
            Index = -1;
            // Copies the given dependencies into a new list, so later changes to the source
            // collection do not reach this vertex.
            Dependencies = dependencies.ToList();
        }

        public Vertex(T value, IEnumerable<Vertex<T>> dependencies) : this(dependencies)
        {
            Value = value;
        }
    }
}
