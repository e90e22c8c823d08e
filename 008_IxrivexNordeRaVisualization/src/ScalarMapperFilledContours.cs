/*
 * Exposes a native filled-contours scalar mapper to managed code: reading its range, assigning
 * colours at contour values, and mapping scalars to colours, texture coordinates and tick hints.
 * Every native call is followed by a check that rethrows a pending native exception. Reflection
 * decides which of the six virtual methods a managed subclass overrides. Delegates for those are
 * registered with the native object during default construction, and afterwards native code and
 * managed overrides can call each other. Ownership of the native object follows cMemoryOwn and
 * ends in Dispose.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;

namespace Ixrivex.NordeRa.Visualization {

/// <summary>
/// Like its sibling continuous mapper, this wrapper exposes the range through methods rather than
/// properties and also overrides tickValuesHint.
/// </summary>
public class ScalarMapperFilledContours : ScalarMapperContinuousDomain {
  /// <summary>
  /// Holds the pointer typed as this class; the base stores the upcast form.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// These delegate fields stay referenced as long as the wrapper lives, because native code calls
  /// through them and a collected delegate would invalidate those pointers.
  /// </summary>
  private SwigDelegateScalarMapperFilledContours_0 swigDelegate0;
  private SwigDelegateScalarMapperFilledContours_1 swigDelegate1;
  private SwigDelegateScalarMapperFilledContours_2 swigDelegate2;
  private SwigDelegateScalarMapperFilledContours_3 swigDelegate3;
  private SwigDelegateScalarMapperFilledContours_4 swigDelegate4;
  private SwigDelegateScalarMapperFilledContours_5 swigDelegate5;

  /// <summary>
  /// The native pointer is converted to the base type before the base constructor sees it.
  /// </summary>
  public ScalarMapperFilledContours(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.ScalarMapperFilledContours_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null argument maps to a zero handle rather than an exception.
  /// </summary>
  public static HandleRef getCPtr(ScalarMapperFilledContours obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer runs cleanup only for wrappers that were never disposed.
  /// </summary>
  ~ScalarMapperFilledContours() {
    Dispose();
  }

  /// <summary>
  /// The lock serialises Dispose with the finalizer path. Only an owned object is deleted, and the
  /// handle is zeroed so repeated calls do nothing further.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_ScalarMapperFilledContours(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Suppressing finalization here stops the finalizer from repeating cleanup after explicit
      // disposal.
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Director registration happens only after construction has succeeded, so a failed native
  /// construction throws before any callbacks are connected.
  /// </summary>
  public ScalarMapperFilledContours() : this(SytavelVisualization_modulePINVOKE.new_ScalarMapperFilledContours(), true) {
  if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    SwigDirectorConnect();
  }

  /// <summary>
  /// Each read queries the native object, so the value reflects its current state.
  /// </summary>
  public double rangeMinimum() {
    double ret = SytavelVisualization_modulePINVOKE.ScalarMapperFilledContours_rangeMinimum(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double rangeMaximum() {
    double ret = SytavelVisualization_modulePINVOKE.ScalarMapperFilledContours_rangeMaximum(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The argument order is colours first, then values, the reverse of the continuous mapper's
  /// setColorsAtValues.
  /// </summary>
  public void setColorsAtValues(Color3fArr colorArray, DoubleArr values) {
    SytavelVisualization_modulePINVOKE.ScalarMapperFilledContours_setColorsAtValues(swigCPtr, Color3fArr.getCPtr(colorArray), DoubleArr.getCPtr(values));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The explicit native entry is used when a subclass overrides, so base calls from that override
  /// reach this class's native code rather than re-entering the override. The Vec2f takes ownership
  /// of the returned native object.
  /// </summary>
  public override Vec2f mapToTextureCoordinate(double scalarValue) {
    Vec2f ret = new Vec2f(SwigDerivedClassHasMethod("mapToTextureCoordinate", swigMethodTypes0) ? SytavelVisualization_modulePINVOKE.ScalarMapperFilledContours_mapToTextureCoordinateSwigExplicitScalarMapperFilledContours(swigCPtr, scalarValue) : SytavelVisualization_modulePINVOKE.ScalarMapperFilledContours_mapToTextureCoordinate(swigCPtr, scalarValue), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Color3f mapToColor(double scalarValue) {
    Color3f ret = new Color3f(SwigDerivedClassHasMethod("mapToColor", swigMethodTypes1) ? SytavelVisualization_modulePINVOKE.ScalarMapperFilledContours_mapToColorSwigExplicitScalarMapperFilledContours(swigCPtr, scalarValue) : SytavelVisualization_modulePINVOKE.ScalarMapperFilledContours_mapToColor(swigCPtr, scalarValue), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override bool updateTexture(Image image) {
    // A null image is sent as a zero pointer.
    bool ret = SwigDerivedClassHasMethod("updateTexture", swigMethodTypes2) ? SytavelVisualization_modulePINVOKE.ScalarMapperFilledContours_updateTextureSwigExplicitScalarMapperFilledContours(swigCPtr, Image.getCPtr(image)) : SytavelVisualization_modulePINVOKE.ScalarMapperFilledContours_updateTexture(swigCPtr, Image.getCPtr(image));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override double normalizedValue(double domainValue) {
    double ret = SwigDerivedClassHasMethod("normalizedValue", swigMethodTypes3) ? SytavelVisualization_modulePINVOKE.ScalarMapperFilledContours_normalizedValueSwigExplicitScalarMapperFilledContours(swigCPtr, domainValue) : SytavelVisualization_modulePINVOKE.ScalarMapperFilledContours_normalizedValue(swigCPtr, domainValue);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override double domainValue(double normalizedPosition) {
    double ret = SwigDerivedClassHasMethod("domainValue", swigMethodTypes4) ? SytavelVisualization_modulePINVOKE.ScalarMapperFilledContours_domainValueSwigExplicitScalarMapperFilledContours(swigCPtr, normalizedPosition) : SytavelVisualization_modulePINVOKE.ScalarMapperFilledContours_domainValue(swigCPtr, normalizedPosition);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The returned DoubleArr owns the native array, so disposing it frees that array.
  /// </summary>
  public override DoubleArr tickValuesHint() {
    DoubleArr ret = new DoubleArr(SwigDerivedClassHasMethod("tickValuesHint", swigMethodTypes5) ? SytavelVisualization_modulePINVOKE.ScalarMapperFilledContours_tickValuesHintSwigExplicitScalarMapperFilledContours(swigCPtr) : SytavelVisualization_modulePINVOKE.ScalarMapperFilledContours_tickValuesHint(swigCPtr), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns null when native code reports the object is not of this type. Because ownPHobj is
  /// always false, addRef is invoked on every non-null owning wrapper.
  /// </summary>
  public static ScalarMapperFilledContours castFromBaseClass(Visualization.ScalarMapper baseClass) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.ScalarMapperFilledContours_castFromBaseClass(Visualization.ScalarMapper.getCPtr(baseClass));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    ScalarMapperFilledContours ret = (cPtr == IntPtr.Zero) ? null : new ScalarMapperFilledContours(cPtr, true);
    if (ret != null) {
      bool ownPHobj = false;
      if (!ownPHobj) {
        ret.addRef();
      }
    }
    return ret;
  }

  /// <summary>
  /// Only overridden methods get delegates, and the rest are passed as null. Order matters, because
  /// each delegate index must match its native slot.
  /// </summary>
  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("mapToTextureCoordinate", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateScalarMapperFilledContours_0(SwigDirectormapToTextureCoordinate);
    if (SwigDerivedClassHasMethod("mapToColor", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateScalarMapperFilledContours_1(SwigDirectormapToColor);
    if (SwigDerivedClassHasMethod("updateTexture", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateScalarMapperFilledContours_2(SwigDirectorupdateTexture);
    if (SwigDerivedClassHasMethod("normalizedValue", swigMethodTypes3))
      swigDelegate3 = new SwigDelegateScalarMapperFilledContours_3(SwigDirectornormalizedValue);
    if (SwigDerivedClassHasMethod("domainValue", swigMethodTypes4))
      swigDelegate4 = new SwigDelegateScalarMapperFilledContours_4(SwigDirectordomainValue);
    if (SwigDerivedClassHasMethod("tickValuesHint", swigMethodTypes5))
      swigDelegate5 = new SwigDelegateScalarMapperFilledContours_5(SwigDirectortickValuesHint);
    SytavelVisualization_modulePINVOKE.ScalarMapperFilledContours_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5);
  }

  /// <summary>
  /// GetMethod matches the exact parameter list among public and non-public instance methods. A
  /// method declared only by this class does not count, because a type is not its own subclass.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    MethodInfo methodInfo = this.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(ScalarMapperFilledContours));
    return hasDerivedMethod;
  }

  /// <summary>
  /// Native code receives only the handle of the managed result; ownership stays with the managed
  /// wrapper.
  /// </summary>
  private IntPtr SwigDirectormapToTextureCoordinate(double scalarValue) {
    return Vec2f.getCPtr(mapToTextureCoordinate(scalarValue)).Handle;
  }

  private IntPtr SwigDirectormapToColor(double scalarValue) {
    return Color3f.getCPtr(mapToColor(scalarValue)).Handle;
  }

  /// <summary>
  /// The image wrapper does not own its pointer, so disposing it leaves the native image alone; a
  /// zero pointer becomes null.
  /// </summary>
  private bool SwigDirectorupdateTexture(IntPtr image) {
    return updateTexture((image == IntPtr.Zero) ? null : new Image(image, false));
  }

  private double SwigDirectornormalizedValue(double domainValue) {
    return normalizedValue(domainValue);
  }

  private double SwigDirectordomainValue(double normalizedPosition) {
    return domainValue(normalizedPosition);
  }

  /// <summary>
  /// This routes to the tickValuesHint override of the runtime type and returns its array handle.
  /// </summary>
  private IntPtr SwigDirectortickValuesHint() {
    return DoubleArr.getCPtr(tickValuesHint()).Handle;
  }

  /// <summary>
  /// Native objects cross these delegates as IntPtr; scalar values and booleans pass directly.
  /// </summary>
  public delegate IntPtr SwigDelegateScalarMapperFilledContours_0(double scalarValue);
  public delegate IntPtr SwigDelegateScalarMapperFilledContours_1(double scalarValue);
  public delegate bool SwigDelegateScalarMapperFilledContours_2(IntPtr image);
  public delegate double SwigDelegateScalarMapperFilledContours_3(double domainValue);
  public delegate double SwigDelegateScalarMapperFilledContours_4(double normalizedPosition);
  public delegate IntPtr SwigDelegateScalarMapperFilledContours_5();

  /// <summary>
  /// These reflection signatures are in delegate order, and the last one is empty because
  /// tickValuesHint takes no arguments.
  /// </summary>
  private static Type[] swigMethodTypes0 = new Type[] { typeof(double) };
  private static Type[] swigMethodTypes1 = new Type[] { typeof(double) };
  private static Type[] swigMethodTypes2 = new Type[] { typeof(Image) };
  private static Type[] swigMethodTypes3 = new Type[] { typeof(double) };
  private static Type[] swigMethodTypes4 = new Type[] { typeof(double) };
  private static Type[] swigMethodTypes5 = new Type[] {  };
}

}
