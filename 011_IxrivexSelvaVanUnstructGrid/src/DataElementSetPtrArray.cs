/*
 * Exposes a native array of DataElementSet pointers as a .NET IList that can be filled from any
 * enumerable, indexed, copied to arrays and iterated. Count and Capacity are read from the native
 * array on every access. Each list operation is one ugPINVOKE call followed by a pending-exception
 * check. Reads take two routes: the indexer and enumerator get non-owning wrappers from getitem,
 * while CopyTo and ToArray get owning wrappers with addRef from getitemcopy. The nested enumerator
 * records Count when it is created and stops once the size differs.
 */
namespace Ixrivex.SelvaVan.UnstructGrid {
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

public class DataElementSetPtrArray : IDisposable, IEnumerable
    , System.Collections.Generic.IList<DataElementSet>
, System.Collections.Generic.ICollection<DataElementSet>
, System.Collections.Generic.IEnumerable<DataElementSet>
 {
  /// <summary>
  /// Native pointer; replaced by a zero handle after disposal.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper deletes the native array on disposal; all public constructors pass
  /// true.
  /// </summary>
  protected bool swigCMemOwn;

  public DataElementSetPtrArray(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(DataElementSetPtrArray obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DataElementSetPtrArray() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ugPINVOKE.delete_DataElementSetPtrArray(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Starts from an empty native array and adds items one at a time; an item that is not a
  /// DataElementSet makes the foreach cast throw InvalidCastException.
  /// </summary>
  public DataElementSetPtrArray(System.Collections.IEnumerable c) : this() {
    if (c == null)
      throw new ArgumentNullException("c");
    foreach (DataElementSet element in c) {
      this.Add(element);
    }
  }

  /// <summary>
  /// Typed overload of the constructor above, with the same null check and item-by-item Add.
  /// </summary>
  public DataElementSetPtrArray(System.Collections.Generic.IEnumerable<DataElementSet> c) : this() {
    if (c == null)
      throw new ArgumentNullException("c");
    foreach (DataElementSet element in c) {
      this.Add(element);
    }
  }

  /// <summary>
  /// Both flags are false because Add, Insert and the Remove methods change the native array's
  /// size.
  /// </summary>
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

  /// <summary>
  /// getitem wraps the stored pointer with cMemoryOwn false and no addRef, unlike the wrappers
  /// CopyTo produces.
  /// </summary>
  public DataElementSet this[int index]  {
    get {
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
    // Rejects values below Count: with 3 elements, setting Capacity to 2 throws; any other value
    // is passed to reserve as unsigned.
    set {
      if (value < size())
        throw new System.ArgumentOutOfRangeException("Capacity");
      reserve((uint)value);
    }
  }

  /// <summary>
  /// The native size is unsigned and is cast to int here.
  /// </summary>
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

  public void CopyTo(DataElementSet[] array)
  {
    CopyTo(0, array, 0, this.Count);
  }

  public void CopyTo(DataElementSet[] array, int arrayIndex)
  {
    CopyTo(0, array, arrayIndex, this.Count);
  }

  /// <summary>
  /// Copies count elements starting at index into array starting at arrayIndex.
  /// </summary>
  public void CopyTo(int index, DataElementSet[] array, int arrayIndex, int count)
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
    // Both ranges are checked before anything is written, so a failing call leaves array
    // untouched: index 2 with count 3 on a 4-element list gives 5 > 4 and throws.
    if (index+count > this.Count || arrayIndex+count > array.Length)
      throw new ArgumentException("Number of elements to copy is too large.");
    // Each slot gets a new owning wrapper from getitemcopy, with its own addRef.
    for (int i=0; i<count; i++)
      array.SetValue(getitemcopy(index+i), arrayIndex+i);
  }

  /// <summary>
  /// Allocates exactly Count slots and then fills them; an empty list gives a zero-length array.
  /// </summary>
  public DataElementSet[] ToArray() {
    DataElementSet[] array = new DataElementSet[this.Count];
    this.CopyTo(array);
    return array;
  }

  IEnumerator<DataElementSet> System.Collections.Generic.IEnumerable<DataElementSet>.GetEnumerator() {
    return new DataElementSetPtrArrayEnumerator(this);
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return new DataElementSetPtrArrayEnumerator(this);
  }

  /// <summary>
  /// foreach binds to this public method and its concrete enumerator type rather than to the
  /// interface methods.
  /// </summary>
  public DataElementSetPtrArrayEnumerator GetEnumerator() {
    return new DataElementSetPtrArrayEnumerator(this);
  }

  // Type-safe enumerator
  /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
  /// whenever the collection is modified. This has been done for changes in the size of the
  /// collection but not when one of the elements of the collection is modified as it is a bit
  /// tricky to detect unmanaged code that modifies the collection under our feet.
  public sealed class DataElementSetPtrArrayEnumerator : System.Collections.IEnumerator, System.Collections.Generic.IEnumerator<DataElementSet>, IDisposable {
    private DataElementSetPtrArray collectionRef;
    private int currentIndex;
    /// <summary>
    /// Element read by the last successful MoveNext; null means not yet started, past the end, or
    /// size changed.
    /// </summary>
    private object currentObject;
    /// <summary>
    /// Count recorded at construction; MoveNext and Reset compare the live count against it.
    /// </summary>
    private int currentSize;

    public DataElementSetPtrArrayEnumerator(DataElementSetPtrArray collection) {
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
      currentSize = collectionRef.Count;
    }

    // Type-safe iterator Current
    public DataElementSet Current {
      get {
        if (currentIndex == -1)
          throw new InvalidOperationException("Enumeration not started.");
        if (currentIndex > currentSize - 1)
          throw new InvalidOperationException("Enumeration finished.");
        // currentObject is cleared whenever MoveNext returns false, so reading Current past the
        // end throws here: with 3 elements, currentIndex stays at 2 after the fourth MoveNext and
        // this check fires.
        if (currentObject == null)
          throw new InvalidOperationException("Collection modified.");
        return (DataElementSet)currentObject;
      }
    }

    // Type-unsafe IEnumerator.Current
    object IEnumerator.Current {
      get {
        return Current;
      }
    }

    public bool MoveNext() {
      int size = collectionRef.Count;
      // Advances only while the next index is in range and the size still equals the recorded one;
      // with 3 elements, calls move to 0, 1 and 2, and the fourth returns false.
      bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
      if (moveOkay) {
        currentIndex++;
        // Reads through the indexer, so Current is a non-owning wrapper from getitem.
        currentObject = collectionRef[currentIndex];
        return true;
      } else {
        currentObject = null;
        return false;
      }
    }

    public void Reset() {
      currentIndex = -1;
      currentObject = null;
      // The position is cleared before the size check, and the recorded size is never refreshed,
      // so after a size change MoveNext keeps returning false.
      if (collectionRef.Count != currentSize) {
        throw new InvalidOperationException("Collection modified.");
      }
    }

    /// <summary>
    /// Only resets the position; the collection is not touched.
    /// </summary>
    public void Dispose() {
        currentIndex = -1;
        currentObject = null;
    }
  }

  public DataElementSetPtrArray() : this(ugPINVOKE.new_DataElementSetPtrArray__SWIG_0(), true) {
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public DataElementSetPtrArray(DataElementSetPtrArray other) : this(ugPINVOKE.new_DataElementSetPtrArray__SWIG_1(DataElementSetPtrArray.getCPtr(other)), true) {
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// capacity is passed to native code as a signed int.
  /// </summary>
  public DataElementSetPtrArray(int capacity) : this(ugPINVOKE.new_DataElementSetPtrArray__SWIG_2(capacity), true) {
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Clear() {
    ugPINVOKE.DataElementSetPtrArray_Clear(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Add(DataElementSet x) {
    ugPINVOKE.DataElementSetPtrArray_Add(swigCPtr, DataElementSet.getCPtr(x));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// size, capacity and reserve are private and back the Count and Capacity properties.
  /// </summary>
  private uint size() {
    uint ret = ugPINVOKE.DataElementSetPtrArray_size(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private uint capacity() {
    uint ret = ugPINVOKE.DataElementSetPtrArray_capacity(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void reserve(uint n) {
    ugPINVOKE.DataElementSetPtrArray_reserve(swigCPtr, n);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Owning wrapper with addRef; used by CopyTo.
  /// </summary>
  private DataElementSet getitemcopy(int index) {
    IntPtr cPtr = ugPINVOKE.DataElementSetPtrArray_getitemcopy(swigCPtr, index);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    DataElementSet ret = (cPtr == IntPtr.Zero) ? null : new DataElementSet(cPtr, true);
    if (ret != null) ret.addRef();
    return ret;
  }

  /// <summary>
  /// Non-owning wrapper without addRef; used by the indexer and therefore by the enumerator.
  /// </summary>
  private DataElementSet getitem(int index) {
    IntPtr cPtr = ugPINVOKE.DataElementSetPtrArray_getitem(swigCPtr, index);
    DataElementSet ret = (cPtr == IntPtr.Zero) ? null : new DataElementSet(cPtr, false);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void setitem(int index, DataElementSet val) {
    ugPINVOKE.DataElementSetPtrArray_setitem(swigCPtr, index, DataElementSet.getCPtr(val));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void AddRange(DataElementSetPtrArray values) {
    ugPINVOKE.DataElementSetPtrArray_AddRange(swigCPtr, DataElementSetPtrArray.getCPtr(values));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The native range comes back as a new array owned by the returned wrapper; a zero pointer
  /// yields null.
  /// </summary>
  public DataElementSetPtrArray GetRange(int index, int count) {
    IntPtr cPtr = ugPINVOKE.DataElementSetPtrArray_GetRange(swigCPtr, index, count);
    DataElementSetPtrArray ret = (cPtr == IntPtr.Zero) ? null : new DataElementSetPtrArray(cPtr, true);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Insert(int index, DataElementSet x) {
    ugPINVOKE.DataElementSetPtrArray_Insert(swigCPtr, index, DataElementSet.getCPtr(x));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void InsertRange(int index, DataElementSetPtrArray values) {
    ugPINVOKE.DataElementSetPtrArray_InsertRange(swigCPtr, index, DataElementSetPtrArray.getCPtr(values));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void RemoveAt(int index) {
    ugPINVOKE.DataElementSetPtrArray_RemoveAt(swigCPtr, index);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void RemoveRange(int index, int count) {
    ugPINVOKE.DataElementSetPtrArray_RemoveRange(swigCPtr, index, count);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Static, so it needs no existing instance; the result is a new owned array holding count
  /// entries of value.
  /// </summary>
  public static DataElementSetPtrArray Repeat(DataElementSet value, int count) {
    IntPtr cPtr = ugPINVOKE.DataElementSetPtrArray_Repeat(DataElementSet.getCPtr(value), count);
    DataElementSetPtrArray ret = (cPtr == IntPtr.Zero) ? null : new DataElementSetPtrArray(cPtr, true);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Reverse() {
    ugPINVOKE.DataElementSetPtrArray_Reverse__SWIG_0(swigCPtr);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Reverse(int index, int count) {
    ugPINVOKE.DataElementSetPtrArray_Reverse__SWIG_1(swigCPtr, index, count);
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetRange(int index, DataElementSetPtrArray values) {
    ugPINVOKE.DataElementSetPtrArray_SetRange(swigCPtr, index, DataElementSetPtrArray.getCPtr(values));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Contains, IndexOf, LastIndexOf and Remove send only getCPtr(value), so a null value reaches
  /// native code as a zero pointer.
  /// </summary>
  public bool Contains(DataElementSet value) {
    bool ret = ugPINVOKE.DataElementSetPtrArray_Contains(swigCPtr, DataElementSet.getCPtr(value));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int IndexOf(DataElementSet value) {
    int ret = ugPINVOKE.DataElementSetPtrArray_IndexOf(swigCPtr, DataElementSet.getCPtr(value));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int LastIndexOf(DataElementSet value) {
    int ret = ugPINVOKE.DataElementSetPtrArray_LastIndexOf(swigCPtr, DataElementSet.getCPtr(value));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool Remove(DataElementSet value) {
    bool ret = ugPINVOKE.DataElementSetPtrArray_Remove(swigCPtr, DataElementSet.getCPtr(value));
    if (ugPINVOKE.SWIGPendingException.Pending) throw ugPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
