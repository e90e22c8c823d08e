/*
 * Guards a HashSet with a reader-writer lock. Add and Remove take the exclusive write lock, while
 * Contains takes the read lock so several lookups can run at once.
 */
using System.Collections.Generic;
using System.Threading;

namespace GALDALOR.Commons.ModelCore
{
	public class ThreadSafeHashSet<T>
	{
		private readonly HashSet<T> hashSet = new HashSet<T>();

		private readonly ReaderWriterLockSlim slimLock = new ReaderWriterLockSlim();

		public bool Add(T item)
		{
			slimLock.EnterWriteLock();
			try
			{
				// Returns false for a duplicate; the check and insert happen under one lock, so
				// two threads cannot both add the same item.
				return hashSet.Add(item);
			}
			finally
			{
				// Releasing in finally frees the lock even if hashing the item throws.
				slimLock.ExitWriteLock();
			}
		}

		public bool Remove(T item)
		{
			slimLock.EnterWriteLock();
			try
			{
				return hashSet.Remove(item);
			}
			finally
			{
				slimLock.ExitWriteLock();
			}
		}

		public bool Contains(T item)
		{
			slimLock.EnterReadLock();
			try
			{
				return hashSet.Contains(item);
			}
			finally
			{
				slimLock.ExitReadLock();
			}
		}
	}
}
