using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BridaFen.Collections
{
    /// <summary>
    /// Hands out the item with the highest salience, equal saliences in the order they were added.
    /// An item waits behind the dependencies it was added with while they are still queued: the
    /// most salient of those comes out first.
    /// </summary>
    public class PriorityQueue<T> : IEnumerable<T>
    {
        class Node
        {
            public T item;
            public uint salience;
            public long order;
            public List<T> dependencies;
        }

        readonly Dictionary<T, Node> _nodes;

        long _counter;

        public PriorityQueue(int capacity, IEqualityComparer<T> comparer)
        {
            _nodes = new Dictionary<T, Node>(capacity, comparer ?? EqualityComparer<T>.Default);
        }

        public bool IsEmpty
        {
            get { return _nodes.Count == 0; }
        }

        public void Add(T item, uint salience, IEnumerable<T> dependencies = null)
        {
            _nodes.Add(item, new Node
            {
                item = item,
                salience = salience,
                order = _counter++,
                dependencies = dependencies != null ? dependencies.ToList() : new List<T>()
            });
        }

        public bool Remove(T item)
        {
            return _nodes.Remove(item);
        }

        public void UpdateSalience(T item, uint salience)
        {
            Node node;
            if (_nodes.TryGetValue(item, out node))
            {
                node.salience = salience;
            }
        }

        public T Peek()
        {
            if (IsEmpty)
            {
                throw new System.InvalidOperationException("Queue is empty!");
            }

            Node node = Best(_nodes.Values);
            var visited = new HashSet<Node>();
            // Walk down to a queued dependency until none is left (a cycle stops the walk).
            while (visited.Add(node))
            {
                var waiting = node.dependencies.Where(_nodes.ContainsKey).Select(d => _nodes[d]).ToList();
                if (waiting.Count == 0)
                {
                    break;
                }
                node = Best(waiting);
            }
            return node.item;
        }

        public T Dequeue()
        {
            T item = Peek();
            _nodes.Remove(item);
            return item;
        }

        static Node Best(IEnumerable<Node> nodes)
        {
            return nodes.OrderByDescending(n => n.salience).ThenBy(n => n.order).First();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _nodes.Values.OrderByDescending(n => n.salience).ThenBy(n => n.order).Select(n => n.item).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
