/*
 * Compares and hashes arbitrary enumerables element by element, recursing into any element that is
 * itself enumerable, and exposes a HashSet<T> through ICollection<T>. Equals and GetHashCode
 * descend into nested sequences the same way, so matching nested structures are treated alike by
 * both.
 */
using System;
using System.Collections.Generic;

namespace Thrift.Collections
{
    public class TCollections
    {
        public static bool Equals(System.Collections.IEnumerable first, System.Collections.IEnumerable second)
        {
            if (first == null && second == null)
            {
                return true;
            }

            if (first == null || second == null)
            {
                return false;
            }

            var e1 = first.GetEnumerator();
            var e2 = second.GetEnumerator();

            var e1More = e1.MoveNext();
            var e2More = e2.MoveNext();
            // Walks both enumerators in lockstep, so order matters: [1,2] and [2,1] compare
            // unequal.
            while (e1More && e2More)
            {
                var e1Enumerable = e1.Current as System.Collections.IEnumerable;
                var e2Enumerable = e2.Current as System.Collections.IEnumerable;
                if (e1Enumerable != null && e2Enumerable != null)
                {
                    if (!Equals(e1Enumerable, e2Enumerable))
                        return false;
                }
                else
                {
                    // Here at most one element is enumerable; if exactly one is, the shapes differ
                    // and the sequences are unequal.
                    if ((e1Enumerable == null) ^ (e2Enumerable == null))
                        return false;
                    if (!object.Equals(e1.Current, e2.Current))
                        return false;
                }
                e1More = e1.MoveNext();
                e2More = e2.MoveNext();
            }

            // At least one enumerator is exhausted here; the result is true only if both ran out
            // together, so [1,2] against [1,2,3] ends as false == true, giving false.
            return e1More == e2More;
        }

        public static int GetHashCode(System.Collections.IEnumerable enumerable)
        {
            if (enumerable == null)
                return 0;

            var hashCode = 0;

            foreach (var elem in enumerable)
            {
                var nestedEnumerable= elem as System.Collections.IEnumerable;
                int hc = nestedEnumerable != null ?
                    GetHashCode(nestedEnumerable)
                    :
                    elem.GetHashCode();

                // Order-sensitive combine: element hashes 5 then 7 give (0*397 ^ 5) = 5, then
                // 5*397 ^ 7 = 1985 ^ 7 = 1990.
                hashCode = (hashCode * 397) ^ hc;
            }

            return hashCode;
        }
    }

    [Serializable]
    public class THashSet<T> : IEnumerable<T>, ICollection<T>
    {
        /// <summary>
        /// Every member forwards to this set, so Add ignores duplicates and membership uses T's
        /// default equality comparer.
        /// </summary>
        HashSet<T> set = new HashSet<T>();

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return set.GetEnumerator();
        }

        public int Count { get { return set.Count; } }

        public bool IsReadOnly { get { return false; } }

        public void Add (T item)
        {
            set.Add(item);
        }

        public void Clear()
        {
            set.Clear();
        }

        public bool Contains(T item)
        {
            return set.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            set.CopyTo(array, arrayIndex);
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return set.GetEnumerator();
        }

        public bool Remove(T item)
        {
            return set.Remove(item);
        }
    }
}
