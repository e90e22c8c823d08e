/*
 * Provides a generic list with helper methods and an index-based iterator over it. MList adds
 * count, emptiness, removal and membership helpers, plus a copy into a non-generic ArrayList.
 * InitIterator returns an iterator that keeps a reference to the list and reads it by position, so
 * later changes to the list are visible. Callers advance it with MoveNext or ++ and read Current
 * until it returns null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
	public class MContainerIterator<T> where T : class
	{
		private int _pos;
		private readonly List<T> _list;

		public MContainerIterator(List<T> list)
		{
			_list = list;
		}
		
		/// <summary>
		/// Throws only when the iterator was built over a null list; any position outside
		/// 0..Count-1 returns null instead of throwing.
		/// </summary>
		public T Current()
		{
			if (_list == null)
			{
				throw new Exception("Error, list is null");
			}

			if (_pos < 0)
			{
				return null;
			}

			if (_pos >= _list.Count)
			{
				return null;
			}

			return _list[_pos];
		}

		public void MoveNext()
		{
			_pos++;
		}

		public void Restart()
		{
			_pos = 0;
		}

		/// <summary>
		/// Advances and returns the same instance, so the iterator itself is changed rather than
		/// copied.
		/// </summary>
		public static MContainerIterator<T> operator ++(MContainerIterator<T> it)
		{
			it.MoveNext();
			return it;
		}
	}

	[GuidAttribute("68F675BF-EF6E-467c-8BE8-3CCEF6BFBA1C"),
	ClassInterface(ClassInterfaceType.AutoDual)]
	public class MList<T> : List<T> where T : class
	{
		public MContainerIterator<T> InitIterator()
		{
			return new MContainerIterator<T>(this);
		}
		
		public int GetItemsInContainer()
		{
			return Count;
		}

		public bool IsEmpty()
		{
			return (Count <= 0);
		}
		
		public bool Detach(T item)
		{
			return Remove(item);
		}
		
		public bool HasMember(T item)
		{
			// With a class constraint, == on T compares references, so this finds only the same
			// instance; Detach, through Remove, uses the default equality comparer instead.
			return (Exists(e => e == item));
		}
		
		public bool Flush()
		{
			return true;
		}
		
		public ArrayList GetArrayList()
		{
			return new ArrayList(this);
		}
	}
}
