/*
 * Wraps a list for use from several threads. Every member takes the same private lock around a
 * single operation on the inner list, so calls from different threads run one at a time.
 * GetEnumerator passes the inner enumerator together with that lock object to
 * ThreadSafeEnumerator.
 */
using System.Collections;

namespace GALDALOR.Commons.Plugin.Model
{
	public class ConcurrentCollection<T> : IEnumerable<T>
	{
		private readonly object _lock = new();
		private readonly List<T> _internalList = new();

		public int Count
		{
			get
			{
				lock (_lock)
				{
					return _internalList.Count;
				}
			}
		}

		public void Add(T item)
		{
			lock (_lock)
			{
				_internalList.Add(item);
			}
		}

		public void Clear()
		{
			lock (_lock)
			{
				_internalList.Clear();
			}
		}

		public bool Contains(T item)
		{
			lock (_lock)
			{
				return _internalList.Contains(item);
			}
		}

		public bool Remove(T item)
		{
			lock (_lock)
			{
				return _internalList.Remove(item);
			}
		}

		public IEnumerator<T> GetEnumerator()
		{
			lock (_lock)
			{
				return new ThreadSafeEnumerator<T>(_internalList.GetEnumerator(), _lock);
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public override string ToString()
		{
			lock (_lock)
			{
				if (_internalList != null)
				{
					// Reports only the size, e.g. "Count = 3".
					return "Count = " + _internalList.Count;
				}
				else
					return base.ToString();
			}
		}
	}
}
