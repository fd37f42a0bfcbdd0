/*
 * Reuses instances of T through a queue bounded by maxToKeep, five by default. Subclasses supply
 * the hooks. Get dequeues and runs PrepareForReturn, or calls Create when the queue is empty.
 * Return runs PrepareForEnqueue and queues the instance while fewer than maxToKeep are held, and
 * otherwise hands it to Dispose.
 */
using System.Collections.Generic;

public abstract class Pool<T>
{
    public abstract T Create();
    public abstract void PrepareForReturn(T instance);
    public abstract void PrepareForEnqueue(T instance);
    public abstract void Dispose(T instance);

    private Queue<T> queue;
    private int maxToKeep;

    public Pool() : this(5) { }
    public Pool(int maxToKeep)
    {
        this.maxToKeep = maxToKeep;
        queue = new Queue<T>(maxToKeep);
    }

    public T Get()
    {
        if (queue.Count > 0)
        {
            var instance = queue.Dequeue();
            PrepareForReturn(instance);
            return instance;
        }
        return Create();
    }

    public void Return(T instance)
    {
        if (queue.Count < maxToKeep)
        {
            PrepareForEnqueue(instance);
            queue.Enqueue(instance);
        }
        else
        {
            Dispose(instance);
        }
    }

    public int Count => queue == null ? 0 : queue.Count;
    public bool IsEmpty => Count == 0;
}
