namespace Ixrivex.SelvaVan.Visualization {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// An item drawn in a corner of the view over the 3D scene (legend, axis cross, text box).
/// </summary>
public class OverlayItem : RefCountedObject {
  private HandleRef swigCPtr;

  public OverlayItem(IntPtr cPtr, bool cMemoryOwn) : base(visPINVOKE.OverlayItem_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(OverlayItem obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
