/*
 * Wraps a native scalar mapper that turns a scalar into a texture coordinate or a color and fills
 * a texture image. Its three virtual methods call the native implementation. When a managed
 * subclass overrides any of them, the default constructor registers delegates so native calls
 * reach that override instead. Reflection decides, per method, whether the runtime type declares
 * its own version, using parameter type lists built once in the static constructor.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixrivex.NordeRa.Visualization {

public class ScalarMapper : RefCountedObject {
  private HandleRef swigCPtr;
  /// <summary>
  /// The delegates are held in fields so they stay reachable while native code holds them. Fields
  /// left unset stay null and are passed to the native side as null.
  /// </summary>
  private SwigDelegateScalarMapper_0 swigDelegate0;
  private SwigDelegateScalarMapper_1 swigDelegate1;
  private SwigDelegateScalarMapper_2 swigDelegate2;
  private static Type[] swigMethodTypes0;
  private static Type[] swigMethodTypes1;
  private static Type[] swigMethodTypes2;

  public ScalarMapper(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.ScalarMapper_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ScalarMapper obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ScalarMapper() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_ScalarMapper(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual Vec2f mapToTextureCoordinate(double scalarValue) {
    Vec2f ret = new Vec2f(SytavelVisualization_modulePINVOKE.ScalarMapper_mapToTextureCoordinate(swigCPtr, scalarValue), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual Color3f mapToColor(double scalarValue) {
    Color3f ret = new Color3f(SytavelVisualization_modulePINVOKE.ScalarMapper_mapToColor(swigCPtr, scalarValue), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool updateTexture(Image image) {
    bool ret = SytavelVisualization_modulePINVOKE.ScalarMapper_updateTexture(swigCPtr, Image.getCPtr(image));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public delegate IntPtr SwigDelegateScalarMapper_0(double scalarValue);
  public delegate IntPtr SwigDelegateScalarMapper_1(double scalarValue);
  public delegate bool SwigDelegateScalarMapper_2(IntPtr image);

  /// <summary>
  /// Unlike the pointer constructor, this one connects director delegates, after the
  /// pending-exception check. Only instances created through it route native calls to managed
  /// overrides.
  /// </summary>
  public ScalarMapper() : this(SytavelVisualization_modulePINVOKE.new_ScalarMapper(), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    SwigDirectorConnect();
  }

  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("mapToTextureCoordinate", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateScalarMapper_0(SwigDirectormapToTextureCoordinate);
    if (SwigDerivedClassHasMethod("mapToColor", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateScalarMapper_1(SwigDirectormapToColor);
    if (SwigDerivedClassHasMethod("updateTexture", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateScalarMapper_2(SwigDirectorupdateTexture);
    SytavelVisualization_modulePINVOKE.ScalarMapper_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2);
  }

  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    // GetMethod matches the exact parameter types, and IsSubclassOf is false for ScalarMapper
    // itself, so the result is true only when a strict subclass declares the method. Example: a
    // subclass overriding mapToColor(double) yields that subclass as DeclaringType, giving true. A
    // mapToTextureCoordinate left alone yields ScalarMapper, giving false.
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(ScalarMapper));
    return hasDerivedMethod;
  }

  private IntPtr SwigDirectormapToTextureCoordinate(double scalarValue) {
    // The native side receives the raw handle of the managed result; a null result becomes a zero
    // pointer through getCPtr.
    return Vec2f.getCPtr(mapToTextureCoordinate(scalarValue)).Handle;
  }

  private IntPtr SwigDirectormapToColor(double scalarValue) {
    return Color3f.getCPtr(mapToColor(scalarValue)).Handle;
  }

  private bool SwigDirectorupdateTexture(IntPtr image) {
    // The native image is wrapped without ownership, so the temporary Image never deletes it; a
    // zero pointer becomes null.
    return updateTexture((image == IntPtr.Zero) ? null : new Image(image, false));
  }

  /// <summary>
  /// These are the parameter type lists for the three overridable methods. They are set before any
  /// instance exists, so SwigDerivedClassHasMethod can select the right overload.
  /// </summary>
  static ScalarMapper() {
    Type[] method0 = { typeof(double) };
    Type[] method1 = { typeof(double) };
    Type[] method2 = { typeof(Image) };
    swigMethodTypes0 = method0;
    swigMethodTypes1 = method1;
    swigMethodTypes2 = method2;
  }

}

}
