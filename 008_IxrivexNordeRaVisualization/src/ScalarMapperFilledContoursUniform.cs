/*
 * Wraps a native filled-contours scalar mapper with uniform levels as a managed object that owns
 * or borrows a native pointer. Every call is forwarded through the module's P/Invoke class, and
 * any exception left pending by native code is rethrown afterwards. Callers set the range and the
 * colours, either from an explicit array or from a colour table and a level count, and then query
 * colours, texture coordinates and tick hints. The parameterless constructor connects callbacks,
 * so a managed subclass can override the six virtual methods and have native code call them. Each
 * override picks the explicit native entry when a subclass exists, which keeps base calls from
 * recursing.
 */
namespace Ixrivex.NordeRa.Visualization {
using System;
using System.Runtime.InteropServices;

public class ScalarMapperFilledContoursUniform : ScalarMapperContinuousDomain {
  /// <summary>
  /// This class's own view of the native pointer; the base holds the upcast one. It becomes a zero
  /// handle after Dispose.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The native upcast adjusts the pointer for the base wrapper, while this field keeps the
  /// original. This constructor does not connect callbacks, so it suits pointers obtained from
  /// native code.
  /// </summary>
  public ScalarMapperFilledContoursUniform(IntPtr cPtr, bool cMemoryOwn) : base(SytavelVisualization_modulePINVOKE.ScalarMapperFilledContoursUniform_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Null maps to a zero handle, which native code receives as a null pointer.
  /// </summary>
  public static HandleRef getCPtr(ScalarMapperFilledContoursUniform obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Reached only when Dispose was never called, because Dispose suppresses finalisation.
  /// </summary>
  ~ScalarMapperFilledContoursUniform() {
    Dispose();
  }

  /// <summary>
  /// Clearing the ownership flag before deleting, under the lock, guarantees at most one native
  /// delete even if Dispose runs more than once. The base part is released last through
  /// base.Dispose.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          SytavelVisualization_modulePINVOKE.delete_ScalarMapperFilledContoursUniform(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Checks for a failed native construction before SwigDirectorConnect, so no callbacks are
  /// registered for an object that threw.
  /// </summary>
  public ScalarMapperFilledContoursUniform() : this(SytavelVisualization_modulePINVOKE.new_ScalarMapperFilledContoursUniform(), true) {
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    SwigDirectorConnect();
  }

  public double rangeMinimum() {
    double ret = SytavelVisualization_modulePINVOKE.ScalarMapperFilledContoursUniform_rangeMinimum(swigCPtr);
    // An exception raised natively is stored as pending and rethrown here; the same check follows
    // every native call in this class.
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double rangeMaximum() {
    double ret = SytavelVisualization_modulePINVOKE.ScalarMapperFilledContoursUniform_rangeMaximum(swigCPtr);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// min and max are passed to native code unchanged; this wrapper checks nothing about their
  /// order.
  /// </summary>
  public void setRange(double min, double max) {
    SytavelVisualization_modulePINVOKE.ScalarMapperFilledContoursUniform_setRange(swigCPtr, min, max);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  public void setColors(Color3fArr colorArray) {
    // A null array is sent as a zero pointer.
    SytavelVisualization_modulePINVOKE.ScalarMapperFilledContoursUniform_setColors__SWIG_0(swigCPtr, Color3fArr.getCPtr(colorArray));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The enum crosses as its integer value, and levelCount is passed unchanged as an unsigned
  /// count.
  /// </summary>
  public void setColors(ColorTableFactory.ColorTable colorTable, uint levelCount) {
    SytavelVisualization_modulePINVOKE.ScalarMapperFilledContoursUniform_setColors__SWIG_1(swigCPtr, (int)colorTable, levelCount);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// When the runtime type is a managed subclass overriding this method, the explicit native entry
  /// is called, so base.mapToTextureCoordinate from that subclass does not bounce back into the
  /// override. The returned pointer is wrapped as owning.
  /// </summary>
  public override Vec2f mapToTextureCoordinate(double scalarValue) {
    Vec2f ret = new Vec2f(SwigDerivedClassHasMethod("mapToTextureCoordinate", swigMethodTypes0) ? SytavelVisualization_modulePINVOKE.ScalarMapperFilledContoursUniform_mapToTextureCoordinateSwigExplicitScalarMapperFilledContoursUniform(swigCPtr, scalarValue) : SytavelVisualization_modulePINVOKE.ScalarMapperFilledContoursUniform_mapToTextureCoordinate(swigCPtr, scalarValue), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same dispatch choice as mapToTextureCoordinate; the Color3f owns the returned native value.
  /// </summary>
  public override Color3f mapToColor(double scalarValue) {
    Color3f ret = new Color3f(SwigDerivedClassHasMethod("mapToColor", swigMethodTypes1) ? SytavelVisualization_modulePINVOKE.ScalarMapperFilledContoursUniform_mapToColorSwigExplicitScalarMapperFilledContoursUniform(swigCPtr, scalarValue) : SytavelVisualization_modulePINVOKE.ScalarMapperFilledContoursUniform_mapToColor(swigCPtr, scalarValue), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The image is passed by pointer, with null becoming zero.
  /// </summary>
  public override bool updateTexture(Image image) {
    bool ret = SwigDerivedClassHasMethod("updateTexture", swigMethodTypes2) ? SytavelVisualization_modulePINVOKE.ScalarMapperFilledContoursUniform_updateTextureSwigExplicitScalarMapperFilledContoursUniform(swigCPtr, Image.getCPtr(image)) : SytavelVisualization_modulePINVOKE.ScalarMapperFilledContoursUniform_updateTexture(swigCPtr, Image.getCPtr(image));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Dispatched like the other overrides; the double comes back unchanged.
  /// </summary>
  public override double normalizedValue(double domainValue) {
    double ret = SwigDerivedClassHasMethod("normalizedValue", swigMethodTypes3) ? SytavelVisualization_modulePINVOKE.ScalarMapperFilledContoursUniform_normalizedValueSwigExplicitScalarMapperFilledContoursUniform(swigCPtr, domainValue) : SytavelVisualization_modulePINVOKE.ScalarMapperFilledContoursUniform_normalizedValue(swigCPtr, domainValue);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public override double domainValue(double normalizedPosition) {
    double ret = SwigDerivedClassHasMethod("domainValue", swigMethodTypes4) ? SytavelVisualization_modulePINVOKE.ScalarMapperFilledContoursUniform_domainValueSwigExplicitScalarMapperFilledContoursUniform(swigCPtr, normalizedPosition) : SytavelVisualization_modulePINVOKE.ScalarMapperFilledContoursUniform_domainValue(swigCPtr, normalizedPosition);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same dispatch choice; the DoubleArr wraps the returned pointer with ownership, so disposing it
  /// releases the native array.
  /// </summary>
  public override DoubleArr tickValuesHint() {
    DoubleArr ret = new DoubleArr(SwigDerivedClassHasMethod("tickValuesHint", swigMethodTypes5) ? SytavelVisualization_modulePINVOKE.ScalarMapperFilledContoursUniform_tickValuesHintSwigExplicitScalarMapperFilledContoursUniform(swigCPtr) : SytavelVisualization_modulePINVOKE.ScalarMapperFilledContoursUniform_tickValuesHint(swigCPtr), true);
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Native cast from a generic ScalarMapper. A zero result becomes null; otherwise the wrapper is
  /// created as owning and addRef is called on it. Having come through the pointer constructor, it
  /// has no callback connection.
  /// </summary>
  public static ScalarMapperFilledContoursUniform castFromBaseClass(ScalarMapper baseClass) {
    IntPtr cPtr = SytavelVisualization_modulePINVOKE.ScalarMapperFilledContoursUniform_castFromBaseClass(ScalarMapper.getCPtr(baseClass));
    if (SytavelVisualization_modulePINVOKE.SWIGPendingException.Pending) throw SytavelVisualization_modulePINVOKE.SWIGPendingException.Retrieve();
    ScalarMapperFilledContoursUniform ret = (cPtr == IntPtr.Zero) ? null : new ScalarMapperFilledContoursUniform(cPtr, true);
    if (ret != null)
      ret.addRef();
    return ret;
  }

  /// <summary>
  /// Callback signatures, one per native slot: object arguments and results are raw pointers, and
  /// slot 5 has no parameters because tickValuesHint takes none.
  /// </summary>
  public delegate IntPtr SwigDelegateScalarMapperFilledContoursUniform_0(double scalarValue);
  public delegate IntPtr SwigDelegateScalarMapperFilledContoursUniform_1(double scalarValue);
  public delegate bool SwigDelegateScalarMapperFilledContoursUniform_2(IntPtr image);
  public delegate double SwigDelegateScalarMapperFilledContoursUniform_3(double domainValue);
  public delegate double SwigDelegateScalarMapperFilledContoursUniform_4(double normalizedPosition);
  public delegate IntPtr SwigDelegateScalarMapperFilledContoursUniform_5();

  /// <summary>
  /// Fields keep the delegates alive for the wrapper's lifetime, since a delegate referenced only
  /// from native code could otherwise be collected. Slots for methods that are not overridden stay
  /// null.
  /// </summary>
  private SwigDelegateScalarMapperFilledContoursUniform_0 swigDelegate0;
  private SwigDelegateScalarMapperFilledContoursUniform_1 swigDelegate1;
  private SwigDelegateScalarMapperFilledContoursUniform_2 swigDelegate2;
  private SwigDelegateScalarMapperFilledContoursUniform_3 swigDelegate3;
  private SwigDelegateScalarMapperFilledContoursUniform_4 swigDelegate4;
  private SwigDelegateScalarMapperFilledContoursUniform_5 swigDelegate5;

  /// <summary>
  /// Builds a delegate only for each method a managed subclass overrides and passes all six slots
  /// to native code at once. A plain instance of this class passes six nulls.
  /// </summary>
  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("mapToTextureCoordinate", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateScalarMapperFilledContoursUniform_0(SwigDirectormapToTextureCoordinate);
    if (SwigDerivedClassHasMethod("mapToColor", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateScalarMapperFilledContoursUniform_1(SwigDirectormapToColor);
    if (SwigDerivedClassHasMethod("updateTexture", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateScalarMapperFilledContoursUniform_2(SwigDirectorupdateTexture);
    if (SwigDerivedClassHasMethod("normalizedValue", swigMethodTypes3))
      swigDelegate3 = new SwigDelegateScalarMapperFilledContoursUniform_3(SwigDirectornormalizedValue);
    if (SwigDerivedClassHasMethod("domainValue", swigMethodTypes4))
      swigDelegate4 = new SwigDelegateScalarMapperFilledContoursUniform_4(SwigDirectordomainValue);
    if (SwigDerivedClassHasMethod("tickValuesHint", swigMethodTypes5))
      swigDelegate5 = new SwigDelegateScalarMapperFilledContoursUniform_5(SwigDirectortickValuesHint);
    SytavelVisualization_modulePINVOKE.ScalarMapperFilledContoursUniform_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5);
  }

  /// <summary>
  /// Reflection on the runtime type, matching name and exact parameter types across public and
  /// non-public instance methods. The result is true only when the declaring type derives from this
  /// class, not when it is this class.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(ScalarMapperFilledContoursUniform));
    return hasDerivedMethod;
  }

  /// <summary>
  /// Called from native code: runs the override and hands back the raw handle of the result.
  /// </summary>
  private IntPtr SwigDirectormapToTextureCoordinate(double scalarValue) {
    return Vec2f.getCPtr(mapToTextureCoordinate(scalarValue)).Handle;
  }

  private IntPtr SwigDirectormapToColor(double scalarValue) {
    return Color3f.getCPtr(mapToColor(scalarValue)).Handle;
  }

  /// <summary>
  /// The image wrapper is created with ownership set to false, so it never deletes the native image
  /// passed in; a zero pointer becomes null.
  /// </summary>
  private bool SwigDirectorupdateTexture(IntPtr image) {
    return updateTexture((image == IntPtr.Zero ? null : new Image(image, false)));
  }

  private double SwigDirectornormalizedValue(double domainValue) {
    return normalizedValue(domainValue);
  }

  private double SwigDirectordomainValue(double normalizedPosition) {
    return domainValue(normalizedPosition);
  }

  /// <summary>
  /// Returns the raw handle of the array produced by tickValuesHint, which may be a subclass
  /// override.
  /// </summary>
  private IntPtr SwigDirectortickValuesHint() {
    return DoubleArr.getCPtr(tickValuesHint()).Handle;
  }

  /// <summary>
  /// Parameter type lists for the reflection lookups, indexed like the delegates. An empty list
  /// means the method takes no parameters.
  /// </summary>
  private static Type[] swigMethodTypes0;
  private static Type[] swigMethodTypes1;
  private static Type[] swigMethodTypes2;
  private static Type[] swigMethodTypes3;
  private static Type[] swigMethodTypes4;
  private static Type[] swigMethodTypes5;

  /// <summary>
  /// Runs once before first use of the type, so the arrays are filled before any instance
  /// constructor reads them.
  /// </summary>
  static ScalarMapperFilledContoursUniform() {
    swigMethodTypes0 = new Type[] { typeof(double) };
    swigMethodTypes1 = new Type[] { typeof(double) };
    swigMethodTypes2 = new Type[] { typeof(Image) };
    swigMethodTypes3 = new Type[] { typeof(double) };
    swigMethodTypes4 = new Type[] { typeof(double) };
    swigMethodTypes5 = new Type[] { };
  }

}
}
