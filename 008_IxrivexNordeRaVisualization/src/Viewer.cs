/*
 * Base managed wrapper for a native viewer: a handle plus an ownership flag. Dispose, run
 * explicitly or from the finalizer, deletes the native viewer only when it is owned and then
 * zeroes the handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.Visualization {

public class Viewer : IDisposable {
  internal HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public Viewer(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(Viewer obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Viewer() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_Viewer(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
