/*
 * Extends the scalar mapper wrapper with a continuous domain: conversion between domain values and
 * normalized positions, tick value hints, and colors for undefined, above-range and below-range
 * values. Each call passes this class's own native handle to an entry point in
 * SytavelVisualization_modulePINVOKE and rethrows any pending native exception. Six overridable
 * methods, three inherited and three new, each have a delegate type, a field and a reflection
 * check, so a managed subclass override can be registered with the native side. tickValuesHint
 * also picks between two native entry points at call time, depending on whether the runtime type
 * declares its own version.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.Visualization {

public class ScalarMapperContinuousDomain : ScalarMapper {
  /// <summary>
  /// This pointer is kept apart from the base class pointer because this class's entry points take
  /// the unconverted pointer. It is zeroed on Dispose.
  /// </summary>
  private HandleRef swigCPtr;
  private SwigDelegateScalarMapperContinuousDomain_0 swigDelegate0;
  private SwigDelegateScalarMapperContinuousDomain_1 swigDelegate1;
  private SwigDelegateScalarMapperContinuousDomain_2 swigDelegate2;
  private SwigDelegateScalarMapperContinuousDomain_3 swigDelegate3;
  private SwigDelegateScalarMapperContinuousDomain_4 swigDelegate4;
  private SwigDelegateScalarMapperContinuousDomain_5 swigDelegate5;
  /// <summary>
  /// The type lists are indexed like the delegates: 0 to 2 are the inherited mapping methods, 3 and
  /// 4 the domain conversions, and 5 the parameterless tick hint.
  /// </summary>
  private static Type[] swigMethodTypes0;
  private static Type[] swigMethodTypes1;
  private static Type[] swigMethodTypes2;
  private static Type[] swigMethodTypes3;
  private static Type[] swigMethodTypes4;
  private static Type[] swigMethodTypes5;

  /// <summary>
  /// The base receives the upcast pointer; this constructor connects no delegates.
  /// </summary>
  public ScalarMapperContinuousDomain(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.ScalarMapperContinuousDomain_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ScalarMapperContinuousDomain obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ScalarMapperContinuousDomain() {
    Dispose();
  }

  /// <summary>
  /// Deletes the native object only while owning it, clearing ownership first, then chains to
  /// ScalarMapper.Dispose. Since the shared ownership flag is already false by then, the base
  /// zeroes its own handle without deleting a second time.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_ScalarMapperContinuousDomain(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Both conversions take and return plain doubles, so no wrapper or ownership is involved.
  /// </summary>
  public virtual double normalizedValue(double domainValue) {
    double ret = SytavelVisualization_modulePINVOKE.ScalarMapperContinuousDomain_normalizedValue(swigCPtr, domainValue);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual double domainValue(double normalizedPosition) {
    double ret = SytavelVisualization_modulePINVOKE.ScalarMapperContinuousDomain_domainValue(swigCPtr, normalizedPosition);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public delegate IntPtr SwigDelegateScalarMapperContinuousDomain_0(double scalarValue);
  public delegate IntPtr SwigDelegateScalarMapperContinuousDomain_1(double scalarValue);
  public delegate bool SwigDelegateScalarMapperContinuousDomain_2(IntPtr image);
  public delegate double SwigDelegateScalarMapperContinuousDomain_3(double domainValue);
  public delegate double SwigDelegateScalarMapperContinuousDomain_4(double normalizedPosition);

  public virtual DoubleArr tickValuesHint() {
    // When the runtime type declares its own tickValuesHint, the explicit native entry point is
    // used, so a base call from that override reaches the native implementation instead of being
    // routed back to the override. Otherwise the ordinary virtual entry point is used. The
    // reflection check runs on every call, and the resulting array is wrapped with ownership.
    DoubleArr ret = new DoubleArr((SwigDerivedClassHasMethod("tickValuesHint", swigMethodTypes5)) ? SytavelVisualization_modulePINVOKE.ScalarMapperContinuousDomain_tickValuesHintSwigExplicitScalarMapperContinuousDomain(swigCPtr) : SytavelVisualization_modulePINVOKE.ScalarMapperContinuousDomain_tickValuesHint(swigCPtr), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public delegate IntPtr SwigDelegateScalarMapperContinuousDomain_5();

  /// <summary>
  /// The undefined color is returned as an owning Color4f wrapper.
  /// </summary>
  public Color4f undefinedColor() {
    Color4f ret = new Color4f(SytavelVisualization_modulePINVOKE.ScalarMapperContinuousDomain_undefinedColor(swigCPtr), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setUndefinedColor(Color4f color) {
    SytavelVisualization_modulePINVOKE.ScalarMapperContinuousDomain_setUndefinedColor(swigCPtr, Color4f.getCPtr(color));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The caller's Color4f is passed by handle and the native bool is returned as is; a null color
  /// reaches native code as a zero pointer.
  /// </summary>
  public bool aboveRangeColor(Color4f color) {
    bool ret = SytavelVisualization_modulePINVOKE.ScalarMapperContinuousDomain_aboveRangeColor(swigCPtr, Color4f.getCPtr(color));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setAboveRangeColor(Color4f color) {
    SytavelVisualization_modulePINVOKE.ScalarMapperContinuousDomain_setAboveRangeColor(swigCPtr, Color4f.getCPtr(color));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void clearAboveRangeColor() {
    SytavelVisualization_modulePINVOKE.ScalarMapperContinuousDomain_clearAboveRangeColor(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public bool belowRangeColor(Color4f color) {
    bool ret = SytavelVisualization_modulePINVOKE.ScalarMapperContinuousDomain_belowRangeColor(swigCPtr, Color4f.getCPtr(color));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setBelowRangeColor(Color4f color) {
    SytavelVisualization_modulePINVOKE.ScalarMapperContinuousDomain_setBelowRangeColor(swigCPtr, Color4f.getCPtr(color));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void clearBelowRangeColor() {
    SytavelVisualization_modulePINVOKE.ScalarMapperContinuousDomain_clearBelowRangeColor(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public static ScalarMapperContinuousDomain castFromBaseClass(ScalarMapper baseClass) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.ScalarMapperContinuousDomain_castFromBaseClass(ScalarMapper.getCPtr(baseClass));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    // A zero pointer from the native cast gives null. Otherwise a new owning wrapper is created,
    // and since skipAddRef is fixed at false, addRef is called on every non-null result.
    ScalarMapperContinuousDomain ret = (cPtr == IntPtr.Zero) ? null : new ScalarMapperContinuousDomain(cPtr, true);
    bool skipAddRef = false;
    if (ret != null && !skipAddRef) {
      ret.addRef();
    }
    return ret;
  }

  public uint Version {
    get {
      uint ret = SytavelVisualization_modulePINVOKE.ScalarMapperContinuousDomain_Version_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Uses the same scheme as the base class but over six methods. Each delegate field that stays
  /// null is passed as null in the single connect call.
  /// </summary>
  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("mapToTextureCoordinate", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateScalarMapperContinuousDomain_0(SwigDirectormapToTextureCoordinate);
    if (SwigDerivedClassHasMethod("mapToColor", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateScalarMapperContinuousDomain_1(SwigDirectormapToColor);
    if (SwigDerivedClassHasMethod("updateTexture", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateScalarMapperContinuousDomain_2(SwigDirectorupdateTexture);
    if (SwigDerivedClassHasMethod("normalizedValue", swigMethodTypes3))
      swigDelegate3 = new SwigDelegateScalarMapperContinuousDomain_3(SwigDirectornormalizedValue);
    if (SwigDerivedClassHasMethod("domainValue", swigMethodTypes4))
      swigDelegate4 = new SwigDelegateScalarMapperContinuousDomain_4(SwigDirectordomainValue);
    if (SwigDerivedClassHasMethod("tickValuesHint", swigMethodTypes5))
      swigDelegate5 = new SwigDelegateScalarMapperContinuousDomain_5(SwigDirectortickValuesHint);
    SytavelVisualization_modulePINVOKE.ScalarMapperContinuousDomain_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5);
  }

  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    // The check compares against this class, so only overrides declared in a strict subclass of
    // ScalarMapperContinuousDomain count. Versions declared in ScalarMapperContinuousDomain or
    // ScalarMapper do not. Example: a subclass overriding only domainValue(double) makes index 4
    // true and the others false.
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(ScalarMapperContinuousDomain));
    return hasDerivedMethod;
  }

  private IntPtr SwigDirectormapToTextureCoordinate(double scalarValue) {
    return Vec2f.getCPtr(mapToTextureCoordinate(scalarValue)).Handle;
  }

  private IntPtr SwigDirectormapToColor(double scalarValue) {
    return Color3f.getCPtr(mapToColor(scalarValue)).Handle;
  }

  private bool SwigDirectorupdateTexture(IntPtr image) {
    return updateTexture((image == IntPtr.Zero) ? null : new Image(image, false));
  }

  private double SwigDirectornormalizedValue(double domainValue) {
    return normalizedValue(domainValue);
  }

  private double SwigDirectordomainValue(double normalizedPosition) {
    return domainValue(normalizedPosition);
  }

  private IntPtr SwigDirectortickValuesHint() {
    // Returns the raw handle of the managed array to native code; the override's result passes
    // through getCPtr, so null becomes a zero pointer.
    return DoubleArr.getCPtr(tickValuesHint()).Handle;
  }

  static ScalarMapperContinuousDomain() {
    Type[] method0 = { typeof(double) };
    Type[] method1 = { typeof(double) };
    Type[] method2 = { typeof(Image) };
    Type[] method3 = { typeof(double) };
    Type[] method4 = { typeof(double) };
    swigMethodTypes0 = method0;
    swigMethodTypes1 = method1;
    swigMethodTypes2 = method2;
    swigMethodTypes3 = method3;
    swigMethodTypes4 = method4;
    // An empty type list makes GetMethod match the parameterless tickValuesHint.
    swigMethodTypes5 = new Type[] {};
  }

}

}
