// Stand-in for the Ixrivex SelvaVan core module (native toolkit not available): base of the
// reference-counted wrappers, counting references in managed code.
namespace Ixrivex.SelvaVan {
using System;
using System.Runtime.InteropServices;

public class RefCountedObject : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  private int refCount;

  public RefCountedObject(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(RefCountedObject obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~RefCountedObject() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCMemOwn && refCount > 0) refCount--;
      swigCMemOwn = false;
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }
  }

  public void addRef() {
    refCount++;
  }
}

}
