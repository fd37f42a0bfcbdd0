/*
 * Holds the current sort and filter mode names, which only subclasses can set, along with
 * name-only sort and filter mode types that subclasses extend with behaviour.
 */
using BridaFen.Common;
using UnityEngine;

public class TableViewModel
{
    public string CurrentSortMode { get; protected set; }
    public string CurrentFilterMode { get; protected set; }

    public class SortMode
    {
        public SortMode(string name)
        {
            Name = name;
        }
        public string Name { get; private set; }
    }

    public class FilterMode
    {
        public FilterMode(string name)
        {
            Name = name;
        }
        public string Name { get; private set; }
    }
}
