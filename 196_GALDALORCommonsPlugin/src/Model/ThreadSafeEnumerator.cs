using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace GALDALOR.Commons.Plugin.Model
{
    /// <summary>
    /// An enumerator that locks the enumerated object during enumeration.
    /// </summary>
    /// <typeparam name="T">Type of objects in the list</typeparam>
    public class ThreadSafeEnumerator<T> : IEnumerator<T>
    {
        private readonly IEnumerator<T> _internalEnumerator;
        private readonly object _lock;

        /// <summary>
        /// Creates a new instance of thread safe enumerator.
        /// </summary>
        /// <param name="enumerator"></param>
        /// <param name="lock"></param>
        public ThreadSafeEnumerator(IEnumerator<T> enumerator, object @lock)
        {
            _lock = @lock;
            // The lock is taken in the constructor and held until Dispose. Other threads using the
            // same lock object block for the whole enumeration.
            Monitor.Enter(_lock);
            _internalEnumerator = enumerator;
        }

        /// <summary>
        /// Dispose, used to manually free locked resource.
        /// </summary>
        public void Dispose()
        {
            // Must run once, on the thread that created the enumerator, because Monitor locks
            // belong to a thread. foreach disposes at loop end.
            Monitor.Exit(_lock);
        }

        /// <summary>
        /// Move to the next element in list.
        /// </summary>
        /// <returns>False if there is no next value.</returns>
        public bool MoveNext()
        {
            return _internalEnumerator.MoveNext();
        }

        /// <summary>
        /// Reset iterator to first element.
        /// </summary>
        public void Reset()
        {
            _internalEnumerator.Reset();
        }

        /// <summary>
        /// Current element in list.
        /// </summary>
        public T Current
        {
            get { return _internalEnumerator.Current; }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }
    }
}
