/*
 * Holds the vertices of one strongly connected component in the order they were added, which for
 * the finder is the order they were popped off its stack.
 */
using System.Collections;
using System.Collections.Generic;

namespace BridaFen.CycleDetection
{
    public class StronglyConnectedComponent<T> : IEnumerable<Vertex<T>>
    {

        private LinkedList<Vertex<T>> list;

        public StronglyConnectedComponent()
        {
            list = new LinkedList<Vertex<T>>();
        }

        public StronglyConnectedComponent(IEnumerable<Vertex<T>> collection)
        {
            list = new LinkedList<Vertex<T>>(collection);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }

        public void Add(Vertex<T> vertex)
        {
            list.AddLast(vertex);
        }

        public IEnumerator<Vertex<T>> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        public int Count { get { return list.Count; } }

        /// <summary>
        /// True only for two or more vertices, so a single vertex, even one listing itself as a
        /// dependency, is not reported as a cycle.
        /// </summary>
        public bool IsCycle { get { return list.Count > 1; } }
    }
}
