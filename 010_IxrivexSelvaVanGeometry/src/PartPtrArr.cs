/*
 * Holds a vector of Part pointers in native memory and exposes it as IList<Part>. Each call is
 * forwarded through geoPINVOKE, and any exception the native side left pending is rethrown.
 * Ownership of the native vector follows cMemoryOwn: the parameterless, copy and capacity
 * constructors, GetRange and Repeat create owned vectors, which Dispose or the finalizer deletes.
 * Element reads come in two forms. The indexer and the enumerator give non-owning Part wrappers,
 * while CopyTo and ToArray give owning wrappers on which addRef is called. Enumerators snapshot
 * Count and stop once it changes.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace Ixrivex.SelvaVan.Geometry {

/**
* This is a wrapper class around Part* vector for the purpose of communicating over the C-interface.
*/
public class PartPtrArr : IDisposable, IEnumerable, System.Collections.Generic.IList<Part>, System.Collections.Generic.ICollection<Part>, System.Collections.Generic.IEnumerable<Part> {
	private HandleRef swigCPtr;
	/// <summary>
	/// Decides whether Dispose deletes the native vector. It is cleared just before the delete, so
	/// the delete happens once at most.
	/// </summary>
	protected bool swigCMemOwn;

	public PartPtrArr(IntPtr cPtr, bool cMemoryOwn) {
		swigCMemOwn = cMemoryOwn;
		// HandleRef stops the garbage collector from reclaiming this wrapper while a native call
		// that holds the handle is running.
		swigCPtr = new HandleRef(this, cPtr);
	}

	public static HandleRef getCPtr(PartPtrArr obj) {
		// A null list becomes a zero handle. That is what AddRange, InsertRange, SetRange and the
		// copy constructor hand to native code for a null argument.
		return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
	}

	~PartPtrArr() {
		// Runs only without a prior Dispose() call, since Dispose() suppresses finalization. It
		// passes false, but both values take the same path.
		Dispose(false);
	}

