using System.Collections.Generic;

/// <summary>
/// List-backed stack whose top is the last element, so push and top pop run in constant time.
/// </summary>
internal class UIStack<T> where T : class
{
    private readonly List<T> stack = new List<T>();

    public UIStack()
    {
    }

    /// <summary>
    /// Push an object to the stack
    /// </summary>
    /// <param name="item">Item.</param>
    public void Push(T item)
    {
        stack.Add(item);
    }

    /// <summary>
    /// Pop an object from the stack
    /// </summary>
    /// <returns>The top object in the stack.</returns>
    /// <param name="item"> If the item is not null, will search for the item. 
    /// Will not remove the top item from the stack.
    /// If null, will remove the top item from the stack.</param>
    public T Pop(T item = null)
    {
        // Throws when the stack is empty, unlike Peek, which returns null.
        if (item == null)
        {
            int lastIndex = stack.Count - 1;
            T top = stack[lastIndex];
            stack.RemoveAt(lastIndex);
            return top;
        }
        else
        {
            // Searches from the bottom and removes only the first match, by reference, from
            // anywhere in the stack. It returns null if the item is absent.
            for (int i = 0; i < stack.Count; i++)
            {
                if (stack[i] == item)
                {
                    stack.RemoveAt(i);
                    return item;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Count the stack.
    /// </summary>
    /// <returns>The number of objects in the stack.</returns>
    public int Count
    {
        get
        {
            return stack.Count;
        }
    }

    /// <summary>
    /// Return the object at the top of the stack
    /// </summary>
    public T Peek()
    {
        if (stack.Count == 0)
        {
            return null;
        }

        return stack[stack.Count - 1];
    }
}
