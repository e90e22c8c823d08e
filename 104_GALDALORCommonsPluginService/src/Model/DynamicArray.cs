using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.Plugin.Service.Model
{
	public class DynamicArray : IEnumerable
	{
		readonly List<object> _objectList;

		// Default separator used when joining the elements
		public const string StringSeparator = ",";

		// Accepts no arguments; returns an array of length 0.
		public DynamicArray()
		{
			_objectList = new List<object>();
		}

		// Accepts a length; returns an array with specified number of null elements.
		public DynamicArray(int capacity)
		{
			_objectList = new List<object>(capacity);
			for (int i = 0; i < capacity; i++)
			{
				_objectList.Add(null);
			}
		}

		// Accepts objects and returns an array containing objects passed in.
		public DynamicArray(object[] objects)
		{
			_objectList = new List<object>(objects);
		}

		public DynamicArray(DynamicArray dynamicArray)
		{
			_objectList = new List<object>(dynamicArray._objectList);
		}

		// Returns this array as a string
		public string toString()
		{
			return join();
		}

		// Returns this array as a string.
		public string toLocaleString()
		{
			return toString();
		}

		// Accepts an object and returns a new array with the object added to the end.
		public DynamicArray concat(object o)
		{
			var newArray = new DynamicArray(this);
			newArray.push(o);
			return newArray;
		}

		// Returns the array as a string with comma delimiters.
		public string join()
		{
			return join(StringSeparator);
		}

		// Returns the array as a string with a specified delimiter.
		public string join(string seperator)
		{
			return string.Join(seperator, _objectList.ToArray());
		}

		// Removes the last element of an array and returns it.
		public object pop()
		{
			// On an empty array this returns null without removing anything; shift does the same.
			var element = _objectList.LastOrDefault();
			if (_objectList.Count > 0)
				_objectList.RemoveAt(_objectList.Count - 1);
			return element;
		}

		// Adds an object to the end of the array.
		public void push(object o)
		{
			// An array or DynamicArray argument is flattened, so push([1,2]) adds two elements,
			// not one.
			_objectList.AddRange(ToObjectArray(o));
		}

		// Reverses the order of the array.
		public void reverse()
		{
			_objectList.Reverse();
		}

		// Removes the first element of an array and returns it.
		public object shift()
		{
			var element = _objectList.FirstOrDefault();
			if (_objectList.Count > 0)
				_objectList.RemoveAt(0);
			return element;
		}

		// Adds an object to the beginning of the array.
		public void unshift(object o)
		{
			_objectList.InsertRange(0, ToObjectArray(o));
		}

		// Sorts the array in ascending order.
		public void sort()
		{
			// Throws if elements cannot be compared with each other, e.g. a mix of numbers and
			// strings.
			_objectList.Sort();
		}

		// Returns an int that contains the number of element in the array.
		public int length
		{
			get { return _objectList.Count; }
		}

		public static object[] ToObjectArray(object o)
		{
			// A DynamicArray is copied, while an object[] is returned as is, not copied.
			DynamicArray dynArray = o is DynamicArray ? (DynamicArray)o : null;
			if (dynArray != null)
			{
				return dynArray.ToArray();
			}

			object[] objArray = o is object[] ? (object[])o : null;
			if (objArray != null)
			{
				return objArray;
			}

			return new[] { o };
		}

	    #region Access array members by index

		// Array[i] = object
		public object this[int i]
		{
			get
			{
				return _objectList[i];
			}
			set
			{
				// If set beyond end of array, add extra nulls
				for(var j = _objectList.Count; j <= i; j++)
					_objectList.Add(null);

				_objectList[i] = value;
			}
		}

		public object[] ToArray()
		{
			return _objectList.ToArray();
		}

		public IEnumerator GetEnumerator()
		{
			return _objectList.GetEnumerator();
		}

		#endregion
	}
}