	public void Dispose() {
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	protected virtual void Dispose(bool disposing)
	{
		// The lock keeps an explicit Dispose and the finalizer, or two threads, from deleting the
		// native vector together.
		lock(this) {
			if (swigCPtr.Handle != IntPtr.Zero) {
				if (swigCMemOwn) {
					swigCMemOwn = false;
					geoPINVOKE.delete_PartPtrArr(swigCPtr);
				}
				swigCPtr = new HandleRef(null, IntPtr.Zero);
			}
		}
	}

	#region Standard IEnumerable<Part> interface

	public PartPtrArr(System.Collections.IEnumerable c) : this() {
		if (c == null)
			throw new ArgumentNullException("c");
		// The non-generic source is cast element by element, so a non-Part item throws
		// InvalidCastException. Items before it remain added.
		foreach (Part element in c) {
			this.Add(element);
		}
	}

	public PartPtrArr(System.Collections.Generic.IEnumerable<Part> c) : this() {
		if (c == null)
			throw new ArgumentNullException("c");
		foreach (Part element in c) {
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

	public Part this[int index]  {
		get {
			// getitem wraps the stored pointer without ownership and returns null for a zero
			// pointer.
			return getitem(index);
		}
		set {
			// Stores the pointer of value. A null value is passed as a zero handle.
			setitem(index, value);
		}
	}

	public int Capacity {
		get {
			return (int)capacity();
		}
		set {
			// The comparison mixes int and uint and is done as long. For example, with 4 parts, -1
			// and 3 throw, while 4 reserves 4.
			if (value < size())
				throw new ArgumentOutOfRangeException("Capacity");
			reserve((uint)value);
		}
	}

	public int Count {
		get {
			// size() returns a uint, which is cast to int here.
			return (int)size();
		}
	}

	public bool IsSynchronized {
		get {
			return false;
		}
	}

	public void CopyTo(Part[] array)
	{
		CopyTo(0, array, 0, this.Count);
	}

	public void CopyTo(Part[] array, int arrayIndex)
	{
		CopyTo(0, array, arrayIndex, this.Count);
	}

	/// <summary>
	/// Every argument is validated before the loop, so a bad request copies nothing. For example,
	/// an array of length 2 with arrayIndex 1 and count 2 throws, because 1+2 &gt; 2.
	/// </summary>
	public void CopyTo(int index, Part[] array, int arrayIndex, int count)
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

	public Part[] ToArray() {
		// Filled through CopyTo, so every element comes from getitemcopy as an owning wrapper with
		// addRef already called. A zero pointer gives a null element.
		Part[] array = new Part[this.Count];
		this.CopyTo(array);
		return array;
	}

	System.Collections.Generic.IEnumerator<Part> System.Collections.Generic.IEnumerable<Part>.GetEnumerator() {
		return new PartPtrArrEnumerator(this);
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
		return new PartPtrArrEnumerator(this);
	}

	/// <summary>
	/// Each call returns a new enumerator with its own index and Count snapshot. The two interface
	/// forms above do the same.
	/// </summary>
	public PartPtrArrEnumerator GetEnumerator() {
		return new PartPtrArrEnumerator(this);
	}

	// Type-safe enumerator
	/// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
	/// whenever the collection is modified. This has been done for changes in the size of the
	/// collection but not when one of the elements of the collection is modified as it is a bit
	/// tricky to detect unmanaged code that modifies the collection under our feet.
	public sealed class PartPtrArrEnumerator : System.Collections.IEnumerator, System.Collections.Generic.IEnumerator<Part> {
		private PartPtrArr collectionRef;
		private int currentIndex;
		private object currentObject;
		/// <summary>
		/// Count at creation. A later MoveNext or Reset that sees a different Count treats the
		/// collection as modified.
		/// </summary>
		private int currentSize;

		public PartPtrArrEnumerator(PartPtrArr collection) {
			collectionRef = collection;
			currentIndex = -1;
			currentObject = null;
			currentSize = collectionRef.Count;
		}

		// Type-safe iterator Current
		public Part Current {
			get {
				if (currentIndex == -1)
					throw new InvalidOperationException("Enumeration not started.");
				if (currentIndex > currentSize - 1)
					throw new InvalidOperationException("Enumeration finished.");
				// currentObject is null after a failed MoveNext and also when getitem returned
				// null, so Current throws in both cases.
				if (currentObject == null)
					throw new InvalidOperationException("Collection modified.");
				return (Part)currentObject;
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
			// Trace with 3 parts: calls one to three move to indices 0, 1 and 2, and the fourth
			// returns false. If a RemoveAt dropped Count to 2 after the first call, the second
			// call already returns false.
			bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
			if (moveOkay) {
				currentIndex++;
				currentObject = collectionRef[currentIndex];
			} else {
				currentObject = null;
			}
			return moveOkay;
		}

		public void Reset() {
			currentIndex = -1;
			currentObject = null;
			// The enumerator is rewound before the size check, so a throw here still leaves it
			// before the first item.
			if (collectionRef.Count != currentSize) {
				throw new InvalidOperationException("Collection modified.");
			}
		}

		public void Dispose() {
			// Only the cursor is reset. The collection and its native vector are not disposed.
			currentIndex = -1;
			currentObject = null;
		}
	}
	#endregion

	#region Vector interface

	public void Clear() {
		geoPINVOKE.PartPtrArr_Clear(swigCPtr);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public void Add(Part x) {
		geoPINVOKE.PartPtrArr_Add(swigCPtr, Part.getCPtr(x));
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	private uint size() {
		uint ret = geoPINVOKE.PartPtrArr_size(swigCPtr);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
		return ret;
	}

	private uint capacity() {
		uint ret = geoPINVOKE.PartPtrArr_capacity(swigCPtr);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
		return ret;
	}

	private void reserve(uint n) {
		geoPINVOKE.PartPtrArr_reserve(swigCPtr, n);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public PartPtrArr() : this(geoPINVOKE.new_PartPtrArr__SWIG_0(), true) {
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public PartPtrArr(PartPtrArr other) : this(geoPINVOKE.new_PartPtrArr__SWIG_1(PartPtrArr.getCPtr(other)), true) {
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public PartPtrArr(int capacity) : this(geoPINVOKE.new_PartPtrArr__SWIG_2(capacity), true) {
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	private Part getitemcopy(int index) {
		IntPtr cPtr = geoPINVOKE.PartPtrArr_getitemcopy(swigCPtr, index);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
		Part ret = null;
		if (cPtr != IntPtr.Zero) {
			// Wrapped as owning, and then addRef is called, so the returned Part is handled
			// separately from the vector's own entry.
			ret = new Part(cPtr, true);
			ret.addRef();
		}
		return ret;
	}

	private Part getitem(int index) {
		IntPtr cPtr = geoPINVOKE.PartPtrArr_getitem(swigCPtr, index);
		// Not owning, so disposing the wrapper leaves the pointer stored in the vector untouched.
		Part ret = (cPtr == IntPtr.Zero) ? null : new Part(cPtr, false);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
		return ret;
	}

	private void setitem(int index, Part val) {
		geoPINVOKE.PartPtrArr_setitem(swigCPtr, index, Part.getCPtr(val));
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public void AddRange(PartPtrArr values) {
		geoPINVOKE.PartPtrArr_AddRange(swigCPtr, PartPtrArr.getCPtr(values));
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public PartPtrArr GetRange(int index, int count) {
		IntPtr cPtr = geoPINVOKE.PartPtrArr_GetRange(swigCPtr, index, count);
		// Returns a newly owned vector, or null when the native side gives a zero pointer.
		PartPtrArr ret = (cPtr == IntPtr.Zero) ? null : new PartPtrArr(cPtr, true);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
		return ret;
	}

	public void Insert(int index, Part x) {
		geoPINVOKE.PartPtrArr_Insert(swigCPtr, index, Part.getCPtr(x));
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public void InsertRange(int index, PartPtrArr values) {
		geoPINVOKE.PartPtrArr_InsertRange(swigCPtr, index, PartPtrArr.getCPtr(values));
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public void RemoveAt(int index) {
		geoPINVOKE.PartPtrArr_RemoveAt(swigCPtr, index);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public void RemoveRange(int index, int count) {
		geoPINVOKE.PartPtrArr_RemoveRange(swigCPtr, index, count);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public static PartPtrArr Repeat(Part value, int count) {
		IntPtr cPtr = geoPINVOKE.PartPtrArr_Repeat(Part.getCPtr(value), count);
		// The new vector is owned by the returned wrapper. A null value is passed as a zero
		// handle.
		PartPtrArr ret = (cPtr == IntPtr.Zero) ? null : new PartPtrArr(cPtr, true);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
		return ret;
	}

	public void Reverse() {
		geoPINVOKE.PartPtrArr_Reverse__SWIG_0(swigCPtr);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public void Reverse(int index, int count) {
		geoPINVOKE.PartPtrArr_Reverse__SWIG_1(swigCPtr, index, count);
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public void SetRange(int index, PartPtrArr values) {
		geoPINVOKE.PartPtrArr_SetRange(swigCPtr, index, PartPtrArr.getCPtr(values));
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
	}

	public bool Contains(Part value) {
		// The search runs natively with the handle of value. A null value is passed as a zero
		// handle, and the native side decides what counts as a match.
		bool ret = geoPINVOKE.PartPtrArr_Contains(swigCPtr, Part.getCPtr(value));
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
		return ret;
	}

	public int IndexOf(Part value) {
		// The native index is returned unchanged. IndexOf searches from the front and LastIndexOf
		// from the back.
		int ret = geoPINVOKE.PartPtrArr_IndexOf(swigCPtr, Part.getCPtr(value));
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
		return ret;
	}

	public int LastIndexOf(Part value) {
		int ret = geoPINVOKE.PartPtrArr_LastIndexOf(swigCPtr, Part.getCPtr(value));
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
		return ret;
	}

	public bool Remove(Part value) {
		// Returns the native result as is. As with Contains, null is passed as a zero handle.
		bool ret = geoPINVOKE.PartPtrArr_Remove(swigCPtr, Part.getCPtr(value));
		if (geoPINVOKE.SWIGPendingException.Pending) throw geoPINVOKE.SWIGPendingException.Retrieve();
		return ret;
	}

	#endregion
}

}
