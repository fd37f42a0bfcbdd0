/*
 * Ordered collection of the components found by the finder, with queries that split them into
 * single-vertex components and components of two or more vertices.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace BridaFen.CycleDetection
{
    public class StronglyConnectedComponentList<T> : IEnumerable<StronglyConnectedComponent<T>>
    {

        private LinkedList<StronglyConnectedComponent<T>> collection;

        public StronglyConnectedComponentList()
        {
            collection = new LinkedList<StronglyConnectedComponent<T>>();
        }

        public StronglyConnectedComponentList(IEnumerable<StronglyConnectedComponent<T>> collection)
        {
            this.collection = new LinkedList<StronglyConnectedComponent<T>>(collection);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return collection.GetEnumerator();
        }

        public void Add(StronglyConnectedComponent<T> scc)
        {
            collection.AddLast(scc);
        }

        public int Count { get { return collection.Count; } }

        public IEnumerator<StronglyConnectedComponent<T>> GetEnumerator()
        {
            return collection.GetEnumerator();
        }

        public IEnumerable<StronglyConnectedComponent<T>> IndependentComponents()
        {
            // Deferred query over the live list: it runs again on each enumeration and also sees
            // components added after it was created.
            return from c in this where !c.IsCycle select c;
        }

        public IEnumerable<StronglyConnectedComponent<T>> Cycles()
        {
            // Same deferred filter with the opposite condition, so each component appears in
            // exactly one of the two queries.
            return from c in this where c.IsCycle select c;
        }

    }
}
