/*
 * Drives a native builder created from a property set collection and image resources. The add
 * methods contribute properties taken from a model or a view, plus animation settings: frame rate,
 * particle trace steps, the start flag, an animated cutting plane, first and last frame delays and
 * a view title. The same `PropertySetCollection` and `ImageResources` types are what
 * `ExportVTFx.addProperties` and `addResources` accept. Every call forwards to the native builder
 * and rethrows any exception native code left pending. The managed class keeps only the builder
 * pointer and its ownership flag, so all accumulated properties live on the native side.
 */
namespace Ixrivex.NordeRa.Export {
using System;
using System.Runtime.InteropServices;

public class PropertyBuilderVTFx : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public PropertyBuilderVTFx(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(PropertyBuilderVTFx obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PropertyBuilderVTFx() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelExport_modulePINVOKE.delete_PropertyBuilderVTFx(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The builder owns its native object (`true`), but `propSetCollection` and `resources` are
  /// passed only as pointers. The managed side neither changes their ownership nor keeps references
  /// to them, so nothing here keeps them alive while the builder exists.
  /// </summary>
  public PropertyBuilderVTFx(PropertySetCollection propSetCollection, ImageResources resources) : this(SytavelExport_modulePINVOKE.new_PropertyBuilderVTFx(PropertySetCollection.getCPtr(propSetCollection), ImageResources.getCPtr(resources)), true) {
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A null model or view is passed as a zero pointer by `getCPtr`, with no managed check.
  /// </summary>
  public void addFromModel(Ixrivex.NordeRa.UnstructGrid.UnstructGridModel model) {
    SytavelExport_modulePINVOKE.PropertyBuilderVTFx_addFromModel(swigCPtr, Ixrivex.NordeRa.UnstructGrid.UnstructGridModel.getCPtr(model));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void addFromView(Ixrivex.NordeRa.Visualization.View view) {
    SytavelExport_modulePINVOKE.PropertyBuilderVTFx_addFromView(swigCPtr, Ixrivex.NordeRa.Visualization.View.getCPtr(view));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The double is forwarded unchanged; no managed check limits it to positive values.
  /// </summary>
  public void addDefaultFramesPerSecond(double defaultFPS) {
    SytavelExport_modulePINVOKE.PropertyBuilderVTFx_addDefaultFramesPerSecond(swigCPtr, defaultFPS);
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void addNumberOfParticleTraceAnimationSteps(int numAnimationSteps) {
    SytavelExport_modulePINVOKE.PropertyBuilderVTFx_addNumberOfParticleTraceAnimationSteps(swigCPtr, numAnimationSteps);
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void addStartAnimation(bool startAnimation) {
    SytavelExport_modulePINVOKE.PropertyBuilderVTFx_addStartAnimation(swigCPtr, startAnimation);
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// `index`, `numFrames` and `distance` go to native code as given, with no managed validation of
  /// their ranges.
  /// </summary>
  public void addAnimatedCuttingPlane(int index, int numFrames, double distance) {
    SytavelExport_modulePINVOKE.PropertyBuilderVTFx_addAnimatedCuttingPlane(swigCPtr, index, numFrames, distance);
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Delays are in milliseconds per the parameter name and passed as signed ints, so negative
  /// values are not rejected here.
  /// </summary>
  public void addAnimationFirstFrameDelay(int milliSeconds) {
    SytavelExport_modulePINVOKE.PropertyBuilderVTFx_addAnimationFirstFrameDelay(swigCPtr, milliSeconds);
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void addAnimationLastFrameDelay(int milliSeconds) {
    SytavelExport_modulePINVOKE.PropertyBuilderVTFx_addAnimationLastFrameDelay(swigCPtr, milliSeconds);
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A null title becomes a zero pointer via `Str.getCPtr`.
  /// </summary>
  public void addViewTitle(Str title) {
    SytavelExport_modulePINVOKE.PropertyBuilderVTFx_addViewTitle(swigCPtr, Str.getCPtr(title));
    if (SytavelExport_modulePINVOKE.SWIGPendingException.Pending) throw SytavelExport_modulePINVOKE.SWIGPendingException.Retrieve();
  }
}
}
