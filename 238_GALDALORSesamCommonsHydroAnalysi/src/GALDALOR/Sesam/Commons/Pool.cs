using System;
using System.Collections.Concurrent;

namespace GALDALOR.Sesam.Commons
{
    /// <summary>
    /// Pools objects that are disposable and that are freuently needed and discarded by some operation.
    /// Once something is checked back in it can be reused by the clients that call CheckOut.
    /// In order to work the client must return the instance when done using CheckIn.
    /// </summary>
    public class Pool<T> where T : class
    {
        /// <summary>
        /// Last-in-first-out store, so the most recently returned instance is handed out first.
        /// </summary>
        readonly ConcurrentStack<T> pool;
        readonly Func<T> factoryMethod;

        public Pool(Func<T> factoryMethod)
        {
            this.factoryMethod = factoryMethod;
            pool = new ConcurrentStack<T>();
        }

        /// <summary>
        /// Falls back to the factory when the stack is empty, so the pool never blocks and the
        /// instance count is not capped.
        /// </summary>
        public T CheckOut()
        {
            if (pool.TryPop(out T instance))
                return instance;

            var instance2 = factoryMethod();
            return instance2;
        }

        /// <summary>
        /// Does no check for duplicates, so returning the same instance twice lets two callers
        /// check it out at once.
        /// </summary>
        public void CheckIn(T instance)
        {
            pool.Push(instance);
        }
    }
}
