/*
 * Wraps a native property builder through P/Invoke, keeping its pointer in a HandleRef plus an
 * ownership flag. The collection constructor creates the native object and owns it. Dispose or the
 * finalizer deletes it at most once and zeroes the handle. Each native call rethrows any pending
 * exception afterwards.
 */
namespace Ixrivex.NordeRa.Export {
using System;
using System.Runtime.InteropServices;

public class PropertyBuilderPlot2d : IDisposable {
  protected bool swigCMemOwn;
  private HandleRef swigCPtr;

  public PropertyBuilderPlot2d(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(PropertyBuilderPlot2d obj) {
    // A null wrapper maps to a zero handle rather than throwing.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PropertyBuilderPlot2d() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // The flag is cleared before deletion so a repeated Dispose never deletes twice.
          swigCMemOwn = false;
          SytavelExport_modulePINVOKE.delete_PropertyBuilderPlot2d(swigCPtr);
        }
        // The handle is zeroed even when not owned, so later calls pass a null pointer.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public PropertyBuilderPlot2d(PropertySetCollection propSetCollection) : this(SytavelExport_modulePINVOKE.new_PropertyBuilderPlot2d(PropertySetCollection.getCPtr(propSetCollection)), true) {
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void addFromPlot2d(Ixrivex.NordeRa.Plot2d.OverlayPlot overlayPlot) {
    SytavelExport_modulePINVOKE.PropertyBuilderPlot2d_addFromPlot2d(swigCPtr, Ixrivex.NordeRa.Plot2d.OverlayPlot.getCPtr(overlayPlot));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

}

}
