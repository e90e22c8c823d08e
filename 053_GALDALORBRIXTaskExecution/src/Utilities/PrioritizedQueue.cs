using System.Collections.Generic;

namespace GALDALOR.BRIX.TaskExecution.Utilities
{
  /// <summary>
  /// Buckets by int priority; a higher number is served first, and items of equal priority are
  /// first in, first out.
  /// </summary>
  public class PrioritizedQueue<T> where T : class
  {
    private SortedList<int, List<T>> _items;

    /// <summary>
    /// Initializes a new instance of the <see cref="PrioritizedQueue&lt;T&gt;"/> class.
    /// </summary>
    public PrioritizedQueue()
    {
      _items = new SortedList<int, List<T>>();
    }

    /// <summary>
    /// Adds the specified item.
    /// </summary>
    /// <param name="priority">The priority.</param>
    /// <param name="item">The item.</param>
    public void Add(int priority, T item)
    {
      if (!_items.ContainsKey(priority))
      {
        _items.Add(priority, new List<T>());
      }

      _items[priority].Add(item);
    }

    /// <summary>
    /// Gets the number of items in the queue.
    /// </summary>
    /// <value>The number of items in the queue.</value>
    public int Count
    {
      get
      {
        int nItems = 0;

        foreach (List<T> list in _items.Values)
          nItems += list.Count;

        return nItems;
      }
    }

    /// <summary>
    /// Peeks the next item.
    /// </summary>
    /// <returns>The next item.</returns>
    public T Peek()
    {
      T item = null;

      if (_items.Count > 0)
      {
        // The last key of the SortedList is the largest priority.
        int priority = _items.Keys[_items.Count - 1];
        List<T> list = _items[priority];

        if (list.Count > 0)
          item = list[0];
      }

      return item;
    }

    /// <summary>
    /// Dequeues the next item.
    /// </summary>
    /// <returns>The next item.</returns>
    public T Dequeue()
    {
      T item = null;

      if (_items.Count > 0)
      {
        int priority = _items.Keys[_items.Count - 1]; // start with highest priority (higher number)
        List<T> list = _items[priority];

        if (list.Count > 0)
        {
          item = list[0];
          list.RemoveAt(0);
        }

        // An emptied top bucket is removed so the next Peek or Dequeue finds the next priority.
        if (list.Count == 0)
        {
          _items.RemoveAt(_items.Count - 1);
        }
      }

      return item;
    }

    /// <summary>
    /// Exposed so MessageQueue can search and prune buckets in place; changes here bypass Count
    /// bookkeeping.
    /// </summary>
    internal SortedList<int, List<T>> Items
    {
      get { return _items; }
    }

    /// <summary>
    /// Clears this instance.
    /// </summary>
    internal void Clear()
    {
      _items.Clear();
    }
  }
}
