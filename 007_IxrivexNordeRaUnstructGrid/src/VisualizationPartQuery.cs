/*
 * Wraps a native visualization query for one part of an unstructured grid model, chosen by frame
 * index, geometry index and part id, and forwards each call to that native object through the
 * P/Invoke module. The query methods return nothing; they fill array or image wrappers that the
 * caller supplies. The has* methods return flags. After every native call, an exception recorded
 * on the native side is rethrown here. The native pointer is kept in swigCPtr, and both Dispose
 * and the finalizer release it through the same path.
 */
namespace Ixrivex.NordeRa.UnstructGrid {

using Ixrivex.NordeRa.Visualization;
using Ixrivex.NordeRa.Plot2d;

public class VisualizationPartQuery : System.IDisposable {
  /// <summary>
  /// Native pointer held in a HandleRef so this wrapper stays alive during a native call; it
  /// becomes zero once disposed.
  /// </summary>
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object. It is cleared before the delete so a
  /// later Dispose cannot delete twice.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing pointer; with cMemoryOwn false, Dispose only drops the pointer and leaves
  /// the native object alone.
  /// </summary>
  public VisualizationPartQuery(System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so native calls get a null pointer instead of this
  /// method throwing.
  /// </summary>
  public static System.Runtime.InteropServices.HandleRef getCPtr(VisualizationPartQuery obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Finalizer reuses Dispose; once Dispose has run, SuppressFinalize keeps this from running
  /// again.
  /// </summary>
  ~VisualizationPartQuery() {
    Dispose();
  }

  public virtual void Dispose() {
    // Serializes concurrent Dispose calls so the owned object is deleted at most once.
    lock(this) {
      // A repeated call finds a zero handle and only suppresses finalization.
      if(swigCPtr.Handle != System.IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          SytavelUnstructGrid_modulePINVOKE.delete_VisualizationPartQuery(swigCPtr);
        }
        // The handle is zeroed even when not owned, so any later query passes a null pointer.
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      }
      System.GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The new native object is owned (true) and is deleted on Dispose. A null model reaches native
  /// code as a zero pointer via getCPtr.
  /// </summary>
  public VisualizationPartQuery(UnstructGridModel model, uint frameIndex, uint geometryIndex, int partId) : this(SytavelUnstructGrid_modulePINVOKE.new_VisualizationPartQuery(UnstructGridModel.getCPtr(model), frameIndex, geometryIndex, partId), true) {
    // Rethrows an error recorded by native code while constructing the query.
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The result goes into the caller's array, not into a return value.
  /// </summary>
  public void visibleNodes(SizeTArr visibleNodes) {
    SytavelUnstructGrid_modulePINVOKE.VisualizationPartQuery_visibleNodes(swigCPtr, SizeTArr.getCPtr(visibleNodes));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void visibleElements(SizeTArr elementIndices) {
    SytavelUnstructGrid_modulePINVOKE.VisualizationPartQuery_visibleElements(swigCPtr, SizeTArr.getCPtr(elementIndices));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// One native call fills both arrays.
  /// </summary>
  public void visibleElementSurfaces(SizeTArr elementIndices, UCharArr surfaceIndices) {
    SytavelUnstructGrid_modulePINVOKE.VisualizationPartQuery_visibleElementSurfaces(swigCPtr, SizeTArr.getCPtr(elementIndices), UCharArr.getCPtr(surfaceIndices));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void visibleTriangles(UIntArr indices) {
    SytavelUnstructGrid_modulePINVOKE.VisualizationPartQuery_visibleTriangles(swigCPtr, UIntArr.getCPtr(indices));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void outlineEdges(UIntArr edgeSegmentsNodeIndices) {
    SytavelUnstructGrid_modulePINVOKE.VisualizationPartQuery_outlineEdges(swigCPtr, UIntArr.getCPtr(edgeSegmentsNodeIndices));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Index and node arrays are both filled by this single call.
  /// </summary>
  public void visibleIndexedTriangles(UIntArr indices, Vec3dArr nodes) {
    SytavelUnstructGrid_modulePINVOKE.VisualizationPartQuery_visibleIndexedTriangles(swigCPtr, UIntArr.getCPtr(indices), Vec3dArr.getCPtr(nodes));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void visibleIndexedLines(UIntArr indices, Vec3dArr nodes) {
    SytavelUnstructGrid_modulePINVOKE.VisualizationPartQuery_visibleIndexedLines(swigCPtr, UIntArr.getCPtr(indices), Vec3dArr.getCPtr(nodes));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void visiblePoints(Vec3dArr points) {
    SytavelUnstructGrid_modulePINVOKE.VisualizationPartQuery_visiblePoints(swigCPtr, Vec3dArr.getCPtr(points));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void visibleNodesTextureCoordinates(Vec2fArr textureCoordinates) {
    SytavelUnstructGrid_modulePINVOKE.VisualizationPartQuery_visibleNodesTextureCoordinates(swigCPtr, Vec2fArr.getCPtr(textureCoordinates));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Writes into the supplied Image rather than allocating one.
  /// </summary>
  public void fringesLegendTextureImage(Image image) {
    SytavelUnstructGrid_modulePINVOKE.VisualizationPartQuery_fringesLegendTextureImage(swigCPtr, Image.getCPtr(image));
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool hasTriangles() {
    // The flag is read before the pending check, so a recorded native error throws instead of
    // returning a value.
    bool ret = SytavelUnstructGrid_modulePINVOKE.VisualizationPartQuery_hasTriangles(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool hasLines() {
    bool ret = SytavelUnstructGrid_modulePINVOKE.VisualizationPartQuery_hasLines(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool hasPoints() {
    bool ret = SytavelUnstructGrid_modulePINVOKE.VisualizationPartQuery_hasPoints(swigCPtr);
    if (SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Pending) throw SytavelUnstructGrid_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
