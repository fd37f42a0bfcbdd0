/*
 * Finds the strongly connected components of a dependency graph with Tarjan's algorithm.
 * DetectCycle resets the shared counter, stack and result list, then starts a depth-first search
 * from each unnumbered vertex. StrongConnect numbers each vertex, follows its Dependencies
 * recursively and emits a component when a vertex proves to be a component root. A component is
 * emitted only after every component reachable from it, so the returned list places dependencies
 * before the vertices that depend on them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BridaFen.Collections;

namespace BridaFen.CycleDetection
{
    public class StronglyConnectedComponentFinder<T>
    {

        private StronglyConnectedComponentList<T> stronglyConnectedComponents;
        private Stack<Vertex<T>> stack;
        private int index;

        public StronglyConnectedComponentFinder()
        {
        }

        /// <summary>
        /// Vertices must start with Index -1, as the Vertex constructors set it; the numbering is
        /// written onto the vertices and never reset here, so vertices already numbered are skipped
        /// on a later call.
        /// </summary>
        public StronglyConnectedComponentList<T> DetectCycle(IEnumerable<Vertex<T>> graph)
        {
            stronglyConnectedComponents = new StronglyConnectedComponentList<T>();
            index = 0;
            stack = new Stack<Vertex<T>>();
            foreach (Vertex<T> vertex in graph)
            {
                if (vertex.Index < 0)
                {
                    StrongConnect(vertex);
                }
            }
            return stronglyConnectedComponents;
        }

        private void StrongConnect(Vertex<T> v)
        {
            v.Index = index;
            v.LowLink = index;
            index++;
            stack.Push(v);
            // A dependency still on the stack belongs to the component being built, so its Index
            // may lower LowLink; a numbered dependency no longer on the stack is in an already
            // emitted component and is ignored.
            foreach (Vertex<T> w in v.Dependencies)
            {
                if (w.Index < 0)
                {
                    StrongConnect(w);
                    v.LowLink = Math.Min(v.LowLink, w.LowLink);
                }
                else if (stack.Contains(w))
                {
                    v.LowLink = Math.Min(v.LowLink, w.Index);
                }
            }
            // Example: A depends on B and B on A. A gets Index 0 and B gets Index 1. B finds A on
            // the stack and drops its LowLink to 0. A keeps LowLink 0, equal to its Index, so B
            // and then A are popped into one component of two.
            if (v.LowLink == v.Index)
            {
                StronglyConnectedComponent<T> scc = new StronglyConnectedComponent<T>();
                Vertex<T> w;
                do
                {
                    w = stack.Pop();
                    scc.Add(w);
                } while (v != w);
                stronglyConnectedComponents.Add(scc);
            }
        }
    }
}
