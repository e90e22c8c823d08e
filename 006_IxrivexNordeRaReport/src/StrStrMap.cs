/*
 * Presents a native string-to-string map as an IDictionary<Str, Str>, so it can be read and
 * changed with ordinary dictionary code. Lookups, inserts, removals, Clear and size go straight to
 * native calls through swigCPtr, and each call is followed by a check that rethrows a pending
 * native error. Keys comes from a native iterator walked Count times. Values, CopyTo and
 * enumeration all start from that key list and then fetch each value through the indexer.
 * StrStrMapEnumerator captures its key list once when created, then stops, or throws on Reset, if
 * Count changes in the meantime.
 */
namespace Ixrivex.NordeRa.Report {

using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

public class StrStrMap : global::System.IDisposable, global::System.Collections.Generic.IDictionary<Str, Str> {
  /// <summary>
  /// Handle of the native map; Dispose sets it to zero.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native map; Dispose clears it before the delete, so the
  /// delete happens at most once.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing native map without copying it; cMemoryOwn decides whether Dispose deletes
  /// it.
  /// </summary>
  public StrStrMap(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null map becomes a zero handle, which is what the copy constructor and Snapshot.FieldValues
  /// pass on to native code.
  /// </summary>
  public static HandleRef getCPtr(StrStrMap obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
  ~StrStrMap() {
    Dispose();
  }

  /// <summary>
  /// Deletes the native map only if owned, zeroes the handle either way and stops the finalizer
  /// from running again.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelReport_modulePINVOKE.delete_StrStrMap(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The getter returns a non-owning Str from getitem; the setter goes through setitem.
  /// </summary>
  public Str this[Str key] {
    get {
      return getitem(key);
    }
    set {
      setitem(key, value);
    }
  }

  /// <summary>
  /// ContainsKey is checked first, so the indexer is reached only for keys the native map holds; a
  /// missing key gives false and a null value.
  /// </summary>
  public bool TryGetValue(Str key, out Str value) {
    if (this.ContainsKey(key)) {
      value = this[key];
      return true;
    }
    value = null;
    return false;
  }

  public int Count {
    // Read from native code on every access rather than cached, so it reflects changes made
    // through any wrapper of the same map.
    get { return (int)size(); }
  }

  public bool IsReadOnly {
    get { return false; }
  }
  /// <summary>
  /// Builds a new List on each call by walking one native iterator exactly Count times. For an
  /// empty map no iterator is created; otherwise the iterator is released after the loop. The keys
  /// are non-owning Str wrappers.
  /// </summary>
  public System.Collections.Generic.ICollection< Str > Keys {
    get {
      System.Collections.Generic.ICollection< Str > keys = new System.Collections.Generic.List< Str >();
      int size = this.Count;
      if (size > 0) {
        IntPtr iter = this.create_iterator_begin();
        for (int i=0; i< size; i++)
          keys.Add( this.get_next_key(iter) );
        this.destroy_iterator(iter);
      }
      return keys;
    }
  }
  /// <summary>
  /// Collects values through this map's own enumerator, so the order matches Keys and each value
  /// costs one indexer call.
  /// </summary>
  public System.Collections.Generic.ICollection< Str > Values {
    get { 
      System.Collections.Generic.ICollection< Str > vals = new System.Collections.Generic.List< Str >();
      foreach(System.Collections.Generic.KeyValuePair<Str, Str> pair in this)
        vals.Add(pair.Value);
      return vals;
    }
  }

  public void Add(System.Collections.Generic.KeyValuePair<Str, Str> item) {
    Add(item.Key, item.Value);
  }

  /// <summary>
  /// Removes the key only when its current value matches item.Value under Str's == operator;
  /// otherwise the map is left as it is and false is returned.
  /// </summary>
  public bool Remove(System.Collections.Generic.KeyValuePair<Str, Str> item) {
    if (Contains(item)) return Remove(item.Key); else return false;
  }

  /// <summary>
  /// Looks the key up through the indexer and compares with ==. What happens for a key the map
  /// lacks is decided by the native getitem.
  /// </summary>
  public bool Contains(System.Collections.Generic.KeyValuePair<Str, Str> item) {
    if (this[item.Key] == item.Value) return true; else return false;
  }

  public void CopyTo(System.Collections.Generic.KeyValuePair<Str, Str>[] array) {
    CopyTo(array, 0);
  }

  /// <summary>
  /// All checks run before anything is copied, so a rejected call leaves the array untouched. With
  /// Count 3, arrayIndex 2 and a four-element array, 2 + 3 = 5 exceeds 4 and the last check throws.
  /// Otherwise pair i goes to array[arrayIndex + i], in Keys order.
  /// </summary>
  public void CopyTo(System.Collections.Generic.KeyValuePair<Str, Str>[] array, int arrayIndex) {
    if (array == null) throw new System.ArgumentNullException("array");
    if (arrayIndex < 0) throw new System.ArgumentOutOfRangeException("arrayIndex", "Value is less than zero");
    if (array.Rank > 1) throw new System.ArgumentException("Multi dimensional array.", "array");
    if (arrayIndex+this.Count > array.Length) throw new System.ArgumentException("Number of elements to copy is too large.");

    // Copies the key list once, so Keys, and its native iterator walk, is not rebuilt for every
    // element.
    System.Collections.Generic.IList<Str> keyList = new System.Collections.Generic.List<Str>(this.Keys);
    for(int i = 0; i < keyList.Count; i++) {
      Str currentKey = keyList[i];
      array.SetValue(new System.Collections.Generic.KeyValuePair<Str, Str>(currentKey, this[currentKey]), arrayIndex+i);
    }
  }

  System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<Str, Str>> System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<Str, Str>>.GetEnumerator() {
    return new StrStrMapEnumerator(this);
  }

  IEnumerator System.Collections.IEnumerable.GetEnumerator() {
    return new StrStrMapEnumerator(this);
  }
  
  /// <summary>
  /// This public, strongly typed GetEnumerator lets foreach use the sealed enumerator directly;
  /// both explicit interface versions return the same type.
  /// </summary>
  public StrStrMapEnumerator GetEnumerator() {
    return new StrStrMapEnumerator(this);
  }
  
  // Type-safe enumerator
  /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
  /// whenever the collection is modified. This has been done for changes in the size of the
  /// collection but not when one of the elements of the collection is modified as it is a bit
  /// tricky to detect unmanaged code that modifies the collection under our feet.
  public sealed class StrStrMapEnumerator : global::System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<Str, Str>> {
    private StrStrMap collectionRef;
    /// <summary>
    /// Keys captured when the enumerator was built; later insertions or removals do not show here.
    /// </summary>
    private System.Collections.Generic.IList<Str> keyCollection;
    /// <summary>
    /// -1 until the first successful MoveNext.
    /// </summary>
    private int currentIndex;
    /// <summary>
    /// Boxed current pair; null before the start, after a MoveNext that returned false and after
    /// Reset.
    /// </summary>
    private object currentObject;
    /// <summary>
    /// Count at construction; MoveNext and Reset compare the live Count with it to detect size
    /// changes.
    /// </summary>
    private int currentSize;

    public StrStrMapEnumerator(StrStrMap collection) {
      collectionRef = collection;
      // Reading Keys walks the native iterator, so creating an enumerator costs one full pass over
      // the map.
      keyCollection = new System.Collections.Generic.List<Str>(collection.Keys);
      currentIndex = -1;
      currentObject = null;
      currentSize = collectionRef.Count;
    }

    // Type-safe iterator Current
    public System.Collections.Generic.KeyValuePair<Str, Str> Current {
      // Index -1 means no move has succeeded yet. A null currentObject, left by a MoveNext that
      // returned false, is reported as a modified collection.
      get {
        if (currentIndex == -1)
          throw new System.InvalidOperationException("Enumeration not started.");
        if (currentIndex > currentSize - 1)
          throw new System.InvalidOperationException("Enumeration finished.");
        if (currentObject == null)
          throw new System.InvalidOperationException("Collection modified.");
        return (System.Collections.Generic.KeyValuePair<Str, Str>)currentObject;
      }
    }

    // Type-unsafe IEnumerator.Current
    object System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }

    /// <summary>
    /// Advances only while the next index is below the live Count and that Count still equals the
    /// recorded one. With 2 keys, the first two calls return true for indexes 0 and 1, and the
    /// third finds 2 &lt; 2 false and returns false. Each value is read through the indexer at the
    /// moment of the move, so a value changed in place is seen.
    /// </summary>
    public bool MoveNext() {
      int size = collectionRef.Count;
      bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
      if (moveOkay) {
        currentIndex++;
        Str key_ = keyCollection[currentIndex];
        currentObject = new System.Collections.Generic.KeyValuePair<Str, Str>(key_, collectionRef[key_]);
      } else {
        currentObject = null;
      }
      return moveOkay;
    }

    /// <summary>
    /// The position is cleared before the size check, so the enumerator is back at its start state
    /// even when this throws.
    /// </summary>
    public void Reset() {
      currentIndex = -1;
      currentObject = null;
      if (collectionRef.Count != currentSize) {
        throw new System.InvalidOperationException("Collection modified.");
      }
    }

    /// <summary>
    /// Clears only the position; nothing native is freed and the map stays usable.
    /// </summary>
    public void Dispose() {
        currentIndex = -1;
        currentObject = null;
    }
  }

  /// <summary>
  /// Creates an empty native map that this wrapper owns.
  /// </summary>
  public StrStrMap() : this(SytavelReport_modulePINVOKE.new_StrStrMap__SWIG_0(), true) {
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Builds a new native map from other and owns it; a null other is sent as a zero handle.
  /// </summary>
  public StrStrMap(StrStrMap other) : this(SytavelReport_modulePINVOKE.new_StrStrMap__SWIG_1(StrStrMap.getCPtr(other)), true) {
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Kept private behind Count, which casts this unsigned native size to int.
  /// </summary>
  private uint size() {
    uint ret = SytavelReport_modulePINVOKE.StrStrMap_size(swigCPtr);
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool empty() {
    bool ret = SytavelReport_modulePINVOKE.StrStrMap_empty(swigCPtr);
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Clear() {
    SytavelReport_modulePINVOKE.StrStrMap_Clear(swigCPtr);
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The value wrapper is marked non-owning, so disposing it never deletes the value held in the
  /// native map.
  /// </summary>
  private Str getitem(Str key) {
    Str ret = new Str(SytavelReport_modulePINVOKE.StrStrMap_getitem(swigCPtr, Str.getCPtr(key)), false);
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void setitem(Str key, Str x) {
    SytavelReport_modulePINVOKE.StrStrMap_setitem(swigCPtr, Str.getCPtr(key), Str.getCPtr(x));
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Answered by native code alone, with no value fetched; TryGetValue relies on this before using
  /// the indexer.
  /// </summary>
  public bool ContainsKey(Str key) {
    bool ret = SytavelReport_modulePINVOKE.StrStrMap_ContainsKey(swigCPtr, Str.getCPtr(key));
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Add(Str key, Str val) {
    SytavelReport_modulePINVOKE.StrStrMap_Add(swigCPtr, Str.getCPtr(key), Str.getCPtr(val));
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns the native result, which is false when nothing was removed.
  /// </summary>
  public bool Remove(Str key) {
    bool ret = SytavelReport_modulePINVOKE.StrStrMap_Remove(swigCPtr, Str.getCPtr(key));
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a raw native iterator. Each one must be handed to destroy_iterator once the walk is
  /// done, as Keys does.
  /// </summary>
  private IntPtr create_iterator_begin() {
    IntPtr ret = SytavelReport_modulePINVOKE.StrStrMap_create_iterator_begin(swigCPtr);
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Keys calls this once per element with the same iterator and relies on each call yielding the
  /// following key; the key is a non-owning wrapper.
  /// </summary>
  private Str get_next_key(IntPtr swigiterator) {
    Str ret = new Str(SytavelReport_modulePINVOKE.StrStrMap_get_next_key(swigCPtr, swigiterator), false);
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void destroy_iterator(IntPtr swigiterator) {
    SytavelReport_modulePINVOKE.StrStrMap_destroy_iterator(swigCPtr, swigiterator);
    if (SytavelReport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelReport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

}

}
