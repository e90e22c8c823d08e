using System;
using System.Collections.Generic;
using System.Threading;
using Weldetec.TaskExecution;
using GALDALOR.BRIX.TaskExecution.Utilities;

namespace GALDALOR.BRIX.TaskExecution
{
  /// <summary>
  /// Implements a queue to serialize messages.
  /// </summary>
  /// <design href="../../../XML/Documentation-BRIX/docs/Architecture_and_Design/04%20-%20DESIGN.htm#API=35" />
  internal class MessageQueue<T> where T : class
  {
    private PrioritizedQueue<T> _msgQueue;
    private Dictionary<Guid, T> _msgTable;
    /// <summary>
    /// Blocking only affects AddMessage; dequeue, removal and clear keep working.
    /// </summary>
    private bool _isBlocked;

    internal MessageQueue()
    {
      _msgQueue = new PrioritizedQueue<T>();
      _msgTable = new Dictionary<Guid, T>();
    }

    /// <summary>
    /// Gets the number of messages in this queue.
    /// </summary>
    /// <value>The number of messages in queue.</value>
    public int Count
    {
      // Counts ids in the table, which also guards against duplicate ids.
      get { return _msgTable.Count; }
    }

    /// <summary>
    /// Gets the number of the pending messages.
    /// </summary>
    /// <value>The number of the pending messages.</value>
    public int NumberOfPendingMessages
    {
      get
      {
        int nMessages = 0;

        // Counts bucket contents; equals Count only while the table and the buckets stay in step.
        foreach (List<T> list in _msgQueue.Items.Values)
          nMessages += list.Count;

        return nMessages;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this queue has pending messages.
    /// </summary>
    /// <value>
    /// <c>true</c> if this queue has pending messages; otherwise, <c>false</c>.
    /// </value>
    public bool HasPendingMessages
    {
      get { return _msgQueue.Count > 0; }
    }

    /// <summary>
    /// Determines whether specified message is pending.
    /// </summary>
    /// <param name="msgId">The message Id.</param>
    /// <returns>
    /// <c>true</c> if the specified message is pending, otherwise <c>false</c>.
    /// </returns>
    public bool MessageIsPending(Guid msgId)
    {
      // Same test as HasMessage; a dequeued message stays in the table, so it still reports
      // pending.
      return _msgTable.ContainsKey(msgId);
    }

    /// <summary>
    /// Determines whether this queue has specified message.
    /// </summary>
    /// <param name="msgId">The message Id.</param>
    /// <returns>
    /// <c>true</c> if the specified message is in this queue, otherwise <c>false</c>.
    /// </returns>
    public bool HasMessage(Guid msgId)
    {
      return _msgTable.ContainsKey(msgId);
    }

    /// <summary>
    /// Gets specified message.
    /// </summary>
    /// <param name="msgId">The message Id.</param>
    /// <returns>The message, or <c>null</c> if the message is not in the queue.</returns>
    public T GetMessage(Guid msgId)
    {
      T msg = null;

      if (_msgTable.ContainsKey(msgId))
      {
        msg = _msgTable[msgId];
      }

      return msg;
    }

    /// <summary>
    /// Blocks this queue for insertion.
    /// </summary>
    public void Block()
    {
      _isBlocked = true;
    }

    /// <summary>
    /// Unblocks this queue for insertion.
    /// </summary>
    public void Unblock()
    {
      _isBlocked = false;
    }

    /// <summary>
    /// Adds a message to this queue.
    /// </summary>
    /// <param name="priority">A number determining the priority of the message in queue.</param>
    /// <param name="messageId">The message id.</param>
    /// <param name="message">The message.</param>
    /// <remarks>
    /// If this queue is blocked, the message is discarded.
    /// </remarks>
    public void AddMessage(int priority, Guid messageId, T message)
    {
      if (_isBlocked)
      {
        string msg = "Queue is blocked, message discarded";
        Log.Error(msg, null, LogEventTypes.JobQueue);
        return;
      }

      // Monitor is used instead of lock so the duplicate branch can release before logging and
      // throwing.
      Monitor.Enter(_msgQueue);

      if (!_msgTable.ContainsKey(messageId))
      {
        _msgQueue.Add(priority, message);
        _msgTable.Add(messageId, message);
      }
      else
      {
        // Released before the throw so the exception does not leave the queue locked.
        Monitor.Exit(_msgQueue);

        string msg = string.Format(
          "Message {0} already in message queue. It should be removed before reposting", messageId);
        Log.Error(msg, null, LogEventTypes.JobQueue);
        throw new ApplicationException(msg);
      }

      Monitor.Exit(_msgQueue);
    }

    /// <summary>
    /// Peeks next message from this queue.
    /// </summary>
    /// <returns>The next message in the queue or <c>null</c> if there is no message.</returns>
    public T Peek()
    {
      // Runs without the monitor, unlike the other accessors.
      return _msgQueue.Peek();
    }

    /// <summary>
    /// Extracts the next message from this queue.
    /// </summary>
    /// <returns>The next message in the queue or <c>null</c> if there is no message.</returns>
    public T Dequeue()
    {
      T message = null;

      Monitor.Enter(_msgQueue);
      // The id stays in the table after dequeue, so the same id cannot be added again until Remove
      // or Clear.
      message = _msgQueue.Dequeue();
      Monitor.Exit(_msgQueue);

      return message;
    }

    /// <summary>
    /// Removes specified message.
    /// </summary>
    /// <param name="jobId">The job Id.</param>
    internal void Remove(Guid jobId)
    {
      Monitor.Enter(_msgQueue);

      if (_msgTable.ContainsKey(jobId))
      {
        T job = _msgTable[jobId];
        bool removed = false;

        // Searches buckets in ascending priority and removes only the first equal item, dropping
        // the bucket if it empties.
        for (int i = 0; i < _msgQueue.Items.Keys.Count; i++)
        {
          int priority = _msgQueue.Items.Keys[i];
          List<T> list = _msgQueue.Items[priority];

          for (int j = 0; j < list.Count; j++)
          {
            T msg = list[j];

            if (msg.Equals(job))
            {
              list.RemoveAt(j);
              removed = true;
              break;
            }
          }

          if (removed)
          {
            if (list.Count == 0)
              _msgQueue.Items.Remove(priority);

            break;
          }
        }

        _msgTable.Remove(jobId);
      }

      Monitor.Exit(_msgQueue);
    }

    /// <summary>
    /// Clears this instance.
    /// </summary>
    internal void Clear()
    {
      Monitor.Enter(_msgQueue);

      _msgTable.Clear();
      _msgQueue.Clear();

      Monitor.Exit(_msgQueue);
    }

    /// <summary>
    /// Copies the pending messages in this queue to the specified list.
    /// </summary>
    /// <param name="list">The destination of the messages in this queue.</param>
    /// <remarks>
    /// Messages are copied according to their priority.
    /// </remarks>
    public void CopyTo(List<T> list)
    {
      // Walks buckets from the highest key down, so a list built here is in dequeue order.
      Monitor.Enter(_msgQueue);

      int nPriorityClasses = _msgQueue.Items.Count;

      for (int i = nPriorityClasses - 1; i >= 0; i--)
      {
        int priority = _msgQueue.Items.Keys[i];
        list.AddRange(_msgQueue.Items[priority]);
      }

      Monitor.Exit(_msgQueue);
    }
  }
}
