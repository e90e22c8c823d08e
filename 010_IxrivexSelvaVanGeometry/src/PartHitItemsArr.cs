/// \file
/// This is a wrapper class around PartHitItems, Check more comments for PartPtrArr

using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace Ixrivex.SelvaVan.Geometry {

/// <summary>
/// A managed list over a native array of PartHitItems. Each operation is forwarded through
/// geoPINVOKE, followed by a rethrow of any exception the native side left pending.
/// </summary>
public class PartHitItemsArr : IDisposable, IEnumerable, System.Collections.Generic.IEnumerable<PartHitItems> {
	private HandleRef swigCPtr;
	/// <summary>
	/// When true, Dispose deletes the native array. The parameterless, copy and capacity
	/// constructors set it, and so do the arrays returned by GetRange and Repeat.
	/// </summary>
	protected bool swigCMemOwn;

	public PartHitItemsArr(IntPtr cPtr, bool cMemoryOwn) {
		swigCMemOwn = cMemoryOwn;
		// HandleRef keeps this wrapper reachable for the length of each native call that receives
		// the handle.
		swigCPtr = new HandleRef(this, cPtr);
	}

	public static HandleRef getCPtr(PartHitItemsArr obj) {
		// A null array maps to a zero handle. AddRange, InsertRange, SetRange and the copy
		// constructor pass that handle on unchanged.
		return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
	}

	~PartHitItemsArr() {
		// Reached only if Dispose() was never called. Dispose(bool) does the same work for either
		// value of disposing.
		Dispose(false);
	}

	public void Dispose() {
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	protected virtual void Dispose(bool disposing)
	{
		// The lock serializes an explicit Dispose with the finalizer or with another thread. The
		// flag is cleared before the delete, so the native array is deleted at most once.
		lock(this) {
			if (swigCPtr.Handle != IntPtr.Zero) {
				if (swigCMemOwn) {
					swigCMemOwn = false;
					geoPINVOKE.delete_PartHitItemsArr(swigCPtr);
				}
				swigCPtr = new HandleRef(null, IntPtr.Zero);
			}
		}
	}

	#region Standard IEnumerable<PartHitItems> interface

	/// <summary>
	/// this() first creates an empty owned native array. foreach then casts each element to
	/// PartHitItems, so a foreign element throws InvalidCastException after the earlier elements
	/// were already added.
	/// </summary>
	public PartHitItemsArr(System.Collections.IEnumerable c) : this() {
		if (c == null)
			throw new ArgumentNullException("c");
		foreach (PartHitItems element in c) {
			this.Add(element);
		}
	}

	public PartHitItemsArr(System.Collections.Generic.IEnumerable<PartHitItems> c) : this() {
		if (c == null)
			throw new ArgumentNullException("c");
		foreach (PartHitItems element in c) {
			this.Add(element);
		}
	}

	public bool IsFixedSize {
		get {
			return false;
		}
	}

	public bool IsReadOnly {
		get {
			return false;
		}
	}

	public PartHitItems this[int index]  {
		get {
			// Returns a non-owning view of the stored element, so its native object stays owned by
			// the array. CopyTo and ToArray use owning copies instead.
			return getitem(index);
		}
		set {
			setitem(index, value);
		}
	}

	public int Capacity {
		get {
			return (int)capacity();
		}
		set {
			// value is an int and size() is a uint, so the comparison is done as long. With 3
			// elements, 2 and -1 both throw, while 5 is passed to reserve as 5u.
			if (value < size())
				throw new ArgumentOutOfRangeException("Capacity");
			reserve((uint)value);
		}
	}

	public int Count {
		get {
			return (int)size();
		}
	}

	public bool IsSynchronized {
		get {
			return false;
		}
	}

	public void CopyTo(PartHitItems[] array)
	{
		CopyTo(0, array, 0, this.Count);
	}

	public void CopyTo(PartHitItems[] array, int arrayIndex)
	{
		CopyTo(0, array, arrayIndex, this.Count);
	}

	/// <summary>
	/// All checks run before anything is copied. For example, with Count 3, index 1 and count 3
	/// throws because 1+3 &gt; 3. Each copied item is an owning wrapper from getitemcopy.
	/// </summary>
	public void CopyTo(int index, PartHitItems[] array, int arrayIndex, int count)
	{
		if (array == null)
			throw new ArgumentNullException("array");
		if (index < 0)
			throw new ArgumentOutOfRangeException("index", "Value is less than zero");
		if (arrayIndex < 0)
			throw new ArgumentOutOfRangeException("arrayIndex", "Value is less than zero");
		if (count < 0)
			throw new ArgumentOutOfRangeException("count", "Value is less than zero");
		if (array.Rank > 1)
			throw new ArgumentException("Multi dimensional array.", "array");
		if (index+count > this.Count || arrayIndex+count > array.Length)
			throw new ArgumentException("Number of elements to copy is too large.");
		for (int i=0; i<count; i++)
			array.SetValue(getitemcopy(index+i), arrayIndex+i);
	}

	public PartHitItems[] ToArray() {
		// The array is sized from Count and filled through CopyTo, so each element is an owning
		// wrapper that is disposed independently of this collection.
		PartHitItems[] array = new PartHitItems[this.Count];
		this.CopyTo(array);
		return array;
	}

	System.Collections.Generic.IEnumerator<PartHitItems> System.Collections.Generic.IEnumerable<PartHitItems>.GetEnumerator() {
		return new PartHitItemsArrEnumerator(this);
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
		return new PartHitItemsArrEnumerator(this);
	}

	/// <summary>
	/// All three GetEnumerator forms return a fresh enumerator, which snapshots Count at the moment
	/// it is created.
	/// </summary>
	public PartHitItemsArrEnumerator GetEnumerator() {
		return new PartHitItemsArrEnumerator(this);
	}

	// Type-safe enumerator
	/// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
	/// whenever the collection is modified. This has been done for changes in the size of the
	/// collection but not when one of the elements of the collection is modified as it is a bit
	/// tricky to detect unmanaged code that modifies the collection under our feet.
	public sealed class PartHitItemsArrEnumerator : System.Collections.IEnumerator, System.Collections.Generic.IEnumerator<PartHitItems> {
		private PartHitItemsArr collectionRef;
		/// <summary>
		/// -1 means before the first item. MoveNext advances it only while Count still equals
		/// currentSize.
		/// </summary>
		private int currentIndex;
		private object currentObject;
		/// <summary>
		/// This is the Count seen at creation. It is compared on every MoveNext and Reset to detect
		/// a size change.
		/// </summary>
		private int currentSize;

		public PartHitItemsArrEnumerator(PartHitItemsArr collection) {
			collectionRef = collection;
			currentIndex = -1;
			currentObject = null;
			currentSize = collectionRef.Count;
		}

		// Type-safe iterator Current
		public PartHitItems Current {
			get {
				if (currentIndex == -1)
					throw new InvalidOperationException("Enumeration not started.");
				if (currentIndex > currentSize - 1)
					throw new InvalidOperationException("Enumeration finished.");
				// A failed MoveNext sets currentObject to null, so Current throws here after any
				// failed step.
				if (currentObject == null)
					throw new InvalidOperationException("Collection modified.");
				return (PartHitItems)currentObject;
			}
		}

		// Type-unsafe IEnumerator.Current
		object System.Collections.IEnumerator.Current {
			get {
				return Current;
			}
		}

		public bool MoveNext() {
			int size = collectionRef.Count;
			// Trace with 2 items: the first two calls move to 0 and then 1 and return true, and
			// the third returns false. If an Add made Count 3 between calls, the next call returns
			// false at once, because 3 differs from the snapshot 2.
			bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
			if (moveOkay) {
				currentIndex++;
				// The read goes through the indexer, so each step produces a new non-owning
				// wrapper.
				currentObject = collectionRef[currentIndex];
			} else {
				currentObject = null;
			}
			return moveOkay;
		}

		public void Reset() {
			currentIndex = -1;
			currentObject = null;
			// The index and object are reset before the check, so the enumerator is back before
			// the start even when this throws.
			if (collectionRef.Count != currentSize) {
				throw new InvalidOperationException("Collection modified.");
			}
		}

		public void Dispose() {
			currentIndex = -1;
			currentObject = null;
		}
	}
	#endregion

	/// <summary>
	/// Used through this() by the IEnumerable constructors. It creates an owned, empty native
	/// array.
	/// </summary>
	public PartHitItemsArr() : this(geoPINVOKE.new_PartHitItemsArr__SWIG_0(), true) {
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public PartHitItemsArr(PartHitItemsArr other) : this(geoPINVOKE.new_PartHitItemsArr__SWIG_1(PartHitItemsArr.getCPtr(other)), true) {
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public PartHitItemsArr(int capacity) : this(geoPINVOKE.new_PartHitItemsArr__SWIG_2(capacity), true) {
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	private PartHitItems getitemcopy(int index) {
		// An owning wrapper, so the native copy it wraps is deleted when this wrapper is disposed.
		PartHitItems ret = new PartHitItems(geoPINVOKE.PartHitItemsArr_getitemcopy(swigCPtr, index), true);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
		return ret;
	}

	private PartHitItems getitem(int index) {
		// A non-owning wrapper, so disposing it leaves the element in the native array.
		PartHitItems ret = new PartHitItems(geoPINVOKE.PartHitItemsArr_getitem(swigCPtr, index), false);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
		return ret;
	}

	private void setitem(int index, PartHitItems val) {
		// A null val is passed as a zero handle.
		geoPINVOKE.PartHitItemsArr_setitem(swigCPtr, index, PartHitItems.getCPtr(val));
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public void Clear() {
		geoPINVOKE.PartHitItemsArr_Clear(swigCPtr);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public void Add(PartHitItems x) {
		geoPINVOKE.PartHitItemsArr_Add(swigCPtr, PartHitItems.getCPtr(x));
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	private uint size() {
		uint ret = geoPINVOKE.PartHitItemsArr_size(swigCPtr);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
		return ret;
	}

	private uint capacity() {
		uint ret = geoPINVOKE.PartHitItemsArr_capacity(swigCPtr);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
		return ret;
	}

	private void reserve(uint n) {
		geoPINVOKE.PartHitItemsArr_reserve(swigCPtr, n);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public void AddRange(PartHitItemsArr values) {
		geoPINVOKE.PartHitItemsArr_AddRange(swigCPtr, PartHitItemsArr.getCPtr(values));
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public PartHitItemsArr GetRange(int index, int count) {
		IntPtr cPtr = geoPINVOKE.PartHitItemsArr_GetRange(swigCPtr, index, count);
		// The result is a new owning array, or null when the native call returns a zero pointer.
		// Repeat follows the same rule.
		PartHitItemsArr ret = (cPtr == IntPtr.Zero) ? null : new PartHitItemsArr(cPtr, true);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
		return ret;
	}

	public void Insert(int index, PartHitItems x) {
		geoPINVOKE.PartHitItemsArr_Insert(swigCPtr, index, PartHitItems.getCPtr(x));
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public void InsertRange(int index, PartHitItemsArr values) {
		geoPINVOKE.PartHitItemsArr_InsertRange(swigCPtr, index, PartHitItemsArr.getCPtr(values));
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public void RemoveAt(int index) {
		geoPINVOKE.PartHitItemsArr_RemoveAt(swigCPtr, index);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public void RemoveRange(int index, int count) {
		geoPINVOKE.PartHitItemsArr_RemoveRange(swigCPtr, index, count);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public static PartHitItemsArr Repeat(PartHitItems value, int count) {
		IntPtr cPtr = geoPINVOKE.PartHitItemsArr_Repeat(PartHitItems.getCPtr(value), count);
		PartHitItemsArr ret = (cPtr == IntPtr.Zero) ? null : new PartHitItemsArr(cPtr, true);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
		return ret;
	}

	public void Reverse() {
		geoPINVOKE.PartHitItemsArr_Reverse__SWIG_0(swigCPtr);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public void Reverse(int index, int count) {
		geoPINVOKE.PartHitItemsArr_Reverse__SWIG_1(swigCPtr, index, count);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public void SetRange(int index, PartHitItemsArr values) {
		geoPINVOKE.PartHitItemsArr_SetRange(swigCPtr, index, PartHitItemsArr.getCPtr(values));
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}
}

}
