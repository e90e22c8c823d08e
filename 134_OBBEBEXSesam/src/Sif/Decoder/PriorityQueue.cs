using System.Collections.Generic;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// PriorityQueue.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PriorityQueue<T>
    {
        /// <summary>
        /// LinkedList.
        /// </summary>
        private readonly LinkedList<T> _list = new LinkedList<T>();

        /// <summary>
        /// Enqueue.
        /// </summary>
        /// <param name="t"></param>
        public void Enqueue(T t)
        {
            // Despite the name, items keep insertion order; there is no priority comparison.
            _list.AddLast(t);
        }

        /// <summary>
        /// UpdateAndEnqueue.
        /// </summary>
        /// <param name="t"></param>
        public void UpdateAndEnqueue(T t)
        {
            // Moves an existing item to the back; an item not yet queued is simply appended.
            Remove(t);
            _list.AddLast(t);
        }

        /// <summary>
        /// Dequeue.
        /// </summary>
        /// <returns></returns>
        public T Dequeue()
        {
            // Throws NullReferenceException on an empty queue because First is null.
            var t = _list.First.Value;
            _list.RemoveFirst();
            return t;
        }

        /// <summary>
        /// Peek.
        /// </summary>
        /// <returns></returns>
        public T Peek()
        {
            return _list.First.Value;
        }

        /// <summary>
        /// Remove.
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public bool Remove(T t)
        {
            return _list.Remove(t);
        }

        /// <summary>
        /// Count.
        /// </summary>
        public int Count => _list.Count;
    }
}
