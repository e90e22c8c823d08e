/*
 * Wraps a native continuous scalar-to-colour mapper so managed code can set its range and colours,
 * read the range back, and map scalar values to colours and texture coordinates. Each call goes
 * through the P/Invoke module and then rethrows any exception the native side left pending.
 * Managed subclasses can override the virtual mapping methods. Reflection detects those overrides,
 * and at construction they are registered as delegates so native code can call back into them. The
 * wrapper holds the native pointer in swigCPtr until Dispose releases it.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;

namespace Ixrivex.NordeRa.Visualization {

/// <summary>
/// The public instance methods need a live native pointer, so none of them should be called after
/// Dispose has cleared swigCPtr.
/// </summary>
public class ScalarMapperContinuous : ScalarMapperContinuousDomain {
  /// <summary>
  /// Pointer typed as this class, separate from the upcast pointer the base wrapper keeps; the
  /// HandleRef also keeps this wrapper reachable during native calls.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// These fields keep the callback delegates reachable for the object's lifetime, because the
  /// native side holds their function pointers and a collected delegate would leave those pointers
  /// invalid.
  /// </summary>
  private SwigDelegateScalarMapperContinuous_0 swigDelegate0;
  private SwigDelegateScalarMapperContinuous_1 swigDelegate1;
  private SwigDelegateScalarMapperContinuous_2 swigDelegate2;
  private SwigDelegateScalarMapperContinuous_3 swigDelegate3;
  private SwigDelegateScalarMapperContinuous_4 swigDelegate4;
  private SwigDelegateScalarMapperContinuous_5 swigDelegate5;

  /// <summary>
  /// The base receives the pointer converted to the base type, while this class keeps the original;
  /// cMemoryOwn decides whether Dispose deletes the native object.
  /// </summary>
  public ScalarMapperContinuous(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.ScalarMapperContinuous_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper yields a zero handle, which lets native calls receive a null pointer instead of
  /// throwing here.
  /// </summary>
  public static HandleRef getCPtr(ScalarMapperContinuous obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer only reaches native cleanup when Dispose was never called, because Dispose
  /// suppresses finalization.
  /// </summary>
  ~ScalarMapperContinuous() {
    Dispose();
  }

  /// <summary>
  /// Dispose is idempotent: the first call deletes an owned native object and zeroes the handle, so
  /// later calls skip the delete.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // The ownership flag is cleared before deletion so a second path through Dispose cannot
        // delete the same object twice.
        if(swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_ScalarMapperContinuous(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Finalization is suppressed before the base releases its own state, so a disposed wrapper
      // is never finalized again.
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// The new native object is owned by this wrapper. The director must be connected after the
  /// pending-exception check, so that callbacks are only registered on an object that was created
  /// successfully.
  /// </summary>
  public ScalarMapperContinuous() : this(SytavelVisualization_modulePINVOKE.new_ScalarMapperContinuous(), true) {
  if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    SwigDirectorConnect();
  }

  public void setRange(double min, double max) {
    SytavelVisualization_modulePINVOKE.ScalarMapperContinuous_setRange(swigCPtr, min, max);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setColors(Color3fArr colorArray) {
    SytavelVisualization_modulePINVOKE.ScalarMapperContinuous_setColors__SWIG_0(swigCPtr, Color3fArr.getCPtr(colorArray));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The table enumeration is passed to native code as its integer value.
  /// </summary>
  public void setColors(ColorTableFactory.ColorTable colorTable) {
    SytavelVisualization_modulePINVOKE.ScalarMapperContinuous_setColors__SWIG_1(swigCPtr, (int)colorTable);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// values and colorAtValues are parallel arrays, value first; the native side receives both
  /// pointers unchanged.
  /// </summary>
  public void setColorsAtValues(DoubleArr values, Color3fArr colorAtValues) {
    SytavelVisualization_modulePINVOKE.ScalarMapperContinuous_setColorsAtValues(swigCPtr, DoubleArr.getCPtr(values), Color3fArr.getCPtr(colorAtValues));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// When a managed subclass overrides this method, the explicit entry point runs this class's own
  /// native implementation, so a base call from the override does not loop back through the
  /// director into itself. Otherwise the ordinary native virtual is called. The returned Vec2f owns
  /// the native result.
  /// </summary>
  public override Vec2f mapToTextureCoordinate(double scalarValue) {
    Vec2f ret = new Vec2f(SwigDerivedClassHasMethod("mapToTextureCoordinate", swigMethodTypes0) ? SytavelVisualization_modulePINVOKE.ScalarMapperContinuous_mapToTextureCoordinateSwigExplicitScalarMapperContinuous(swigCPtr, scalarValue) : SytavelVisualization_modulePINVOKE.ScalarMapperContinuous_mapToTextureCoordinate(swigCPtr, scalarValue), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override Color3f mapToColor(double scalarValue) {
    Color3f ret = new Color3f(SwigDerivedClassHasMethod("mapToColor", swigMethodTypes1) ? SytavelVisualization_modulePINVOKE.ScalarMapperContinuous_mapToColorSwigExplicitScalarMapperContinuous(swigCPtr, scalarValue) : SytavelVisualization_modulePINVOKE.ScalarMapperContinuous_mapToColor(swigCPtr, scalarValue), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override bool updateTexture(Image image) {
    // A null image reaches native code as a zero pointer; the result is the native boolean
    // unchanged.
    bool ret = SwigDerivedClassHasMethod("updateTexture", swigMethodTypes2) ? SytavelVisualization_modulePINVOKE.ScalarMapperContinuous_updateTextureSwigExplicitScalarMapperContinuous(swigCPtr, Image.getCPtr(image)) : SytavelVisualization_modulePINVOKE.ScalarMapperContinuous_updateTexture(swigCPtr, Image.getCPtr(image));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override double normalizedValue(double domainValue) {
    double ret = SwigDerivedClassHasMethod("normalizedValue", swigMethodTypes3) ? SytavelVisualization_modulePINVOKE.ScalarMapperContinuous_normalizedValueSwigExplicitScalarMapperContinuous(swigCPtr, domainValue) : SytavelVisualization_modulePINVOKE.ScalarMapperContinuous_normalizedValue(swigCPtr, domainValue);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override double domainValue(double normalizedPosition) {
    double ret = SwigDerivedClassHasMethod("domainValue", swigMethodTypes4) ? SytavelVisualization_modulePINVOKE.ScalarMapperContinuous_domainValueSwigExplicitScalarMapperContinuous(swigCPtr, normalizedPosition) : SytavelVisualization_modulePINVOKE.ScalarMapperContinuous_domainValue(swigCPtr, normalizedPosition);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A zero pointer from the native cast, meaning the object is not of this type, gives null.
  /// ownPHobj is fixed at false, so addRef runs for every non-null result that is wrapped here as
  /// owning.
  /// </summary>
  public static ScalarMapperContinuous castFromBaseClass(Visualization.ScalarMapper baseClass) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.ScalarMapperContinuous_castFromBaseClass(Visualization.ScalarMapper.getCPtr(baseClass));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    ScalarMapperContinuous ret = (cPtr == IntPtr.Zero) ? null : new ScalarMapperContinuous(cPtr, true);
    if (ret != null) {
      bool ownPHobj = false;
      if (!ownPHobj) {
        ret.addRef();
      }
    }
    return ret;
  }

  /// <summary>
  /// Both range properties are read-only; setRange is the way to change them.
  /// </summary>
  public double RangeMinimum {
    get {
      double ret = SytavelVisualization_modulePINVOKE.ScalarMapperContinuous_RangeMinimum_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public double RangeMaximum {
    get {
      double ret = SytavelVisualization_modulePINVOKE.ScalarMapperContinuous_RangeMaximum_get(swigCPtr);
      if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// A delegate is created only for methods a subclass overrides, and the rest stay null. The index
  /// of each delegate matches its swigMethodTypes array and its native slot.
  /// </summary>
  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("mapToTextureCoordinate", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateScalarMapperContinuous_0(SwigDirectormapToTextureCoordinate);
    if (SwigDerivedClassHasMethod("mapToColor", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateScalarMapperContinuous_1(SwigDirectormapToColor);
    if (SwigDerivedClassHasMethod("updateTexture", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateScalarMapperContinuous_2(SwigDirectorupdateTexture);
    if (SwigDerivedClassHasMethod("normalizedValue", swigMethodTypes3))
      swigDelegate3 = new SwigDelegateScalarMapperContinuous_3(SwigDirectornormalizedValue);
    if (SwigDerivedClassHasMethod("domainValue", swigMethodTypes4))
      swigDelegate4 = new SwigDelegateScalarMapperContinuous_4(SwigDirectordomainValue);
    if (SwigDerivedClassHasMethod("tickValuesHint", swigMethodTypes5))
      swigDelegate5 = new SwigDelegateScalarMapperContinuous_5(SwigDirectortickValuesHint);
    SytavelVisualization_modulePINVOKE.ScalarMapperContinuous_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5);
  }

  /// <summary>
  /// The method is looked up by exact parameter types on the runtime type. IsSubclassOf is false
  /// for the type itself, so a plain ScalarMapperContinuous gives false, while a MyMapper :
  /// ScalarMapperContinuous that overrides mapToColor gives true.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    MethodInfo methodInfo = this.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(ScalarMapperContinuous));
    return hasDerivedMethod;
  }

  /// <summary>
  /// Director callbacks hand native code only the raw handle of the managed result.
  /// </summary>
  private IntPtr SwigDirectormapToTextureCoordinate(double scalarValue) {
    return Vec2f.getCPtr(mapToTextureCoordinate(scalarValue)).Handle;
  }

  private IntPtr SwigDirectormapToColor(double scalarValue) {
    return Color3f.getCPtr(mapToColor(scalarValue)).Handle;
  }

  /// <summary>
  /// The incoming image is wrapped without ownership, so the managed wrapper never deletes native
  /// memory; a zero pointer becomes null.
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
  /// tickValuesHint is not declared in this class, so this callback dispatches to the inherited or
  /// overriding implementation.
  /// </summary>
  private IntPtr SwigDirectortickValuesHint() {
    return DoubleArr.getCPtr(tickValuesHint()).Handle;
  }

  /// <summary>
  /// The callback signatures mirror the virtual methods, with IntPtr standing in for native object
  /// arguments and results.
  /// </summary>
  public delegate IntPtr SwigDelegateScalarMapperContinuous_0(double scalarValue);
  public delegate IntPtr SwigDelegateScalarMapperContinuous_1(double scalarValue);
  public delegate bool SwigDelegateScalarMapperContinuous_2(IntPtr image);
  public delegate double SwigDelegateScalarMapperContinuous_3(double domainValue);
  public delegate double SwigDelegateScalarMapperContinuous_4(double normalizedPosition);
  public delegate IntPtr SwigDelegateScalarMapperContinuous_5();

  /// <summary>
  /// These parameter lists drive the reflection lookups, one for each virtual method in delegate
  /// order; tickValuesHint takes no parameters.
  /// </summary>
  private static Type[] swigMethodTypes0 = new Type[] { typeof(double) };
  private static Type[] swigMethodTypes1 = new Type[] { typeof(double) };
  private static Type[] swigMethodTypes2 = new Type[] { typeof(Image) };
  private static Type[] swigMethodTypes3 = new Type[] { typeof(double) };
  private static Type[] swigMethodTypes4 = new Type[] { typeof(double) };
  private static Type[] swigMethodTypes5 = new Type[] {  };
}

}
