/*
 * Wraps a native container for cutting-plane output, which CuttingPlane.data and partData receive
 * by handle. Each all* method passes a caller-supplied array wrapper into native code and returns
 * nothing, so results travel only through those arrays; a pending native exception is rethrown
 * after every call. Unlike the other wrappers, this class manages ownership itself rather than
 * through a reference-counted base.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using System;
using System.Runtime.InteropServices;

public class CuttingPlaneData : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when this wrapper must delete the native object; Dispose sets it to false before
  /// deleting.
  /// </summary>
  protected bool swigCMemOwn;

  public static HandleRef getCPtr(CuttingPlaneData obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// cMemoryOwn is stored as given; pass false for a pointer whose lifetime is managed elsewhere.
  /// </summary>
  public CuttingPlaneData(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  ~CuttingPlaneData() {
    Dispose();
  }

  /// <summary>
  /// Virtual so subclasses can extend cleanup; the handle is zeroed after the first call, making
  /// later calls skip the delete.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_CuttingPlaneData(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Allocates an owned native container, the usual way to obtain one before passing it to
  /// CuttingPlane.data.
  /// </summary>
  public CuttingPlaneData() : this(SytavelUnstructGrid_modulePINVOKE.new_CuttingPlaneData(), true) {
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A null array becomes a zero handle, so the null check is left to native code.
  /// </summary>
  public void allTriangles(UIntArr triangles) {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlaneData_allTriangles(swigCPtr, UIntArr.getCPtr(triangles));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void allVertices(Vec3dArr vertices) {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlaneData_allVertices(swigCPtr, Vec3dArr.getCPtr(vertices));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void allScalarResults(DoubleArr scalarResult) {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlaneData_allScalarResults(swigCPtr, DoubleArr.getCPtr(scalarResult));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void allVectorResults(Vec3dArr vectorResult) {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlaneData_allVectorResults(swigCPtr, Vec3dArr.getCPtr(vectorResult));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Element and part indices come in separate arrays for triangles and for lines, so each list
  /// needs its own call.
  /// </summary>
  public void allTrianglesSourceElementIndices(SizeTArr elementIndices) {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlaneData_allTrianglesSourceElementIndices(swigCPtr, SizeTArr.getCPtr(elementIndices));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void allTrianglesSourcePartIndices(SizeTArr partIndices) {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlaneData_allTrianglesSourcePartIndices(swigCPtr, SizeTArr.getCPtr(partIndices));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void allLines(UIntArr lines) {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlaneData_allLines(swigCPtr, UIntArr.getCPtr(lines));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void allLinesSourceElementIndices(SizeTArr elementIndices) {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlaneData_allLinesSourceElementIndices(swigCPtr, SizeTArr.getCPtr(elementIndices));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void allLinesSourcePartIndices(SizeTArr partIndices) {
    SytavelUnstructGrid_modulePINVOKE.CuttingPlaneData_allLinesSourcePartIndices(swigCPtr, SizeTArr.getCPtr(partIndices));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }
}

}
