/*
 * Wraps a native list of MarkupModelHitItem values that can be created empty or from another
 * collection. The list can be counted, indexed, appended to and filtered with firstItems. Both
 * item and firstItems return new owned wrappers, and each must be disposed, or left to the
 * finalizer, to free its native object. Dispose deletes the native collection only when owned and
 * then zeroes the handle.
 */
namespace Ixrivex.NordeRa.Visualization {

using System;
using System.Runtime.InteropServices;

public class MarkupModelHitItemCollection : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public MarkupModelHitItemCollection(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(MarkupModelHitItemCollection obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~MarkupModelHitItemCollection() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_MarkupModelHitItemCollection(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Creates an empty native collection owned by this wrapper.
  /// </summary>
  public MarkupModelHitItemCollection() : this(SytavelVisualization_modulePINVOKE.new_MarkupModelHitItemCollection__SWIG_0(), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Builds a separate native collection from other; passing null sends a zero handle to that
  /// native constructor.
  /// </summary>
  public MarkupModelHitItemCollection(MarkupModelHitItemCollection other) : this(SytavelVisualization_modulePINVOKE.new_MarkupModelHitItemCollection__SWIG_1(MarkupModelHitItemCollection.getCPtr(other)), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public uint count() {
    uint ret = SytavelVisualization_modulePINVOKE.MarkupModelHitItemCollection_count(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public MarkupModelHitItem item(uint index) {
    // The returned wrapper is marked as owner, so disposing it runs delete_MarkupModelHitItem on
    // the handle it was given.
    MarkupModelHitItem ret = new MarkupModelHitItem(SytavelVisualization_modulePINVOKE.MarkupModelHitItemCollection_item(swigCPtr, index), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void add(MarkupModelHitItem item) {
    // item is passed by handle; a null item becomes a zero handle.
    SytavelVisualization_modulePINVOKE.MarkupModelHitItemCollection_add(swigCPtr, MarkupModelHitItem.getCPtr(item));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public MarkupModelHitItemCollection firstItems(double equalItemThreshold) {
    // Returns a new owned collection wrapper; equalItemThreshold is passed to the native call as
    // given.
    MarkupModelHitItemCollection ret = new MarkupModelHitItemCollection(SytavelVisualization_modulePINVOKE.MarkupModelHitItemCollection_firstItems(swigCPtr, equalItemThreshold), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
