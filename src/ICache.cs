using System;

/// <summary>
/// Defines a data cache based on the Least Recently Used algorithm
/// </summary>
public interface ICache<T>
{
    /// <summary>
    /// Fired when an item is expired from the cache
    /// </summary>
    event Action<T> OnExpire;

    /// <summary>
    /// Gets or sets a value on the cache
    /// </summary>
    /// <param name="path">The unique path which reference the item</param>
    T this[string path] { get; set; }

    /// <summary>
    /// Adds an item to the cache
    /// </summary>
    /// <param name="path">The unique path which reference the item</param>
    /// <param name="item">The item to be stored</param>
    /// <param name="size">The size of the added item</param>
    void Add(string path, T item, long size);

    /// <summary>
    /// Adds an item to the cache
    /// </summary>
    /// <param name="path">The unique path which reference the item</param>
    /// <param name="item">The item to be stored</param>
    /// <param name="size">The size of the added item</param>
    /// <param name="lastAccess">Time of last access (if is a preloaded item)</param>
    void Add(string path, T item, long size, DateTime lastAccess);

    /// <summary>
    /// Expires the item in the cache from the specified path
    /// </summary>
    /// <param name="path">The unique path which reference an item</param>
    void ExpireItem(string path);

    /// <summary>
    /// Expires all the items in the cache
    /// </summary>
    void ExpireItems();

    /// <summary>
    /// Clear all the items in the cache
    /// </summary>
    void Clear();
}
