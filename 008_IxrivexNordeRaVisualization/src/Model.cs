/*
 * Base wrapper for native reference-counted models, exposing a name, a bounding box, a 2D pixel
 * projection flag and a virtual modelInfo that MarkupModel overrides. Dispose deletes the native
 * model only when owned and zeroes the handle so later calls skip the delete. It then suppresses
 * finalization and runs the RefCountedObject Dispose.
 */
namespace Ixrivex.NordeRa.Visualization {

using System;
using System.Runtime.InteropServices;

public class Model : RefCountedObject {
  private HandleRef swigCPtr;

  public Model(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.Model_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(Model obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Model() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_Model(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// This method is virtual, so a wrapper typed as Model but created as MarkupModel reaches
  /// MarkupModel_modelInfo. The returned Str is owned.
  /// </summary>
  public virtual Str modelInfo() {
    Str ret = new Str(SytavelVisualization_modulePINVOKE.Model_modelInfo(swigCPtr), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Str Name {
    set {
      SytavelVisualization_modulePINVOKE.Model_Name_set(swigCPtr, Str.getCPtr(value));
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.Model_Name_get(swigCPtr);
      // The name is wrapped with ownership false, so disposing the returned Str never deletes the
      // native string; a zero pointer gives null.
      Str ret = (cPtr == IntPtr.Zero) ? null : new Str(cPtr, false);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public BoundingBox BoundingBox {
    get {
      IntPtr cPtr = SytavelVisualization_modulePINVOKE.Model_BoundingBox_get(swigCPtr);
      // Each read wraps a new owned box, so code that needs several fields, as
      // MarkupModel.ToString does, reads it once into a local.
      BoundingBox ret = (cPtr == IntPtr.Zero) ? null : new BoundingBox(cPtr, true);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool Use2dPixelProjection {
    set {
      SytavelVisualization_modulePINVOKE.Model_Use2dPixelProjection_set(swigCPtr, value);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = SytavelVisualization_modulePINVOKE.Model_Use2dPixelProjection_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
